using System.Collections.Generic;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// 機票規則 Main
    /// </summary>
    public class TicketRule
    {
        /// <summary>
        /// 航空公司代碼
        /// </summary>
        public string pr00_carr { get; set; }

        /// <summary>
        /// 購票期限類型
        /// </summary>
        public bool pr00_tkpriod_kind { get; set; }

        /// <summary>
        /// 購票期限
        /// </summary>
        public int pr00_tkpriod { get; set; }

        /// <summary>
        /// 搭乘期間
        /// </summary>
        public string pr00_tdate { get; set; }

        /// <summary>
        /// 搭乘期間1 pr00_tdate = pr00_fdate + "~" + pr00_tdate
        /// </summary>
        public string pr00_fdate { get; set; }

        /// <summary>
        /// 單項/單程 (單複程特殊旅遊的Title帶 單複程特殊優惠票券>>> 0單項 1單程 允許FOC 2單程 不允許FOC FC中文)
        /// </summary>
        public string pr00_rtidseq { get; set; }

        /// <summary>
        /// 發票類型
        /// </summary>
        public string pr00_issuetype { get; set; }

        /// <summary>
        /// 包機 bit
        /// </summary>
        public int pd00_act { get; set; }

        /// <summary>
        /// 包機 Union
        /// </summary>
        public string pd00_act_kind { get; set; }

        /// <summary>
        /// FOC
        /// </summary>
        public int pd00_foc { get; set; }

        /// <summary>
        /// 當日機票
        /// </summary>
        public int pd00_days { get; set; }

        /// <summary>
        /// 機票 開賣 天數(開賣日)
        /// </summary>
        public int pd00_booking_days { get; set; }

        /// <summary>
        /// 已知專案種類的類型
        /// </summary>
        public string pd00_tktype2 { get; set; }

        /// <summary>
        /// 驗證碼
        /// </summary>
        public string pd00_tktype3 { get; set; }

        /// <summary>
        /// 連續假日的的數量
        /// 未補上機位加收 Prices
        /// </summary>
        public decimal pd00_etkt_amt { get; set; }

        /// <summary>
        /// 出發日期範圍
        /// </summary>
        public string pd00_ofdate { get; set; }

        /// <summary>
        /// 出發時間範圍 時間1
        /// </summary>
        public string pd00_oftime { get; set; }

        /// <summary>
        /// 回程日期範圍
        /// </summary>
        public string pd00_otdate { get; set; }

        /// <summary>
        /// 回程時間範圍 時間2
        /// </summary>
        public string pd00_ottime { get; set; }

        /// <summary>
        /// 專案 1
        /// </summary>
        public string pd00_tkproj { get; set; }

        /// <summary>
        /// 專案 2
        /// </summary>
        public string pd00_tkproj2 { get; set; }

        /// <summary>
        /// open : 兩地來回 / 不定
        /// </summary>
        public string pd00_open_kind { get; set; }

        /// <summary>
        /// open 的天數(查詢日有幾天是open日)
        /// </summary>
        public int pd00_open_days { get; set; }

        /// <summary>
        /// OPEN 的日期 : "2014/09/10~2015/09/09 FRI , SAT , SUN"
        /// </summary>
        public string pd00_open { get; set; }

        /// <summary>
        /// Date, time and kind fields map by name onto the rule service's keys. Their formats are
        /// whatever that service sends.
        /// </summary>
        public string pd00_bfdate { get; set; }

        public string pd00_btdate { get; set; }

        public string pd00_bkind { get; set; }

        public string pd00_bftime { get; set; }

        public string pd00_bttime { get; set; }

        /// <summary>
        /// pd00_stop_all
        /// </summary>
        public int pd00_stop_all { get; set; }

        /// <summary>
        /// 艙等(不含淡季FCY BIZ$ ECOY)
        /// </summary>
        public string pd00_cls { get; set; }

        /// <summary>
        /// Kept as a string, while pd00_cls and pd00_cls_type carry the class values themselves.
        /// </summary>
        public string pd00_cls_kind { get; set; }

        /// <summary>
        /// 艙等(淡季)
        /// </summary>
        public string pd00_cls_type { get; set; }

        /// <summary>
        /// Bound to a JSON boolean. A string such as "Y" would fail to deserialize into this
        /// property.
        /// </summary>
        public bool pd00_stop_free { get; set; }

        /// <summary>
        /// Integer stop counts. Missing JSON values leave them at 0.
        /// </summary>
        public int pd00_stop1 { get; set; }

        public int pd00_stop2 { get; set; }

        /// <summary>
        /// Mixed-class codes, stored as raw strings.
        /// </summary>
        public string pd00_mixcls1 { get; set; }

        public string pd00_mixcls5 { get; set; }

        /// <summary>
        /// Card and currency codes as raw strings.
        /// </summary>
        public string pd00_card { get; set; }

        public string pd00_curr { get; set; }

        /// <summary>
        /// The bg00_ fields are country and city codes for the route. The numbered variants carry
        /// additional transfer points, up to six.
        /// </summary>
        public string bg00_rtow { get; set; }

        public string bg00_fcountry { get; set; }

        public string bg00_fcountry2 { get; set; }

        public string bg00_tcountry { get; set; }

        public string bg00_trancountry { get; set; }

        public string bg00_trancountry2 { get; set; }

        public string bg00_trancountry3 { get; set; }

        public string bg00_trancountry4 { get; set; }

        public string bg00_trancountry5 { get; set; }

        public string bg00_trancountry6 { get; set; }

        public string bg00_tcity { get; set; }

        public string bg00_fcity { get; set; }

        public string bg00_fcity2 { get; set; }

        public string bg00_trancity { get; set; }

        public string bg00_trancity2 { get; set; }

        public string bg00_trancity3 { get; set; }

        public string bg00_trancity4 { get; set; }

        public string bg00_trancity5 { get; set; }

        public string bg00_trancity6 { get; set; }

        /// <summary>
        /// 暫時把物件塞進來的地方
        /// </summary>
        public string tb90_name { get; set; }

        /// <summary>
        /// 暫時把物件塞進來的地方
        /// </summary>
        public string carr_name { get; set; }

        /// <summary>
        /// 暫時把物件塞進來的地方
        /// </summary>
        public string tktype2Name { get; set; }

        /// <summary>
        /// 暫時把物件塞進來的地方
        /// </summary>
        public string tktype3Name { get; set; }

        /// <summary>
        /// 機票表格
        /// </summary>
        public List<Tkpd30Desc> Tkpd30Desc { get; set; }

        /// <summary>
        /// 航空公司去背表格
        /// </summary>
        public List<string> Tkpd40Desc { get; set; }

        /// <summary>
        /// A single object, unlike the list-valued Tkpd30Desc and Tkpd60Desc. Its city and desc
        /// lists are separate lists.
        /// </summary>
        public Tkpd50Desc Tkpd50Desc { get; set; }

        /// <summary>
        /// 附件
        /// </summary>
        public List<Tkpd60Desc> Tkpd60Desc { get; set; }

        /// <summary>
        /// 其他代號
        /// </summary>
        public List<string> Optb90Desc { get; set; }

        /// <summary>
        /// 幣別
        /// </summary>
        public List<Tktb50Desc> Tktb50Desc { get; set; }

        /// <summary>
        /// 機票限制
        /// </summary>
        public string Tktb502Desc { get; set; }
    }

    /// <summary>
    /// 機票表格 類別
    /// </summary>
    public class TicketRuleDesc
    {
        /// <summary>
        /// 網址
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 副檔名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 檔案描述
        /// </summary>
        public string Desc { get; set; }
    }

    /// <summary>
    /// 機票表格
    /// </summary>
    public class Tkpd30Desc
    {
        /// <summary>
        /// 機票表格代號
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 機票表格
        /// </summary>
        public List<TicketRuleDesc> TicketRuleDescs { get; set; }
    }

    /// <summary>
    /// 國外旅遊規定
    /// </summary>
    public class Tkpd50Desc
    {
        /// <summary>
        /// 航空公司代號
        /// </summary>
        public List<string> city { get; set; }

        /// <summary>
        /// 閱覽型文件
        /// </summary>
        public List<string> desc { get; set; }
    }

    /// <summary>
    /// 附件物件
    /// </summary>
    public class Tkpd60Desc
    {
        /// <summary>
        /// 網址
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 檔案名稱
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 檔案描述
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// 機票表格
        /// </summary>
        public List<TicketRuleDesc> TicketRuleDescList { get; set; }
    }

    /// <summary>
    /// 相關幣別
    /// </summary>
    public class Tktb50Desc
    {
        /// <summary>
        /// 網址
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 附件名稱
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 附件描述
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// 機票限制
        /// </summary>
        public List<Tktb51Desc> tktb51Desc { get; set; }
    }

    /// <summary>
    /// 機票限制
    /// </summary>
    public class Tktb51Desc
    {
        /// <summary>
        /// 網址
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 檔案名稱
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 檔案描述
        /// </summary>
        public string Desc { get; set; }
    }
}
