/*
 * Fetches a product's break notice, version alert, recommended apps and control text by awaiting
 * one NorriMexAppAPI call per method and turning the JSON reply into a model with Json.NET. The
 * methods share no state and need no call order; the update method returns the API's bool
 * unchanged.
 */
using Com.BrinoNex.FlightTicket.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
  /// <summary>
  /// Wraps NorriMexAppAPI calls and turns their JSON replies into model objects; any network or
  /// parse failure surfaces through the returned task.
  /// </summary>
  public class NorriMexAppRepository
  {
    public async Task<BreakNotice> GetAppBreakNotice(EnumProductNumber productNumberType)
    {
      string BreakNoticeJSON = await NorriMexAppAPI.GetAppBreakNotice(productNumberType);
      // A JSON reply of null gives a null BreakNotice rather than an exception, so callers should
      // check it before use.
      return JsonConvert.DeserializeObject<BreakNotice>(BreakNoticeJSON);
    }
    public async Task<bool> UpdateAppBreakNotice(int AppBreakNoticeID,int RecordType)
    {
      return await NorriMexAppAPI.UpdateAppBreakNotice(AppBreakNoticeID,RecordType);
    }

    public async Task<ProductAlert> CheckVersionNo(EnumProductNumber productNumberType, string strVersionNo)
    {
      string ProductAlertJSON = await NorriMexAppAPI.CheckVersionNo(productNumberType, strVersionNo);
      return JsonConvert.DeserializeObject<ProductAlert>(ProductAlertJSON);
    }

    public async Task<List<MobileRecommandApp>> GetRecommandApps(EnumProductNumber productNumberType)
    {
      string RecommandAppsJSON = await NorriMexAppAPI.GetRecommandApps(productNumberType);
      // An empty JSON array gives an empty list, while a JSON null gives a null list.
      return JsonConvert.DeserializeObject<List<MobileRecommandApp>>(RecommandAppsJSON);
    }

    /// <summary>
    /// 根據特定文案共用的主題來取文字
    /// </summary>
    public async Task<string> GetProductsControlText(EnumProductNumber productNumberType, String ProductsControlTextTitle )
    {
      string ProductsControlText = await NorriMexAppAPI.GetProductsControlText(productNumberType, ProductsControlTextTitle);
      // The reply must be a quoted JSON string: "\"Hello\"" becomes Hello, while unquoted text
      // fails to parse.
      return JsonConvert.DeserializeObject<String>(ProductsControlText);
    }

    /// <summary>
    /// 根據主題ID來取文字
    /// </summary>
    public async Task<string> GetProductsControlText(EnumProductNumber productNumberType, int ProductsControlTextID
      , bool HasVersion)
    {
      // The text is chosen by numeric ID instead of title, and HasVersion goes to the API
      // unchanged.
      string ProductsControlText =
        await NorriMexAppAPI.GetProductsControlText(productNumberType, ProductsControlTextID, HasVersion);
      return JsonConvert.DeserializeObject<String>(ProductsControlText);
    }
  }
}
