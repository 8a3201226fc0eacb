/*
 * Fetches airline data from three HTTP GET endpoints on the host in Domain.FlightDomain and
 * returns each response body as a string, or null when anything goes wrong. FUNGetSECarrToApp
 * packs its twelve string arguments into one JSON object and puts it in the query string; the
 * other two methods call fixed URLs with no arguments. FUNGetCarrImgUrl also decodes its body as a
 * JSON string before returning it. The methods share only the static URL fields, which are built
 * once when the class is first used, and they can be called in any order.
 */
using System;
using BelneTec.Components.Util;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.IO;
using System.Net.Http;

namespace Com.BrinoNex.FlightTicket.Model
{
    public class FlightAirLineAPI
    {
        /// <summary>
        /// 轉航空公司接口
        /// </summary>
        private static string getSECarrToAppURL = Domain.FlightDomain + "api/getSECarrToApp?jsonString=";
        public static async Task<string> FUNGetSECarrToApp(string webcurr,
                                                           string rtow,
                                                           string fCountry,
                                                           string fCity,
                                                           string tLine,
                                                           string tCountry,
                                                           string tCity,
                                                           string fLine2,
                                                           string fCountry2,
                                                           string fCity2,
                                                           string page,
                                                           string pageCap)
        {
            try
            {
                string APIUrl = getSECarrToAppURL;
                // The property names become the JSON keys, so renaming a parameter also renames
                // the key the server receives.
                var applyData = new
                {
                    webcurr = webcurr,
                    rtow = rtow,
                    fCountry = fCountry,
                    fCity = fCity,
                    tLine = tLine,
                    tCountry = tCountry,
                    tCity = tCity,
                    fLine2 = fLine2,
                    fCountry2 = fCountry2,
                    fCity2 = fCity2,
                    page = page,
                    pageCap = pageCap
                };
                // Arguments that are null still appear as keys with JSON null values, so the query
                // always carries all twelve keys after "jsonString=".
                APIUrl = APIUrl + JsonConvert.SerializeObject(applyData);
                HttpClient client = new HttpClient();
                HttpResponseMessage response = await client.GetAsync(APIUrl);
                // A non-success status skips the body and falls through to return null.
                if (response.IsSuccessStatusCode)
                {
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        // The raw body is returned without parsing, so callers get the JSON text
                        // as sent by the server.
                        return await reader.ReadToEndAsync();
                    }
                }
            }
            catch { }
            // Reached after a non-success status or any exception caught above; callers see null
            // in both cases and can't tell them apart.
            return null;
        }


        /// <summary>
        /// 取航空公司接口
        /// </summary>
        private static string getCarrURL = Domain.FlightDomain + "api/getCarr";
        public static async Task<string> FUNGetCarr()
        {
            try
            {
                string APIUrl = getCarrURL;
                HttpClient client = new HttpClient();
                HttpResponseMessage response = await client.GetAsync(APIUrl);
                if (response.IsSuccessStatusCode)
                {
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        // Unlike FUNGetCarrImgUrl, this body is passed back undecoded.
                        return await reader.ReadToEndAsync();
                    }
                }
            }
            catch { }
            return null;
        }


        /// <summary>
        /// 取航空公司對應圖片接口
        /// </summary>
        private static string getCarrImgURL = Domain.FlightDomain + "api/getCarrImgUrl";
        public static async Task<string> FUNGetCarrImgUrl()
        {
            try
            {
                string APIUrl = getCarrImgURL;
                HttpClient client = new HttpClient();
                HttpResponseMessage response = await client.GetAsync(APIUrl);
                if (response.IsSuccessStatusCode)
                {
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string result = await reader.ReadToEndAsync();

                        // The body is expected to be a JSON string literal: a body of "abc" with
                        // its quotes becomes abc. A body holding a JSON object or array makes this
                        // call throw, and the empty catch turns that into null.
                        result = JsonConvert.DeserializeObject<string>(result);
                        return result;
                    }
                }
            }
            catch { }
            // Same null result for a failed request, a bad status or a body that can't be decoded.
            return null;
        }
    }
}
