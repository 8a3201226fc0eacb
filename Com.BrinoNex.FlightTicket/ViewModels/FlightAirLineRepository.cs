/*
 * Fetches airline lists and the airline icon URL through FlightAirLineAPI and turns the JSON
 * replies into ResultList<AirLine> objects. Each list call stores the reply's error text and total
 * count in instance fields, so those fields only describe the latest call. Both list methods put a
 * blank-coded "不限" entry at the front of any list they receive. The icon method either downloads
 * the URL and caches it in a local file, or reads that file first and downloads only when it is
 * empty. The URL it ends with is then kept in a static field.
 */
using Com.BrinoNex.FlightTicket.Model;
using BelneTec.Components.Util;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    /// <summary>
    /// 航空公司
    /// </summary>
    public class FlightAirLineRepository
    {
        public int TotleCount = 0;
        public string ErrMsg = "";
        /// <summary>
        /// 回傳航空公司
        /// </summary>
        public async Task<List<AirLine>> FUNGetSECarrToApp(string webcurr, string rtow, string fCountry, string fCity, string tLine, string tCountry, string tCity, string fLine2, string fCountry2, string fCity2, string page, string pageCap)
        {
            string jsonStr = await FlightAirLineAPI.FUNGetSECarrToApp(webcurr, rtow, fCountry, fCity, tLine, tCountry, tCity, fLine2, fCountry2, fCity2, page, pageCap);
            //json
            ResultList<AirLine> result = JsonConvert.DeserializeObject<ResultList<AirLine>>(jsonStr);
            // The "不限" entry is added only when the reply parsed and holds a list. Otherwise the
            // method returns null. Example: three carriers come back, so four are returned, with
            // "不限" at index 0.
            if (result != null && result.result != null)
            {
                AirLine firstLine = new AirLine();
                firstLine.name = "不限";
                firstLine.code = "";
                firstLine.eName = "";
                result.result.Insert(0, firstLine);
            }
            // If the reply deserializes to null, ErrMsg becomes null rather than empty.
            this.ErrMsg = result?.errorDesc;
            // This is the server's count, read from the reply, so it does not include the inserted
            // entry.
            this.TotleCount = result?.totalCount ?? 0;
            return result?.result;
        }

        /// <summary>
        /// 取得查詢條件航空公司
        /// </summary>
        public async Task<List<AirLine>> FUNGetCarr()
        {
            string jsonStr = await FlightAirLineAPI.FUNGetCarr();
            //json
            ResultList<AirLine> result = JsonConvert.DeserializeObject<ResultList<AirLine>>(jsonStr);
            // This uses the same placeholder rule as FUNGetSECarrToApp, but the API call takes no
            // filters.
            if (result != null && result.result != null)
            {
                AirLine firstLine = new AirLine();
                firstLine.name = "不限";
                firstLine.code = "";
                firstLine.eName = "";
                result.result.Insert(0, firstLine);
            }
            this.ErrMsg = result?.errorDesc;
            this.TotleCount = result?.totalCount ?? 0;
            return result?.result;
        }

        /// <summary>
        /// 航空公司icon
        /// </summary>
        public static string AirLineIconUrl = "";
        /// <summary>
        /// This is the relative file name FileIO uses to cache the icon URL between runs.
        /// </summary>
        public string AirIconUrlFile ="airlineicon.json";
        /// <summary>
        /// 取得航空公司icon
        /// </summary>
        public async Task<string> FUNGetCarrImgUrl(bool IsUpload = true)
        {
            string iconUrl = "";
            // When true, a fresh download always overwrites the cached file.
            if (IsUpload)
            {
                iconUrl = await FlightAirLineAPI.FUNGetCarrImgUrl();
                FileIO.writeFile(AirIconUrlFile, iconUrl);
            }
            else
            {
                iconUrl = FileIO.readFile(AirIconUrlFile);
                // Null or empty cached content triggers a download, and the file is rewritten.
                if (string.IsNullOrEmpty(iconUrl))
                {
                    iconUrl = await FlightAirLineAPI.FUNGetCarrImgUrl();
                    FileIO.writeFile(AirIconUrlFile, iconUrl);
                }
            }
            // The URL is stored statically so any code can read it without this instance.
            AirLineIconUrl = iconUrl;
            return iconUrl;
        }
    }
}
