/*
 * Static wrappers around LionPromoteAPI calls. Each wrapper awaits the raw JSON text, deserializes
 * it with Newtonsoft into a ResponseBase, and post-processes the items where needed. The first
 * three methods return data only when IsSuccess is true and return null on failure or on any
 * exception. CheckHasSentEmail instead always returns a ResponseBase, so callers test IsSuccess
 * rather than null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Com.BrinoNex.FlightTicket.Model;
namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class LionPromoteRespository
    {
        /// <summary>
        /// Items are post-processed before IsSuccess is checked, so a response whose Data is null
        /// throws in the first loop and ends as null through the catch.
        /// </summary>
        public static async Task<List<PromoteModel>> GetValidPromotions(DateTime queryTime, EnumProductNumber productNo, String encryptedAccount = "")
        {
            try
            {
                var responseBody = await LionPromoteAPI.GetValidPromotions(queryTime, productNo, encryptedAccount);
                var jsonstring = responseBody;
                var result = new List<PromoteModel>();


                ResponseBase<List<PromoteModel>> reponse = JsonConvert.DeserializeObject<ResponseBase<List<PromoteModel>>>(jsonstring);

                // Descriptions holds nested JSON text that is parsed into DescriptionList. Items
                // with an empty string keep DescriptionList unset, and malformed text makes the
                // whole call return null.
                foreach (var promoteItem in reponse.Data)
                {
                    if (!String.IsNullOrEmpty(promoteItem.Descriptions))
                    {
                        promoteItem.DescriptionList = JsonConvert.DeserializeObject<List<PromoteDescription>>(promoteItem.Descriptions);
                    }

                }

                // PromotionState is a second nested JSON string. Its four button labels are read
                // without null checks, so a label missing from that JSON leads to the catch and a
                // null result.
                foreach (var promoteItem in reponse.Data)
                {
                    if (!String.IsNullOrEmpty(promoteItem.PromotionState))
                    {
                        promoteItem.ButtonStatus = JsonConvert.DeserializeObject<ButtonStatus>(promoteItem.PromotionState);

                        // Each label is capped at 8 characters: a 10-character label keeps its
                        // first 8, and one of 8 or fewer is left as is.
                        if (promoteItem.ButtonStatus.NotStart.Length > 8)
                            promoteItem.ButtonStatus.NotStart = promoteItem.ButtonStatus.NotStart.Substring(0, 8);

                        if (promoteItem.ButtonStatus.CanParticipate.Length > 8)
                            promoteItem.ButtonStatus.CanParticipate = promoteItem.ButtonStatus.CanParticipate.Substring(0, 8);

                        if (promoteItem.ButtonStatus.Finished.Length > 8)
                            promoteItem.ButtonStatus.Finished = promoteItem.ButtonStatus.Finished.Substring(0, 8);

                        if (promoteItem.ButtonStatus.HasParticipated.Length > 8)
                            promoteItem.ButtonStatus.HasParticipated = promoteItem.ButtonStatus.HasParticipated.Substring(0, 8);
                    }
                }
                if (reponse.IsSuccess)
                {
                    result = reponse.Data;
                    return result;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// On success the whole ResponseBase is returned, not just Data. A reply with IsSuccess
        /// false gives null, and so does any exception.
        /// </summary>
        public static async Task<ResponseBase<String>> PutPromotionAccuntNo(string id, string encryptedAccountNo)
        {
            try
            {
                String jsonstring = await LionPromoteAPI.PutPromotionAccuntNo(id, encryptedAccountNo);
                ResponseBase<String> reponse = JsonConvert.DeserializeObject<ResponseBase<String>>(jsonstring);
                if (reponse.IsSuccess)
                {
                    return reponse;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// BannerSizeID is passed unchanged to the API; an empty string is the default.
        /// </summary>
        public static async Task<List<BannerModel>> GetBanner(DateTime queryTime, EnumProductNumber productNo, string BannerSizeID = "")
        {
            try
            {
                var responseBody = await LionPromoteAPI.GetBanner(queryTime, productNo, BannerSizeID);
                var jsonstring = responseBody;
                
                ResponseBase<List<BannerModel>> reponse = JsonConvert.DeserializeObject<ResponseBase<List<BannerModel>>>(jsonstring);
              
                // Falls back to the normal image for banners that have no tall image, so code
                // showing the tall image still gets a URL.
                foreach (var bannerItem in reponse.Data)
                {
                    if (String.IsNullOrEmpty(bannerItem.BannerTallImageURL)) {
                        bannerItem.BannerTallImageURL = bannerItem.BannerImageURL;
                    }
                }

                if (reponse.IsSuccess)
                {
                    return reponse.Data;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 檢查接否已發送訂閱方案郵件
        /// </summary>
        public static async Task<ResponseBase<int>> CheckHasSentEmail(string accountNo, string productNo)
        {
            ResponseBase<int> result = new ResponseBase<int>();
            try
            {
                var response = await LionPromoteAPI.CheckHasSentEmail(accountNo, productNo);
                // ToString turns the API result into the JSON text that is parsed here.
                result = JsonConvert.DeserializeObject<ResponseBase<int>>(response.ToString());
                if (result.IsSuccess)
                {
                    return result;
                }
            }
            catch
            {
                // Any failure starts again from a default object, so the caller gets IsSuccess
                // false with Data 100.
                result = new ResponseBase<int>();
                result.IsSuccess = false;
                result.Data = 100;
            }
            // This is also reached when the service answers with IsSuccess false and no exception
            // occurs. In that case the parsed object is returned with its own Data, not the value
            // 100.
            return result;
        }
    }
}
