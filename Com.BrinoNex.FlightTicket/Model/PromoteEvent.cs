using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.Serialization.Json;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// 促銷描述
    /// </summary>
    public class PromoteDescription
    {
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 嵌入連結
        /// </summary>
        public string EmbededURL { get; set; }

        /// <summary>
        /// 內部連結
        /// </summary>
        public string InnerURL { get; set; }
    }

    /// <summary>
    /// 按鈕顯示狀態
    /// </summary>
    public class ButtonStatus
    {
        //此活動尚未開放，敬請期待
        public string NotStart { get; set; }
        //參加活動
        public string CanParticipate { get; set; }
        //已參加
        public string HasParticipated { get; set; }
        //本次活動已結束，請參加下次活動
        public string Finished { get; set; }
    }
    /// <summary>
    /// One campaign as sent by the promotion service. The time fields are nullable because the
    /// reply may omit them. IsParticipated falls back to false when it is not set. ButtonStatus
    /// holds the text to show for each button state, not a flag.
    /// </summary>
    public class PromoteEvent
    {
        /// <summary>
        /// 促銷ID
        /// </summary>
        public int PromotionID { get; set; }

        /// <summary>
        /// 活動類型
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 促銷名稱
        /// </summary>
        public string PromotionName { get; set; }

        /// <summary>
        /// 圖片連結
        /// </summary>
        public string BannerImageURL { get; set; }

        /// <summary>
        /// 活動起始時間
        /// </summary>
        public DateTime? PromotionStartTime { get; set; }

        /// <summary>
        /// 活動結束時間
        /// </summary>

        public DateTime? PromotionEndTime { get; set; }

        /// <summary>
        /// 有效起始時間(不用)
        /// </summary>
        public DateTime? ValidStartTime { get; set; }

        /// <summary>
        /// 有效結束時間(不用)
        /// </summary>
        public DateTime? ValidEndTime { get; set; }

        /// <summary>
        /// +templateID "0" :FlightAlert "1":其他
        /// </summary>
        public string ImportantNote { get; set; }

        /// <summary>
        /// 描述，改為內文網址列表
        /// </summary>
        public string Descriptions { get; set; }

        /// <summary>
        /// 內容連結列表
        /// </summary>
        public List<PromoteDescription> DescriptionList { get; set; }

        /// <summary>
        /// 獎品列表
        /// </summary>
        public string PrizeList { get; set; }

        /// <summary>
        /// 可參加會員
        /// </summary>
        public string Participator { get; set; }

        /// <summary>
        /// 活動產品(廣深悠遊卡忽略)
        /// </summary>
        public int ProductNo { get; set; }

        /// <summary>
        /// The state is held as text, so comparisons must match the service's exact wording.
        /// </summary>
        public string PromotionState { get; set; }

        public string CreateId { get; set; }

        public string CreateName { get; set; }

        /// <summary>
        /// Create and update dates stay as strings. Unlike the promotion times, they are not parsed
        /// into DateTime.
        /// </summary>
        public string CreateDate { get; set; }

        public string UpdateID { get; set; }

        public string UpdateName { get; set; }

        public string UpdateDate { get; set; }

        /// <summary>
        /// Height and Width are text, so they must be parsed before being used as numbers.
        /// </summary>
        public string Height { get; set; }

        public string Width { get; set; }

        /// <summary>
        /// 活動順序
        /// </summary>
        public string SortNo { get; set; }

        /// <summary>
        /// 活動狀態(不用)
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 活動規則
        /// </summary>
        public string Rules { get; set; }

        /// <summary>
        /// 活動圖片路徑
        /// </summary>
        public string picFileName { get; set; }

        /// <summary>
        /// 是否已參加該活動
        /// </summary>
        public bool IsParticipated { get; set; }

        /// <summary>
        /// 顯示指定字樣
        /// </summary>
        public ButtonStatus ButtonStatus { get; set; }
    }
}
