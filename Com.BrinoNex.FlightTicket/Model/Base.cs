using System.Collections.Generic;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// 城市物件 (Ticket Domain)
    /// </summary>
    public class City
    {
        /// <summary>
        /// City 代碼
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// City 名稱
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Country 代碼
        /// </summary>
        public string country { get; set; }

        /// <summary>
        /// 排序編號
        /// </summary>
        public double orderBy { get; set; }
    }

    /// <summary>
    /// 航空公司物件 (Ticket Domain)
    /// </summary>
    public class AirLine
    {
        /// <summary>
        /// 航空公司代碼
        /// </summary>
        public string code { get;  set; }

        /// <summary>
        /// 航空公司名稱
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 航空公司英文名稱
        /// </summary>
        public string eName { get; set; }

        /// <summary>
        /// 排序編號
        /// </summary>
        public double orderBy { get; set; }
    }

    /// <summary>
    /// Domain 前輟詞
    /// </summary>
    public class Domain
    {
        /// <summary>
        /// Old Domain 前輟詞 => https://api.booking.example/
        /// </summary>
        public static string OldLionDomain = "https://api.booking.example/";

        /// <summary>
        /// Info Domain 前輟詞 => https://infoapi.booking.example/
        /// </summary>
        public static string InfoDomain = "https://infoapi.booking.example/";

        /// <summary>
        /// Memeber Domain 前輟詞 => https://member.api.booking.example/
        /// </summary>
        public static string MemberDomain = "https://member.api.booking.example/";

        /// <summary>
        /// Orders Domain 前輟詞 => https://orders.api.booking.example/
        /// </summary>
        public static string OrderDomain = "https://orders.api.booking.example/";

        /// <summary>
        /// Flight Domain 前輟詞 => https://tk.api.booking.example/
        /// </summary>
        public static string FlightDomain = "https://tk.api.booking.example/";

        /// <summary>
        /// MobileApps Domain 前輟詞 => https://appapi.booking.example/
        /// </summary>
        public static string MobileAppsDomain = "https://appapi.booking.example/";

        /// <summary>
        /// Promotion Domain 前輟詞 => http://exmpm.api.booking.example/api/
        /// </summary>
        public static string PromotionDomain = "http://exmpm.api.booking.example/api/";
    }

    /// <summary>
    /// 回傳結果的包裝(Object)
    /// </summary>
    /// <typeparam name="T">Model Result 的 Generic 型態</typeparam>
    public class Result<T>
    {
        /// <summary>
        /// 錯誤代碼
        /// </summary>
        public string errorCode { get; set; }

        /// <summary>
        /// 錯誤描述
        /// </summary>
        public string errorDesc { get; set; }

        /// <summary>
        /// 結果
        /// </summary>
        public T result { get; set; }
    }

    /// <summary>
    /// 回傳結果的包裝(List)
    /// </summary>
    /// <typeparam name="T">Model Result 的 Generic 型態</typeparam>
    public class ResultList<T>
    {
        /// <summary>
        /// 錯誤代碼
        /// </summary>
        public string errorCode { get; set; }

        /// <summary>
        /// 錯誤描述
        /// </summary>
        public string errorDesc { get; set; }

        /// <summary>
        /// 結果
        /// </summary>
        public List<T> result { get; set; }

        /// <summary>
        /// 總數量
        /// </summary>
        public int totalCount { get; set; }
    }

    /// <summary>
    /// 回傳 List 的包裝 (B2C專用) (Tool Domain)
    /// </summary>
    /// <typeparam name="T">Model Result 的 Generic 型態</typeparam>
    public class ResultForB2CList<T>
    {
        /// <summary>
        /// 回傳代碼
        /// </summary>
        public string rCode { get; set; }

        /// <summary>
        /// 回傳資料
        /// </summary>
        public List<T> d { get; set; }
    }

    /// <summary>
    /// 回傳結果的包裝(Object) (B2C專用) (Tool Domain)
    /// </summary>
    /// <typeparam name="T">Model Result 的 Generic 型態</typeparam>
    public class ResultForB2C<T>
    {
        /// <summary>
        /// 回傳代碼
        /// </summary>
        public string rCode { get; set; }

        /// <summary>
        /// 回傳資料
        /// </summary>
        public T d { get; set; }
    }

    /// <summary>
    /// 會員更改密碼模型
    /// </summary>
    public class ResultForMemeberPsd
    {
        /// <summary>
        /// 回傳結果代碼
        /// </summary>
        public string RCode { get; set; }
        /// <summary>
        /// 回傳訊息
        /// </summary>
        public string RMsg { get; set; }
        /// <summary>
        /// 建構函式
        /// </summary>
        public ResultForMemeberPsd()
        {
            // Starts with the code "0000" and an empty message, so a reply that leaves out RCode
            // or RMsg still reads as this default rather than as null.
            RCode = "0000";
            RMsg = string.Empty;
        }
    }

    /// <summary>
    /// Store area as a code and a name pair, for example to group Retail branches by area.
    /// </summary>
    public class RetailArea
    {
        /// <summary>
        /// 商店區域代碼
        /// </summary>
        public string AreaNo { get; set; }
        /// <summary>
        /// 商店區域名稱
        /// </summary>
        public string AreaName { get; set; }
    }
}
