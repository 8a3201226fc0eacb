/*
 * Fetches retail-store data through FlightRetailAPI calls that return JSON strings, deserializes
 * them with Json.NET into ResultForB2CList or ResultForB2C wrappers, and hands back their d
 * payload. Each call overwrites the shared ErrMsg field with the reply's rCode, so after any call
 * ErrMsg reflects only the latest reply. GetAreaList builds its result by calling GetRetailList
 * once per area, so it makes one extra request per area, and ErrMsg ends up holding the last
 * area's code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Com.BrinoNex.FlightTicket.Model;
using Newtonsoft.Json;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class LionRetailRepository
    {
        /// <summary>
        /// Overwritten with rCode by every fetch, so read it right after the call of interest,
        /// since later calls replace it.
        /// </summary>
        public string ErrMsg = string.Empty;

        #region 取得區域

        public async Task<List<RetailAreaClass>> GetAreaList()
        {

            string strItem = await FlightRetailAPI.FUNGetAreaList();
            // Json.NET parsing runs on a separate task, and the await resumes here with the
            // wrapper once parsing ends.
            var Items = await Task.Factory.StartNew(() =>
            {
                var Result = JsonConvert.DeserializeObject<ResultForB2CList<RetailArea>>(strItem);
                ErrMsg = Result.rCode;
                return Result;
            });
            List<RetailAreaClass> itemList = new List<RetailAreaClass>();
            RetailAreaClass singleItem = new RetailAreaClass();
            // Items.d is iterated directly, and one RetailAreaClass is made per area, in reply
            // order.
            foreach (var item in Items.d)
            {
                singleItem = new RetailAreaClass();
                singleItem.AreaName = item.AreaName;
                singleItem.AreaNo = item.AreaNo;

                // Passes empty strings for latitude and longitude, querying by area number alone,
                // and this request also overwrites ErrMsg.
                List<Retail> Retails = await GetRetailList("", "", item.AreaNo);
                // The count is taken from the returned list; an area whose reply has no list
                // counts 0.
                singleItem.TotalRetail = Retails == null ? 0 : Retails.Count;

                itemList.Add(singleItem);

            }

            return itemList;

        }

        #endregion 取得區域

        #region 便利店

        public async Task<List<Retail>> GetRetail24hrList()
        {
            string strItem = await FlightRetailAPI.FUNGet24HrRetails();

            var Items = await Task.Factory.StartNew(() =>
            {
                var Result = JsonConvert.DeserializeObject<ResultForB2CList<Retail>>(strItem);
                ErrMsg = Result.rCode;
                return Result;
            });

            // The payload is returned as deserialized, without copying or filtering.
            return Items.d;

        }

        /// <summary>
        /// 取得便利店清單
        /// </summary>
        /// <param name="pLat"></param>
        /// <param name="pLng"></param>
        /// <param name="pAreaNo"></param>
        /// <returns></returns>
        public async Task<List<Retail>> GetRetailList(string pLat, string pLng, string pAreaNo)
        {
            string strItem = await FlightRetailAPI.FUNGetRetailList(pLat, pLng, pAreaNo);

            var Items = await Task.Factory.StartNew(() =>
            {
                var Result = JsonConvert.DeserializeObject<ResultForB2CList<Retail>>(strItem);
                ErrMsg = Result.rCode;
                return Result;
            });

            return Items.d;

        }
        /// <summary>
        /// 取得便利店資訊
        /// </summary>
        /// <param name="pRetailNo"></param>
        /// <param name="pLat"></param>
        /// <param name="pLng"></param>
        /// <returns></returns>
        public async Task<Retail> GetRetailinfo(string pRetailNo, string pLat, string pLng)
        {
            string strItem = await FlightRetailAPI.FUNGetRetailinfo(pRetailNo, pLat, pLng);

            var Items = await Task.Factory.StartNew(() =>
            {
                var Result = JsonConvert.DeserializeObject<ResultForB2C<Retail>>(strItem);
                ErrMsg = Result.rCode;
                return Result;
            });

            // Trailing hyphens are stripped from a non-blank fax, e.g. "02-1234-" becomes
            // "02-1234", while a blank or null fax is left as it is.
            if (!string.IsNullOrWhiteSpace(Items.d.Fax))
                Items.d.Fax = Items.d.Fax.TrimEnd('-');

            return Items.d;

        }



        #endregion


    }
}
