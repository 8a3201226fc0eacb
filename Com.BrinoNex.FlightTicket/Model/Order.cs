using System.Collections.Generic;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// 訂單狀態
    /// </summary>
    public class Order
    {
        /// <summary>
        /// 訂單狀態
        /// </summary>
        public string sts { get; set; }

        /// <summary>
        /// Code and name fields map one to one onto the service's JSON keys. Renaming them breaks
        /// deserialization.
        /// </summary>
        public string crs { get; set; }
        public string name { get; set; }

        /// <summary>
        /// 出發
        /// </summary>
        public string fdate { get; set; }

        /// <summary>
        /// 回程
        /// </summary>
        public string tdate { get; set; }

        /// <summary>
        /// 統編
        /// </summary>
        public string idno { get; set; }
        /// <summary>
        /// 訂單總金額
        /// </summary>
        public string totalamount2 { get; set; }

        /// <summary>
        /// 訂單狀態
        /// </summary>
        public string sts1 { get; set; }

        /// <summary>
        /// The contact, sales and flag fields below are all strings exactly as the order service
        /// returns them, including flags such as isHk or canPayment. Parse them before comparing
        /// them as numbers or booleans.
        /// </summary>
        public string conName { get; set; }
        public string conTel { get; set; }
        public string conTel2 { get; set; }
        public string conFax { get; set; }
        public string conMtel { get; set; }
        public string conEmail { get; set; }
        public string salesTel { get; set; }
        public string salesPTel { get; set; }
        public string salesMtel { get; set; }
        public string salesEmail { get; set; }
        public string desc { get; set; }
        public string title { get; set; }
        public string invoice { get; set; }
        public string ioDesc { get; set; }
        public string conAddr3 { get; set; }
        public string getTicket { get; set; }
        public string comp2Addr { get; set; }
        public string key1 { get; set; }
        public string key2 { get; set; }
        public string key4 { get; set; }
        public string key5 { get; set; }
        /// <summary>
        /// 查詢國外
        /// </summary>
        public string countryName { get; set; }
        /// <summary>
        /// 查詢國內
        /// </summary>
        public string cityName { get; set; }
        public string country { get; set; }
        public string city { get; set; }
        public string tkproj { get; set; }
        public string taxRule { get; set; }
        public string pcc { get; set; }
        public string isThree { get; set; }
        public string isHk { get; set; }
        public string isIssueTkt { get; set; }
        public string canPayment { get; set; }

        /// <summary>
        /// Capability flags as strings. Their accepted values are defined by the service, not by
        /// this class.
        /// </summary>
        public string canIssueTkt { get; set; }
        public string canSeatMap { get; set; }
        public string isApis { get; set; }
        public string issueTktApis { get; set; }

        /// <summary>
        /// Kept as a string, like the other amounts on Order, so arithmetic needs parsing first.
        /// </summary>
        public string discount2 { get; set; }

        /// <summary>
        /// 乘客物件
        /// </summary>
        public List<pax> paxs { get; set; }

        /// <summary>
        /// 行程物件
        /// </summary>
        public List<Segment> segments { get; set; }
        /// <summary>
        /// 訂位日期
        /// </summary>
        public string orderDate { get; set; }
        /// <summary>
        /// 訂位時戳日期
        /// </summary>
        public string chkdate { get; set; }
        /// <summary>
        /// 訂位時戳時間
        /// </summary>
        public string chktime { get; set; }
        /// <summary>
        /// sYear轉成詳細?
        /// </summary>
        public string wtYear { get; set; }
        /// <summary>
        /// wtOrdr轉成詳細?
        /// </summary>
        public string wtOrdr { get; set; }
        /// <summary>
        /// PNR Code
        /// </summary>
        public string pnr { get; set; }
        /// <summary>
        /// 訂單總金額(字串)
        /// </summary>
        public string totalamount { get; set; }
        /// <summary>
        /// 營業人員
        /// </summary>
        public string sales { get; set; }
        /// <summary>
        /// 訂單編號
        /// </summary>
        public string seq { get; set; }
        /// <summary>
        /// 客戶電話
        /// </summary>
        public string tel { get; set; }
        /// <summary>
        /// 訂單流程
        /// </summary>
        public string flow { get; set; }
        /// <summary>
        /// 金額
        /// </summary>
        public string amount { get; set; }
        /// <summary>
        /// 加值金額
        /// </summary>
        public string addamount { get; set; }
        /// <summary>
        /// 幾座人數
        /// </summary>
        public string qty { get; set; }
        /// <summary>
        /// 稅金
        /// </summary>
        public string tax { get; set; }
    }

    /// <summary>
    /// Post裡面的行程
    /// </summary>
    public class PostOrder
    {
        /// <summary>
        /// 訂單航班log日期(YYYY/mm/dd)
        /// </summary>
        /// <remarks>如果是i2等待確認(預設給空字串)</remarks>
        public string logDate { get; set; }

        /// <summary>
        /// 系統資訊(預設給空字串)
        /// </summary>
        public string wor00Update { get; set; }

        /// <summary>
        /// 訂單狀態(i2等待確認請給9，app給K)
        /// </summary>
        public string wor00Fsts { get; set; }

        /// <summary>
        /// 訂單號碼
        /// </summary>
        /// <remarks>第一筆Order傳空字串</remarks>
        public string wor00ordrin1 { get; set; }

        /// <summary>
        /// sYear 訂單號碼一起使用
        /// </summary>
        /// <remarks>第一筆Order傳空字串</remarks>
        public string wor00ordrin2 { get; set; }

        /// <summary>
        /// 來源網站(預設就是ALOGAP)
        /// 參考來源網站編號
        /// </summary>
        public string wor00Webcode { get; set; }

        /// <summary>
        /// 業務人員
        /// </summary>
        /// <remarks>如果 i2NoLogin == "true"，不加入此欄位參數</remarks>
        public string wor00agent { get; set; }

        /// <summary>
        /// 出團公司(區域，Json傳過來預設Com)
        /// </summary>
        public string wor00comp2 { get; set; }

        /// <summary>
        /// PCC Code
        /// </summary>
        public string wor00pcc { get; set; }

        /// <summary>
        /// 業務代號
        /// </summary>
        public string wor00Sales { get; set; }

        /// <summary>
        /// 訂位時間
        /// </summary>
        public string wor00getTicket { get; set; }

        /// <summary>
        /// CRS Code 代號
        /// </summary>
        public string wor00crs { get; set; }

        /// <summary>
        /// 身分證號碼
        /// </summary>
        public string wor00Idno { get; set; }

        /// <summary>
        /// 主要聯絡人
        /// </summary>
        public string wor00conName { get; set; }

        /// <summary>
        /// 工作電話
        /// </summary>
        public string wor00conTel1 { get; set; }

        /// <summary>
        /// 聯絡人電話
        /// </summary>
        /// <remarks>1~3，三個分割，開始2記得+2就好，dedfault 0000000</remarks>
        public string wor00conTel { get; set; }

        /// <summary>
        /// 聯絡人電話3
        /// </summary>
        public string wor00conTel3 { get; set; }

        /// <summary>
        /// 住家電話1
        /// </summary>
        public string wor00conTel2 { get; set; }

        /// <summary>
        /// 住家電話2
        /// </summary>
        public string wor00conTel21 { get; set; }

        /// <summary>
        /// 手機
        /// </summary>
        public string wor00conMtel { get; set; }

        /// <summary>
        /// 緊急聯絡人
        /// </summary>
        public string wor00conFax { get; set; }

        /// <summary>
        /// 信箱
        /// </summary>
        public string wor00conEmail { get; set; }

        /// <summary>
        /// IP 位置
        /// </summary>
        /// <remarks>
        /// 預設帶空
        /// i2NoLogin == "false"，給業務名字，傳動態的名字
        /// </remarks>
        public string wor01IP { get; set; }

        /// <summary>
        /// 訂單備註
        /// </summary>
        public string wor01desc { get; set; }

        /// <summary>
        /// 稱謂
        /// </summary>
        public string wor01title { get; set; }

        /// <summary>
        /// 聯絡電話
        /// (wor00conTel + " " + wor00conTel2)
        /// </summary>
        public string wor01conTel { get; set; }

        /// <summary>
        /// 聯絡地址
        /// </summary>
        public string wor01conAddr3 { get; set; }

        /// <summary>
        /// 統一編號
        /// </summary>
        public string wor01Invoice { get; set; }
        /// <summary>
        /// 業務備註
        /// </summary>
        public string wor01IoDesc { get; set; }

        /// <summary>
        /// 通知碼
        /// </summary>
        public string wor01To { get; set; }

        /// <summary>
        /// 郵遞區號
        /// </summary>
        public string wor01conPostcode { get; set; }

        /// <summary>
        /// 航空操作順序
        /// </summary>
        public string wor01DescZ { get; set; }

        /// <summary>
        /// 建立Session 的代號
        /// </summary>
        public string SessionID { get; set; }

        /// <summary>
        /// 为快易通业务码
        /// </summary>
        /// <remarks>集團業務認證碼</remarks>
        public string B2BCAgent { get; set; }

        /// <summary>
        /// 集團業務身分
        /// </summary>
        public string B2bcAgent_eid { get; set; }

        /// <summary>
        /// agnt_stfn 代號
        /// </summary>
        /// <remarks>
        /// 1.系統來的=1
        /// 2.網路來的=0
        /// 3.分店來的傳人員代碼
        /// </remarks>
        public string InDoor { get; set; }

        /// <summary>
        /// 業務登入代號
        /// </summary>
        public string agnt_stfn { get; set; }

        /// <summary>
        /// 乘客物件
        /// </summary>
        public List<pax> paxs { get; set; }

        /// <summary>
        /// 表格帶幣值
        /// </summary>
        public string webcurr { get; set; }
        
        /// <summary>
        /// 國家
        /// </summary>
        public string webcountry { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        public string webcity { get; set; }
        /// <summary>
        /// Session id for the log record, carried separately from SessionID above.
        /// </summary>
        public string log05SessionId { get; set; }
        
        /// <summary>
        /// paxs starts as an empty list so callers can add passengers without a null check.
        /// Deserializing JSON with "paxs": null can still set it to null.
        /// </summary>
        public PostOrder()
        {
            // Every other field starts as null. Callers that must send empty strings, as the
            // remarks above require, have to set them explicitly.
            paxs = new List<pax>();
        }
    }

    /// <summary>
    /// 成功回傳訂單
    /// </summary>
    public class PostOrderReturnData
    {
        /// <summary>
        /// 作業完成的按鈕後轉跳網址
        /// </summary>
        public string url { get; set; }

        /// <summary>
        /// 訂位 查詢碼 年_#####
        /// </summary>
        public string sYear { get; set; }

        /// <summary>
        /// 訂位 查詢碼 訂單號碼
        /// </summary>
        public string sOrdr { get; set; }
    }
}
