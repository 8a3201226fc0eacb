/*
 * Two static async methods query a flight service over HTTP GET: each appends a JSON object of its
 * arguments to a fixed endpoint URL under the jsonString query parameter and returns the response
 * body as text. The endpoint URLs are static fields built once from Domain.FlightDomain. The
 * methods share no state and can be called in any order. A non-success status, or a failure while
 * reading the body, gives null instead of text.
 */
namespace Com.BrinoNex.FlightTicket.Model
{
    using Newtonsoft.Json;
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;

    /// <summary>
    /// 機票搜尋的API
    /// </summary>
    public class FlightSearchAPI
    {
        /// <summary>
        /// 取得每日票價
        /// </summary>
        private static string GetCalendarDailyQueryForXmlURL = string.Concat(Domain.FlightDomain, "api/getCalendarDailyQueryForXml/?jsonString=");
        /// <summary>
        /// 取得OD
        /// </summary>
        private static string GetSegmentURL = string.Concat(Domain.FlightDomain, "api/getSegment?jsonString=");

        /// <summary>
        /// 取得每日票價
        /// </summary>
        /// <param name="carr"></param>
        /// <param name="act1"></param>
        /// <param name="tCity"></param>
        /// <param name="act2"></param>
        /// <param name="fCity"></param>
        /// <param name="noTrans"></param>
        /// <param name="fDate"></param>
        /// <param name="tDate"></param>
        /// <param name="rtow"></param>
        /// <param name="cls"></param>
        /// <param name="tkType3"></param>
        /// <param name="Page"></param>
        /// <param name="PageCap"></param>
        /// <param name="cultureID"></param>
        /// <returns></returns>
        public static async Task<string> FUNGetCalendarDailyQueryForXml(
            string carr,
            string act1,
            string tCity,
            string act2,
            string fCity,
            string noTrans,
            string fDate,
            string tDate,
            string rtow,
            string cls,
            string tkType3,
            int Page,
            int PageCap,
            string cultureID)
        {
            // The JSON text is appended directly after "jsonString=" with no further encoding
            // applied here.
            var total = GetCalendarDailyQueryForXmlURL;
            // Keys follow the anonymous member names exactly, so Page and PageCap keep their
            // capitals. Ints serialize as numbers, so Page = 2 gives "Page":2, and a null string
            // argument gives null.
            total += JsonConvert.SerializeObject(
                new
                {
                    carr = carr,
                    act1 = act1,
                    tCity = tCity,
                    act2 = act2,
                    fCity = fCity,
                    noTrans = noTrans,
                    fDate = fDate,
                    tDate = tDate,
                    rtow = rtow,
                    cls = cls,
                    tkType3 = tkType3,
                    Page = Page,
                    PageCap = PageCap,
                    cultureID = cultureID
                });

            HttpClient myHttpClient = new HttpClient();

            // The request is sent before the try block, so an exception raised while sending
            // reaches the caller instead of producing null.
            var response = await myHttpClient.GetAsync(total);
            try
            {
                // Any non-success status, such as 404 or 500, skips reading and falls through to
                // return null.
                if (response.IsSuccessStatusCode)
                {
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var reader = new System.IO.StreamReader(stream))
                    {
                        return await reader.ReadToEndAsync();
                    }
                }
            }
            catch
            {
            }

            // Reached on a non-success status, or when reading the body threw and the empty catch
            // swallowed it.
            return null;
        }
        /// <summary>
        /// 取得OD
        /// </summary>
        /// <returns></returns>
        public static async Task<string> FUNGetSegment(
            string tCity,
            string fCity,
            string noTrans,
            string fDate,
            string carr,
            int Page,
            int PageCap,
            string cultureId)
        {
            var total = GetSegmentURL;
            // Unlike the daily fare query, the culture key is serialized as cultureId with a
            // lowercase d, matching the member name.
            total += JsonConvert.SerializeObject(new
            {
                tCity = tCity,
                fCity = fCity,
                noTrans = noTrans,
                fDate = fDate,
                carr = carr,
                Page = Page,
                PageCap = PageCap,
                cultureId = cultureId
            });

            HttpClient myHttpClient = new HttpClient();

            // As in the daily fare query, errors from sending propagate to the caller, and only
            // reading the body is guarded.
            var response = await myHttpClient.GetAsync(total);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var reader = new System.IO.StreamReader(stream))
                    {
                        return await reader.ReadToEndAsync();
                    }
                }
            }
            catch
            {
            }

            // Null signals either a non-success status or a failure while reading the body.
            return null;
        }
    }
}
