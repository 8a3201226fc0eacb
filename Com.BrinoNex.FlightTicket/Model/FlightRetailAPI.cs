/*
 * Fetches retail data from a remote RetailAPI with HTTP GET and returns the raw response body as a
 * string, leaving parsing to callers. Each static method builds its URL from one of the endpoint
 * fields, optionally adds query parameters, sends one request through a new HttpClient and reads
 * the body only when the status code signals success. The methods share no mutable state and can
 * be called in any order.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// 取得所有地區的列表
    /// 取得24小時的列表
    /// 取得一般交易的列表
    /// 取得特定店家的詳細資料
    /// </summary>
    public class FlightRetailAPI
    {
        /// <summary>
        /// Static initializers run once, so these URLs keep Domain.OldLionDomain as it was when the
        /// class was first used. The last three already carry a "?check=1" query, which is why the
        /// methods append further parameters with "&amp;".
        /// </summary>
        private static string APIArea = $"{Domain.OldLionDomain}RetailAPI/getAreaList";
        private static string APIRetail24hr = $"{Domain.OldLionDomain}RetailAPI/get24HrRetails?check=1";
        private static string APIRetail = $"{Domain.OldLionDomain}RetailAPI/getRetailList?check=1";
        private static string APIInfo = $"{Domain.OldLionDomain}RetailAPI/getRetailinfo?check=1";

        //取得所有地區的列表
        public static async Task<string> FUNGetAreaList()
        {
            HttpClient httpClient = new HttpClient();
            string APIString = APIArea;
            // The request is sent before the try block, so an exception thrown by GetAsync reaches
            // the caller instead of becoming null.
            var response = await httpClient.GetAsync(APIString);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        return await sr.ReadToEndAsync();
                    }
                }
            }
            catch (Exception e)
            {
            }
            // Reached on a non-success status or when reading the body throws, so callers must
            // check for null.
            return null;
        }

        /// <summary>
        /// 24小時營業的商家
        /// </summary>
        /// <returns></returns>
        public static async Task<string> FUNGet24HrRetails()
        {
            HttpClient httpClient = new HttpClient();
            string APIString = APIRetail24hr;
            var response = await httpClient.GetAsync(APIString);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        return await sr.ReadToEndAsync();
                    }
                }
            }
            catch (Exception e)
            {
            }
            return null;
        }

        /// <summary>
        /// 一般營業的商家
        /// </summary>
        /// <returns></returns>
        public static async Task<string> FUNGetRetailList(string pLat, string pLng, string pAreaNo = "")
        {
            HttpClient httpClient = new HttpClient();
            string APIString = APIRetail; ;
            // Each parameter is added only when it has non-whitespace text, in the order AreaNo,
            // Lat, Lng, and is inserted as given. For example, pLat "25.0", pLng "121.5" and no
            // area give getRetailList?check=1&Lat=25.0&Lng=121.5.
            if (!string.IsNullOrWhiteSpace(pAreaNo))
                APIString += string.Format("&AreaNo={0}", pAreaNo);
            if (!string.IsNullOrWhiteSpace(pLat))
                APIString += string.Format("&Lat={0}", pLat);
            if (!string.IsNullOrWhiteSpace(pLng))
                APIString += string.Format("&Lng={0}", pLng);

            var response = await httpClient.GetAsync(APIString);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        return await sr.ReadToEndAsync();
                    }
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// 詳細資料
        /// </summary>
        /// <returns></returns>
        public static async Task<string> FUNGetRetailinfo(string pRetailNo, string pLat = "", string pLng = "")
        {
            HttpClient httpClient = new HttpClient();
            string APIString = APIInfo;
            // A blank pRetailNo leaves retailNo out entirely, so the request is still sent with
            // only check and any coordinates.
            if (!string.IsNullOrWhiteSpace(pRetailNo))
                APIString += string.Format("&retailNo={0}", pRetailNo);
            if (!string.IsNullOrWhiteSpace(pLat))
                APIString += string.Format("&Lat={0}", pLat);
            if (!string.IsNullOrWhiteSpace(pLng))
                APIString += string.Format("&Lng={0}", pLng);

            var response = await httpClient.GetAsync(APIString);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        return await sr.ReadToEndAsync();
                    }
                }
            }
            catch
            {

            }
            // Same contract as the other methods: the body on success, otherwise null.
            return null;
        }
    }
}
