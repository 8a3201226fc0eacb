using System.Collections.Generic;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// 訂單定價
    /// </summary>
    public class PreOrder
    {
        /// <summary>
        /// 產品代號 
        /// </summary>
        public string prodno { get; set; }

        /// <summary>
        /// 產品序號 
        /// </summary>
        public string prcno { get; set; }

        /// <summary>
        /// mix 產品代號 
        /// </summary>
        public string mixprodno { get; set; }

        /// <summary>
        /// mix 產品序號 
        /// </summary>
        public string mixprcno { get; set; }

        /// <summary>
        /// 是不是有 tourprice 行事曆
        /// </summary>
        public string isCalendar { get; set; }

        /// <summary>
        /// 稅金1
        /// </summary>
        /// <remarks>ct9->prc13k1tp1 和 post 其中一個一樣的 md</remarks>
        public string tax1 { get; set; }

        /// <summary>
        /// 稅金2
        /// </summary>
        /// <remarks>ct9->prc13k1tp2 和 post 其中一個一樣的 md</remarks>
        public string tax2 { get; set; }

        /// <summary>
        /// 停留費
        /// </summary>
        public string stopAmt { get; set; }

        /// <summary>
        /// 混艙費
        /// </summary>
        public string mixClsAmt { get; set; }

        /// <summary>
        /// 其他費用
        /// </summary>
        public string add_amt3 { get; set; }

        /// <summary>
        /// PreOrder 敘述句
        /// </summary>
        public string desc { get; set; }

        /// <summary>
        /// 出發表格帶ACT
        /// </summary>
        public string act1 { get; set; }

        /// <summary>
        /// 回程表格帶ACT
        /// </summary>
        public string act2 { get; set; }

        /// <summary>
        /// 實際回程帶ACT
        /// </summary>
        public string act3 { get; set; }

        /// <summary>
        /// 表格帶幣值 TWD,HKD,USD,CNY...
        /// </summary>
        public string webcurr { get; set; }

        /// <summary>
        /// 訂單行程物件
        /// </summary>
        public List<Segment> segments { get; set; }
    }
}
