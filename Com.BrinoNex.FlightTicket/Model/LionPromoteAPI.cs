/*
 * Sends requests to the promotion service and hands back the raw response body as a string. Each
 * static method builds a query-string URL from one of the base paths below, sends one request and
 * reads the whole body as text, leaving parsing to callers. Every method returns null when the
 * status code is not a success or when the request throws, so null is the only failure result
 * callers see.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;

namespace Com.BrinoNex.FlightTicket.Model
{
    public class LionPromoteAPI
    {
        /// <summary>
        /// This base already carries a query string (check=1), so later parameters are appended
        /// with '&amp;' rather than '?'.
        /// </summary>
        private static string GetPromoteURL = Domain.PromotionDomain+ "Promotions?check=1";

        /// <summary>
        /// This base has no query string, so callers begin their parameters with '?'.
        /// </summary>
        private static string PutPromoteURL = Domain.PromotionDomain + "Promotions";

        private static string GetBannerURL = Domain.PromotionDomain + "Banners";



        public static async Task<string> GetValidPromotions(DateTime queryTime, EnumProductNumber productNo, string encryptedAccount)
        {
            ResponseBase<List<PromoteEvent>> result = new ResponseBase<List<PromoteEvent>>();

            // The date is formatted as yyyy-MM-dd and the product enum is sent as its integer
            // value. Each value is joined into the URL as given.
            string url = GetPromoteURL + "&StartTime=" + queryTime.ToString("yyyy-MM-dd") + "&ProductID=" + ((int)productNo).ToString() + "&UserID=" + encryptedAccount;
            try
            {
                HttpClient httpClient = new HttpClient();

                HttpResponseMessage response = await httpClient.GetAsync(url);
                // A non-success status skips the read and falls through to the null return at the
                // end.
                if (response.IsSuccessStatusCode)
                {
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        // The body is returned as text, unparsed.
                        return await reader.ReadToEndAsync();
                    }
                }
            }
            catch(Exception e)
            {
                // Any exception is caught here, so the caller gets null instead of an exception.
                result = new ResponseBase<List<PromoteEvent>>();
                result.IsSuccess = false;
            }

            return null;

        }


        public static async Task<string> PutPromotionAccuntNo(string id, string encryptedAccountNo)
        {
            ResponseBase<PromoteEvent> result = new ResponseBase<PromoteEvent>();

            string url = PutPromoteURL + "?PromotionID=" + id;
            url = url + "&UserID=" + encryptedAccountNo;

            try
            {
                HttpClient httpClient = new HttpClient();

                // The PUT has no body, so the promotion ID and the account travel only in the
                // query string.
                HttpResponseMessage response = await httpClient.PutAsync(url, null);
                if (response.IsSuccessStatusCode)
                {
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        return await reader.ReadToEndAsync();
                    }
                }
            }
            catch (Exception e)
            {
                result = new ResponseBase<PromoteEvent>();
                result.IsSuccess = false;
                result.Message = e.Message;
            }
            return null;
        }

        /// <summary>
        /// bannerSizeID 1: small 2: medium 3: big
        /// </summary>
        public static async Task<string> GetBanner(DateTime queryTime,EnumProductNumber productNo,string BannerSizeID)
        {
            ResponseBase<PromoteEvent> result = new ResponseBase<PromoteEvent>();

            // BannerSizeID is passed through as text, using the 1/2/3 sizes from the summary, and
            // its value is not checked here.
            string url = GetBannerURL + "?ProductID=" + ((int)productNo).ToString() + "&StartTime=" + queryTime.ToString("yyyy-MM-dd")+"&BannerSizeID="+BannerSizeID;
            try
            {
                HttpClient httpClient = new HttpClient();
                HttpResponseMessage response = await httpClient.GetAsync(url);
                if (response.IsSuccessStatusCode)
                {
                    using (Stream stream =await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        return await reader.ReadToEndAsync();
                    }
                }
            }
            catch
            {
                result = new ResponseBase<PromoteEvent>();
                result.IsSuccess = false;
            }

            return null;
        }


        public static async Task<string> CheckHasSentEmail(string accountNo,string productNo)
        {
            ResponseBase<int> result = new ResponseBase<int>();

            // This reuses the promotions URL, so the final query reads
            // check=1&accountNo=...&productNo=....
            string url = GetPromoteURL + "&accountNo=" + accountNo;
            url = url + "&productNo=" + productNo;
            try
            {
                HttpClient httpClient = new HttpClient();
             
                // The request is sent as a POST with no body.
                HttpResponseMessage response = await httpClient.PostAsync(url,null);
                if(response.IsSuccessStatusCode)
                {
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        return await reader.ReadToEndAsync();
                    }
                }
            }
            catch(Exception e)
            {
                result = new ResponseBase<int>();
                result.IsSuccess = false;
                result.Message = e.Message;
            }
            return null;
        }


        /// <summary>
        /// This instance method makes no request and returns true for any id.
        /// </summary>
        public bool UpdatePromotion(string id)
        {
            return true;
        }
    }
}
