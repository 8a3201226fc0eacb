/*
 * Queries flight-city lookup endpoints and returns each raw response body as a string. Each
 * FlightAirPortAPI method serializes an anonymous object to JSON, URL-escapes it, appends it to a
 * static URL ending in "jsonString=" and sends a GET. On a success status the body is read to the
 * end; otherwise the method returns null. testAPI holds similar standalone GET and POST helpers,
 * and Tkpd40Desc is a data shape pairing a code with a list of rule description strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.IO;
using Newtonsoft.Json;

namespace Com.BrinoNex.FlightTicket.Model
{
    public class Tkpd40Desc
    {
        public string code { get; set; }

        public List<string> TicketRuleDescs { get; set; }
    }

    public class MyClass
    {

    }

    /// <summary>
    /// Its helpers take a full URL from the caller rather than building one from the static
    /// prefixes below.
    /// </summary>
    public class testAPI
    {
        public int errorCode { get; set; }
        public string errorDesc { get; set; }

        /// <summary>
        /// Only a success status yields the body, and other statuses yield null. Exceptions while
        /// reading are swallowed into null, but GetAsync sits before the try, so its failures reach
        /// the caller.
        /// </summary>
        public async Task<string> GetMovieList(string url)
        {
            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.GetAsync(url);
            response.Content.ReadAsStreamAsync();
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            return await reader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Unlike the GET helpers, this reads and returns the body whatever the status code, and
        /// nothing is caught, so any failure propagates.
        /// </summary>
        public async Task<string> post(string url)
        {
            var param = new { key = "", value = "" };
            HttpClient client = new HttpClient();
            // The request message only holds the content; PostAsync sends that content to the
            // given URL.
            HttpRequestMessage httpRequestMessage = new HttpRequestMessage();
            httpRequestMessage.Content = new StringContent(JsonConvert.SerializeObject(param), Encoding.UTF8, "application/json");
            HttpResponseMessage response = await client.PostAsync(url, httpRequestMessage.Content);

            Stream responseStream = await response.Content.ReadAsStreamAsync();
            string output = null;
            using (StreamReader reader = new StreamReader(responseStream))
            {
                output = reader.ReadToEnd();
            }
            return output;
        }

        /// <summary>
        /// Each call returns a new default instance with nothing carried over from this one.
        /// </summary>
        public testAPI testAPI_aurport()
        {
            return new testAPI();
        }
    }

    public class FlightAirPortAPI
    {
        /// <summary>
        /// Static initializers run before the class is first used, so these prefixes are fixed from
        /// then on, and callers append the escaped JSON straight after "jsonString=".
        /// </summary>
        private static String GetSEFCityURL = Domain.FlightDomain + "api/getSEFcity?jsonString=";
        private static String GetTopTcityURL = Domain.FlightDomain + "api/getTopTcity?jsonString=";
        private static String GetAtCpCityURL = Domain.FlightDomain + "api/getAtCpCity?jsonString=";

        /// <summary>
        /// 查詢離港機場JSON清單
        /// </summary>
        /// <param name="CultureID">語系</param>
        /// <param name="Country">國家</param>
        /// <param name="Page">第幾頁</param>
        /// <param name="PageCap">每頁筆數限制</param>
        public static async Task<string> FUNGetSECity(string CultureID, string Country, string Page, string PageCap)
        {
            String URL = GetSEFCityURL;
            // JSON keys take their exact casing from the parameter names. For example,
            // ("en","TW","1","20") gives
            // {"WebCurr":"NTD","Type":1,"CultureID":"en","Country":"TW","Page":"1","PageCap":"20"},
            // with Type as a number and the rest as strings.
            var request = new { WebCurr = "NTD", Type = 1, CultureID, Country, Page, PageCap };
            string jsonData = JsonConvert.SerializeObject(request);

            // EscapeDataString percent-encodes the braces, quotes and colons, for example {
            // becomes %7B and " becomes %22, so the whole JSON travels as one query value.
            URL = URL + Uri.EscapeDataString(jsonData);

            HttpClient client = new HttpClient();
            // This sits outside the try, so a failed request throws to the caller instead of
            // returning null.
            HttpResponseMessage response = await client.GetAsync(URL);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            return await reader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// 查詢航班目的地機場
        /// </summary>
        public static async Task<string> FUNGetTopTcity(string fcity, string top, string webcurr)
        {
            String URL = GetTopTcityURL;
            // Keys are lowercase here (fcity, top, webcurr), following the parameter names.
            var request = new { fcity, top, webcurr };
            string jsonData = JsonConvert.SerializeObject(request);

            URL = URL + Uri.EscapeDataString(jsonData);

            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.GetAsync(URL);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            return await reader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// 查詢中轉機場
        /// </summary>
        public static async Task<string> FUNGetAtCpCity(string cultureID, string name, string page, string pageCap)
        {
            String URL = GetAtCpCityURL;
            // Keys are camel-cased here (cultureID, name, page, pageCap), following the parameter
            // names.
            var request = new { cultureID, name, page, pageCap };
            string jsonData = JsonConvert.SerializeObject(request);

            URL = URL + Uri.EscapeDataString(jsonData);

            HttpClient client = new HttpClient();
            HttpResponseMessage response = await client.GetAsync(URL);
            try
            {
                // A non-success status skips the read and falls through to return null.
                if (response.IsSuccessStatusCode)
                {
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            return await reader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }
    }
}
