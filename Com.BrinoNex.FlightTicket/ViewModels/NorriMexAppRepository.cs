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
      string data = BreakNoticeJSON;
      // JsonConvert returns null for a "null" body, so callers may get a null notice without an
      // exception.
      return JsonConvert.DeserializeObject<BreakNotice>(data);
    }
    public async Task<bool> UpdateAppBreakNotice(int AppBreakNoticeID,int RecordType)
    {
      // The API already yields a bool, so nothing is parsed here, unlike the other calls.
      bool BreakNoticeJSON = await NorriMexAppAPI.UpdateAppBreakNotice(AppBreakNoticeID,RecordType);
      bool data = BreakNoticeJSON;
      return data;
    }

    public async Task<ProductAlert> CheckVersionNo(EnumProductNumber productNumberType, string strVersionNo)
    {
      string ProductAlertJSON = await NorriMexAppAPI.CheckVersionNo(productNumberType, strVersionNo);
      string data = ProductAlertJSON;
      return JsonConvert.DeserializeObject<ProductAlert>(data);
    }

    public async Task<List<MobileRecommandApp>> GetRecommandApps(EnumProductNumber productNumberType)
    {
      string RecommandAppsJSON = await NorriMexAppAPI.GetRecommandApps(productNumberType);
      string data = RecommandAppsJSON;
      return JsonConvert.DeserializeObject<List<MobileRecommandApp>>(data);
    }

    /// <summary>
    /// 根據特定文案共用的主題來取文字
    /// </summary>
    public async Task<string> GetProductsControlText(EnumProductNumber productNumberType, String ProductsControlTextTitle )
    {
      string ProductsControlText = await NorriMexAppAPI.GetProductsControlText(productNumberType, ProductsControlTextTitle);
      string data = ProductsControlText;
      // The server sends the text JSON-encoded, so it is deserialized as a string rather than
      // returned raw; a plain unquoted body would make this throw.
      return JsonConvert.DeserializeObject<String>(data);
    }

    /// <summary>
    /// 根據主題ID來取文字
    /// </summary>
    public async Task<string> GetProductsControlText(EnumProductNumber productNumberType, int ProductsControlTextID
      , bool HasVersion)
    {
      // HasVersion is passed through unchanged; its effect is decided by the API call.
      string ProductsControlText =
        await NorriMexAppAPI.GetProductsControlText(productNumberType, ProductsControlTextID, HasVersion);
      string data = ProductsControlText;
      return JsonConvert.DeserializeObject<String>(data);
    }
  }
}
