/*
 * Fetches city and airport lists through FlightAirPortAPI and turns the JSON replies into
 * ResultList objects. Each call copies errorDesc and totalCount into instance fields, which the
 * next call overwrites. FUNGetAtCpCity and FUNGetTopTcity return the server's grouped CityLine
 * lists as they are. FUNGetSECity instead receives a flat City list and wraps it in a single
 * group, so callers get the same grouped shape from all three.
 */
using Com.BrinoNex.FlightTicket.Model;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    /// <summary>
    /// 機場的API
    /// </summary>
    public class FlightAirPortRepository
    {
        public int TotleCount = 0;
        public string ErrMsg = "";
        public async Task<List<CityLine>> FUNGetSECity(string CultureID, string Country, string Page, string PageCap)
        {
            string jsonStr = await FlightAirPortAPI.FUNGetSECity(CultureID, Country, Page, PageCap);
            ResultList<City> result = JsonConvert.DeserializeObject<ResultList<City>>(jsonStr);
            this.ErrMsg = result.errorDesc;
            // The count is the number of cities the server reports, not the single group built
            // below.
            this.TotleCount = result.totalCount;
            
            //hard unshift st.
            List<CityLine> data = new List<CityLine>();
            // The whole flat city list goes into one CityLine labelled "臺灣", so the returned list
            // always holds exactly one group.
            CityLine item = new CityLine();
            item.lineName = "臺灣";
            item.city = result.result;
            data.Add(item);
            return data;
            //hard unshift ed.
        }

        public async Task<List<CityLine>> FUNGetAtCpCity(string cultureID, string name, string page, string pageCap)
        {
            string jsonStr = await FlightAirPortAPI.FUNGetAtCpCity(cultureID, name, page, pageCap);
            ResultList<CityLine> result = JsonConvert.DeserializeObject<ResultList<CityLine>>(jsonStr);
            this.ErrMsg = result.errorDesc;
            this.TotleCount = result.totalCount;
            return result.result;
        }

        #region 回傳快搜城市的機場資料
        /// <summary>
        /// 回傳快搜城市的機場資料
        /// </summary>
        public async Task<List<CityLine>> FUNGetTopTcity(string fcity, string top, string webcurr)
        {
            string jsonStr = await FlightAirPortAPI.FUNGetTopTcity(fcity, top, webcurr);
            ResultList<CityLine> result = JsonConvert.DeserializeObject<ResultList<CityLine>>(jsonStr);
            this.ErrMsg = result.errorDesc;
            this.TotleCount = result.totalCount;
            // The grouping is returned exactly as the server sent it, with no placeholder entry
            // added.
            return result.result;
        }
        #endregion
    }
}
