using System.Collections.Generic;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// 稅金子物件
    /// 幣別用英文 例如台幣 NTD
    /// </summary>
    public class TaxList
    {
        /// <summary>
        /// 稅金 數量
        /// </summary>
        public decimal TaxAmount { get; set; }

        /// <summary>
        /// 稅金 幣別
        /// </summary>
        public string TaxType { get; set; }

        /// <summary>
        /// 稅金 數的小數點計算
        /// </summary>
        public decimal TaxDecimail { get; set; }

        /// <summary>
        /// 稅金 幣別
        /// </summary>
        public string TaxCurrencyCode { get; set; }
    }

    /// <summary>
    /// 稅金
    /// </summary>
    public class TaxInfo
    {
        /// <summary>
        /// 稅金1
        /// </summary>
        public decimal tax1 { get; set; }
        /// <summary>
        /// 稅金2
        /// </summary>
        public decimal tax2 { get; set; }
    }

    /// <summary>
    /// 產品子物件
    /// </summary>
    public class PassengerTaxInfoList
    {
        /// <summary>
        /// 旅客種類
        /// </summary>
        public string PassengerType { get; set; }
        /// <summary>
        /// 稅金 List
        /// </summary>
        public List<TaxList> TaxList { get; set; }
    }

    /// <summary>
    /// 國內線子物件
    /// </summary>
    public class PassengerFareList
    {
        /// <summary>
        /// 費用計算描述
        /// </summary>
        public string FareCalculationDesc { get; set; }
        /// <summary>
        /// 費用
        /// </summary>
        public decimal EquivFareAmount { get; set; }
        /// <summary>
        /// 登機牌數量
        /// </summary>
        public int PassengerCount { get; set; }
        /// <summary>
        /// 旅客種類
        /// </summary>
        public string PassengerType { get; set; }
    }

    /// <summary>
    /// 國內線物件
    /// </summary>
    public class PassengerFareInfo
    {
        /// <summary>
        /// List PassengerFareList
        /// </summary>
        public List<PassengerFareList> PassengerFareList { get; set; }
    }

    /// <summary>
    /// 主物件
    /// </summary>
    public class FlightSegInfo
    {
        /// <summary>
        /// 廠商名稱
        /// </summary>
        public string FlightSegDesc { get; set; }
        /// <summary>
        /// 抵達機場代號
        /// </summary>
        public string GoArrCity { get; set; }
        /// <summary>
        /// 抵達日期
        /// </summary>
        public string GoArrDate { get; set; }
        /// <summary>
        /// 抵達時間
        /// </summary>
        public string GoArrTime { get; set; }
        /// <summary>
        /// 出發機場代號
        /// </summary>
        public string GoDepCity { get; set; }
        /// <summary>
        /// 出發日期
        /// </summary>
        public string GoDepDate { get; set; }
        /// <summary>
        /// 出發時間
        /// </summary>
        public string GoDepTime { get; set; }
        /// <summary>
        /// 返回到達機場狀態
        /// </summary>
        public string ReturnArrCity { get; set; }
        /// <summary>
        /// 返回到達日期
        /// </summary>
        public string ReturnArrDate { get; set; }
        /// <summary>
        /// 返回到達時間
        /// </summary>
        public string ReturnArrTime { get; set; }
        /// <summary>
        /// 返回出發期代號
        /// </summary>
        public string ReturnDepCity { get; set; }
        /// <summary>
        /// 返回出發日期
        /// </summary>
        public string ReturnDepDate { get; set; }
        /// <summary>
        /// 返回出發時間
        /// </summary>
        public string ReturnDepTime { get; set; }
        /// <summary>
        /// 轉機次數
        /// </summary>
        public int TransAirportCount { get; set; }
        /// <summary>
        /// 飛行物件
        /// </summary>
        public List<Segment> FlightSegList { get; set; }
    }

    public class FlightSegment
    {
        /// <summary>
        /// 是否訂位第一段是否以出現，YES相關物件只能出現一個， 常態否
        /// </summary>
        public bool isOrderFg { get; set; }
        /// <summary>
        /// 費用
        /// </summary>
        public decimal EquivFareAmount { get; set; }
        /// <summary>
        /// 飛行資訊
        /// </summary>
        public FlightSegInfo FlightSegInfo { get; set; }
        /// <summary>
        /// 國內航班會顯示的一些資料
        /// </summary>
        public PassengerFareInfo PassengerFareInfo { get; set; }
        /// <summary>
        /// 產品代碼
        /// </summary>
        public string ProdNo { get; set; }
        /// <summary>
        /// 稅金
        /// </summary>
        public TaxInfo TaxInfo { get; set; }
        /// <summary>
        /// 購票期限
        /// </summary>
        public string LastTktDate { get; set; }
        /// <summary>
        /// Tax totals for the whole quote, kept apart from the per-passenger TaxInfo values.
        /// </summary>
        public decimal TotalQTaxAmount { get; set; }
        public decimal TotalTaxAmount { get; set; }
        /// <summary>
        /// Carrier code as the service sends it. It is plain data and does not feed Segment's icon
        /// logic.
        /// </summary>
        public string ValidatingCarrier { get; set; }
    }

    /// <summary>
    /// 行程子物件
    /// </summary>
    public class Segment
    {
        /// <summary>
        /// 航空公司icon
        /// </summary>
        private string _carr_icon = string.Empty;
        /// <summary>
        /// First non-blank write wins: once this holds text, later sets are ignored. Setting carr
        /// is the only way to change it afterwards.
        /// </summary>
        public string carr_icon
        {
            get { return _carr_icon; }
            set
            {
                // A blank or whitespace-only current value counts as unset, so a null or
                // whitespace value can be stored and still be replaced later.
                if (string.IsNullOrWhiteSpace(_carr_icon))
                {
                    _carr_icon = value;
                }
            }
        }

        private string _carr = string.Empty;
        /// <summary>
        /// Every set also rebuilds carr_icon from the icon base URL, overriding any earlier value.
        /// For example, "CI" gives AirLineIconUrl + "CI.png". A null carr gives AirLineIconUrl +
        /// ".png".
        /// </summary>
        public string carr
        {
            get { return _carr; }
            set
            {
                _carr = value;
                // This runs even when carr is null or empty, so the icon path always ends in
                // ".png" after carr is set.
                _carr_icon = ViewModels.FlightAirLineRepository.AirLineIconUrl + _carr + ".png";
            }
        }

        /// <summary>
        /// 抵達機場代號
        /// </summary>
        private string _tcity = string.Empty;
        /// <summary>
        /// First non-blank write wins. Only tairport with a non-blank value can replace a stored
        /// value.
        /// </summary>
        public string tcity
        {
            get { return _tcity; }
            set
            {
                if (string.IsNullOrWhiteSpace(_tcity))
                {
                    _tcity = value;
                }
            }
        }
        /// <summary>
        /// 抵達時間日期
        /// </summary>
        public string tdate { get; set; }
        /// <summary>
        /// 抵達時間時刻
        /// </summary>
        public string ttime { get; set; }
        /// <summary>
        /// 艙等
        /// </summary>
        public string cls { get; set; }
        /// <summary>
        /// 共用班號航空公司
        /// </summary>
        public string CodeShareCarrier { get; set; }
        /// <summary>
        /// 共用班號航班號
        /// </summary>
        public string CodeShareFlightNum { get; set; }
        /// <summary>
        /// 出發機場代號
        /// </summary>
        private string _fcity = string.Empty;
        /// <summary>
        /// First non-blank write wins. This field shares its backing field with fairport, so
        /// whichever non-blank fairport value comes later still replaces it.
        /// </summary>
        public string fcity
        {
            get { return _fcity; }
            set
            {
                if (string.IsNullOrWhiteSpace(_fcity))
                {
                    _fcity = value;
                }
            }
        }

        private string _fCityName = string.Empty;
        /// <summary>
        /// Same first-write rule. It shares its backing field with fairportName.
        /// </summary>
        public string fCityName
        {
            get { return _fCityName; }
            set
            {
                if (string.IsNullOrWhiteSpace(_fCityName))
                {
                    _fCityName = value;
                }
            }
        }

        /// <summary>
        /// 出發時間日期
        /// </summary>
        public string fdate { get; set; }
        /// <summary>
        /// 出發時間時刻
        /// </summary>
        public string ftime { get; set; }
        /// <summary>
        /// 航機機型 代碼
        /// </summary>
        public string equipment { get; set; }
        /// <summary>
        /// 航機機型 英文描述
        /// </summary>
        public string equipment_type { get; set; }
        /// <summary>
        /// 航機機型 中文描述
        /// </summary>
        public string equipment_Manufacturer { get; set; }
        /// <summary>
        /// 航班號
        /// </summary>
        public string flightno { get; set; }
        /// <summary>
        /// 飛行時間
        /// </summary>
        public int flytime { get; set; }
        /// <summary>
        /// 次數
        /// </summary>
        public int stopquantity { get; set; }
        /// <summary>
        /// 是否回程
        /// </summary>
        public bool comback { get; set; }
        /// <summary>
        /// 段落編號
        /// </summary>
        public string seq { get; set; }
        /// <summary>
        /// 航空公司名稱
        /// </summary>
        public string carrName { get; set; }

        /// <summary>
        /// 抵達機場名稱
        /// </summary>
        private string _tCityName = string.Empty;
        /// <summary>
        /// Same first-write rule. It shares its backing field with tairportName.
        /// </summary>
        public string tCityName
        {
            get { return _tCityName; }
            set
            {
                if (string.IsNullOrWhiteSpace(_tCityName))
                {
                    _tCityName = value;
                }
            }
        }

        /// <summary>
        /// 起飛航站樓(通常會為空值 == "")
        /// </summary>
        public string fTerminal { get; set; }
        /// <summary>
        /// 降落航站樓(通常會為空值== "")
        /// </summary>
        public string tTerminal { get; set; }
        /// <summary>
        /// 飛行時間（客戶端自行計算）
        /// </summary>
        /// <remarks>ex. 16H35M</remarks>
        public string flyday { get; set; }
        /// <summary>
        /// 是否回程
        /// </summary>
        public string comeback { get; set; }
        /// <summary>
        /// 剩餘機位數(可預定的留位)
        /// </summary>
        public string seatcount { get; set; }
        /// <summary>
        /// 起飛點機場代號(同 fcity)
        /// </summary>
        public string fairport
        {
            // Alias of fcity, reading and writing _fcity. When JSON carries both fields, a
            // non-blank fairport always ends up stored. A fcity that arrives after a non-blank
            // fairport is dropped.
            get { return _fcity; }
            set
            {
                // Blank values are skipped, so an empty fairport in JSON never clears a fcity that
                // was already read.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _fcity = value;
                }
            }
        }
        /// <summary>
        /// 停靠機場
        /// </summary>
        public string tairport
        {
            // Alias of tcity over _tcity, with the same rules as fairport: a non-blank value
            // always overwrites, and a blank value is ignored.
            get { return _tcity; }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _tcity = value;
                }
            }
        }
        /// <summary>
        /// Segment status text as the service sends it. No logic in this model reads it.
        /// </summary>
        public string sts { get; set; }
        /// <summary>
        /// 起飛點機場名稱
        /// </summary>
        public string fairportName
        {
            // Alias of fCityName over _fCityName. A non-blank value overwrites, and a blank value
            // is ignored.
            get { return _fCityName; }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _fCityName = value;
                }
            }
        }

        /// <summary>
        /// 抵達機場名稱
        /// </summary>
        public string tairportName
        {
            // Alias of tCityName over _tCityName. A non-blank value overwrites, and a blank value
            // is ignored.
            get { return _tCityName; }
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _tCityName = value;
                }
            }
        }

        /// <summary>
        /// 登機機場代號
        /// </summary>
        public string fcity2 { get; set; }
        /// <summary>
        /// 降落機場代號
        /// </summary>
        public string tcity2 { get; set; }
    }
}
