/*
 * Calls a mobile-apps web service to fetch break notices, version-check results, recommended-app
 * lists and product control text, and to record a break-notice action. Each method is static and
 * independent. It appends query parameters to one of the fixed base URLs, sends the request on a
 * new HttpClient, and returns the response body as an unparsed string, or as a bool for the update
 * call. The only shared state is the set of base URL strings built from Domain.MobileAppsDomain,
 * and no call order is required.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// Has no instance state, so callers use the static methods directly.
    /// </summary>
    public class NorriMexAppAPI
    {       
        /// <summary>
        /// Each base URL already ends with the query string "?check=1", so every method appends its
        /// own parameters starting with "&amp;" rather than "?".
        /// </summary>
        private static string BreakNoticeURL = Domain.MobileAppsDomain + "api/AppBreakNotice?check=1";
        private static string UpdateBreakNoticeURL = Domain.MobileAppsDomain + "api/UpdateAppBreakNoticeRecord?check=1";
        private static string VersionNOURL = Domain.MobileAppsDomain + "api/CheckVersion?check=1";
        private static string GetRecommandAppURL = Domain.MobileAppsDomain + "api/GenericRecommandedApps?check=1";
        private static string ProfuctsControlTextURL = Domain.MobileAppsDomain + "api/GetProductsControlText?check=1";

        /// <summary>
        /// 取得APP中斷公告
        /// </summary>        
        /// <param name="productNumberType"></param>
        /// <returns></returns>
        public static async Task<string> GetAppBreakNotice(EnumProductNumber productNumberType)
        {
            string result = string.Empty;
            // The enum is cast to int, so the query carries its numeric value. For a member with
            // value 3, the URL ends in "?check=1&ProductNumber=3".
            result = BreakNoticeURL + "&ProductNumber=" + (int)productNumberType;            

            HttpClient httpClient = new HttpClient();
            // Gets the response.
            HttpResponseMessage response = await httpClient.GetAsync(result);
            // Only the status check and body read are inside the try. An exception thrown by
            // GetAsync itself is not caught here and reaches the caller.
            try
            {                                
                // A non-success status skips the read and falls through to return null, so callers
                // get the raw body only for 2xx responses.
                if (response.IsSuccessStatusCode)
                {
                    // Gets the response stream.
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        // Gets the response reader.
                        using (StreamReader responseReader = new StreamReader(responseStream))
                        {
                            // Reads to the end.
                            return await responseReader.ReadToEndAsync();
                        }
                    }
                }
            }            
            catch (Exception ex)
            {
            }
            // Null means either a non-success status or a failure while reading the body. An empty
            // but successful body comes back as an empty string instead.
            return null;            
        }

        /// <summary>
        /// 更新中斷公告紀錄
        /// </summary>
        /// <returns></returns>
        public static async Task<bool> UpdateAppBreakNotice(int AppBreakNoticeID,int RecordType)
        {
            // Both ids travel in the query string rather than in a request body. For example, 12
            // and 1 give "&AppBreakNoticeID=12&RecordType=1".
            string param = "&AppBreakNoticeID=" + AppBreakNoticeID + "&RecordType=" + RecordType;

            HttpClient httpClient = new HttpClient();
            HttpRequestMessage request = new HttpRequestMessage();
            // A freshly constructed HttpRequestMessage has null Content, so this POST carries no
            // body.
            HttpResponseMessage response = await httpClient.PostAsync(UpdateBreakNoticeURL + param, request.Content);
            // The body is read whatever the status code, so an error response with a body is still
            // compared below.
            Stream responseStream = await response.Content.ReadAsStreamAsync();
            string result = null;
            using (StreamReader responseReader = new StreamReader(responseStream))
            {
                try
                {
                    result = responseReader.ReadToEnd();
                    // Success requires the whole body to equal "true" after lowercasing. Both
                    // "True" and "TRUE" pass, but a quoted "\"true\"" or a body with surrounding
                    // whitespace returns false.
                    if (string.Equals(result.ToLower(), "true"))
                        return true;
                }
                catch (Exception ex)
                {
                }
            }

            // Reached for any body other than "true" and for a read failure. Exceptions from
            // PostAsync or ReadAsStreamAsync are outside the try and reach the caller.
            return false;
        }

        /// <summary>
        /// 檢查版本號碼
        /// </summary>
        /// <returns></returns>
        public static async Task<string> CheckVersionNo(EnumProductNumber productNumberType, string strVersionNo)
        {            
            string strResult = string.Empty;
            // The version string is appended exactly as given, with no URL escaping. Callers must
            // pass a value that is already valid in a query string, such as "1.2.0".
            strResult = VersionNOURL + "&ProductNumber=" + (int)productNumberType + "&ThisVersionNo=" + strVersionNo;

            HttpClient httpClient = new HttpClient();
            // Gets the response.
            HttpResponseMessage response = await httpClient.GetAsync(strResult);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    // Gets the response stream.
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        // Gets the response reader.
                        using (StreamReader responseReader = new StreamReader(responseStream))
                        {
                            // Reads to the end.
                            return await responseReader.ReadToEndAsync();
                        }                            
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // The response body is returned unparsed, and interpreting the version-check result is
            // left to the caller.
            return null;            
        }

        /// <summary>
        /// 取得推薦系列其他產品APP
        /// </summary>
        /// <param name="productNumberType"></param>
        /// <returns></returns>
        public static async Task<string> GetRecommandApps(EnumProductNumber productNumberType)
        {
            string result = string.Empty;
            // Takes the same product-number parameter as GetAppBreakNotice, but targets the
            // recommended-apps endpoint.
            result = GetRecommandAppURL + "&ProductNumber=" + (int)productNumberType;                        

            HttpClient httpClient = new HttpClient();
            // Gets the response.
            HttpResponseMessage response = await httpClient.GetAsync(result);
            try
            {
                // As in the other GET methods, any non-2xx status yields null rather than an
                // exception.
                if (response.IsSuccessStatusCode)
                {
                    // Gets the response stream.
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        // Gets the response reader.
                        using (StreamReader responseReader = new StreamReader(responseStream))
                        {
                            // Reads to the end.
                            return await responseReader.ReadToEndAsync();
                        }
                    }
                }                    
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// 取得產品控制文字
        /// </summary>
        /// <param name="productNumberType"></param>
        /// <param name="ProductsControlTextTitle"></param>
        /// <returns></returns>
        public static async Task<string> GetProductsControlText(EnumProductNumber productNumberType, string ProductsControlTextTitle)
        {
            string result = string.Empty;
            // This overload selects the text by title. The title is concatenated without escaping,
            // so it must already be safe inside a query string.
            result = ProfuctsControlTextURL + "&ProductNumber=" + (int)productNumberType + "&ProductsControlTextTitle=" + ProductsControlTextTitle;                        

            HttpClient httpClient = new HttpClient();
            // Gets the response.
            HttpResponseMessage response = await httpClient.GetAsync(result);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    // Gets the response stream.
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        // Gets the response reader.
                        using (StreamReader responseReader = new StreamReader(responseStream))
                        {
                            // Reads to the end.
                            return await responseReader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return null;           
        }

        /// <summary>
        /// 取得產品控制文字
        /// </summary>
        /// <param name="productNumberType"></param>
        /// <param name="ProductsControlTextID"></param>
        /// <param name="HasVersion"></param>
        /// <returns></returns>
        public static async Task<string> GetProductsControlText(EnumProductNumber productNumberType, int ProductsControlTextID, bool HasVersion)
        {
            string result = string.Empty;
            // This overload selects the text by numeric id. The bool is formatted by its ToString,
            // so true sends "&HasVersion=True" and false sends "&HasVersion=False".
            result = ProfuctsControlTextURL + "&ProductNumber=" + (int)productNumberType + "&ProductsControlTextID=" + ProductsControlTextID + "&HasVersion=" + HasVersion;

            HttpClient httpClient = new HttpClient();
            // Gets the response.
            HttpResponseMessage response = await httpClient.GetAsync(result);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    // Gets the response stream.
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        // Gets the response reader.
                        using (StreamReader responseReader = new StreamReader(responseStream))
                        {
                            // Reads to the end.
                            return await responseReader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // Both overloads hit the same endpoint and differ only in the query parameters sent,
            // and each returns null on a non-success status or a read failure.
            return null;
        }
    }
}
