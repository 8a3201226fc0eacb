using System;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// A branch office as the store service returns it. Most fields are strings, including lat, lng
    /// and Distance.
    /// </summary>
    public class Retail
    {
        /// <summary>
        /// ＊ 分公司所在區域
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 地址備註欄
        /// </summary>
        public string addrRemark { get; set; }

        /// <summary>
        /// 電話號碼
        /// </summary>
        private string _Tel = string.Empty;
        /// <summary>
        /// First non-blank write wins. For example, "02-1234-5678--" is stored as "02-1234-5678",
        /// and any later set is ignored.
        /// </summary>
        public string Tel
        {
            get
            {
                return _Tel;
            }
            set
            {
                if (string.IsNullOrWhiteSpace(_Tel))
                {
                    // Only trailing dashes are removed. Dashes inside the number and any trailing
                    // spaces are kept; a null value leaves the number blank.
                    _Tel = value?.TrimEnd('-') ?? string.Empty;
                }
            }
        }

        /// <summary>
        /// Google 給的地圖Latitude值
        /// </summary>
        public string lat { get; set; }

        /// <summary>
        /// Google 給的地圖longitude值
        /// </summary>
        public string lng { get; set; }

        /// <summary>
        /// 距離
        /// </summary>
        public string Distance { get; set; }

        /// <summary>
        /// ＊ 分公司代號
        /// </summary>
        public string RetailNo { get; set; }
        /// <summary>
        /// ＊ 分公司名稱
        /// </summary>
        public string RetailNameTW { get; set; }

        /// <summary>
        /// 中國分公司名稱
        /// </summary>
        public string RetailNameCN { get; set; }

        /// <summary>
        /// 英文分公司名稱
        /// </summary>
        public string RetailNameEN { get; set; }
        
        /// <summary>
        /// ＊ 傳真號碼
        /// </summary>
        public string Fax { get; set; }
        
        /// <summary>
        /// 店的營業時間
        /// </summary>
        public string openedTime { get; set; }

        /// <summary>
        /// 地圖用的放大驟
        /// </summary>
        public int zoom { get; set; }
    }
}
