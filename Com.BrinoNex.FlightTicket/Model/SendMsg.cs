using com.brinoNex.Mobile.Util;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// SendMsg
    /// </summary>
    [ModelData(Be = "SendMsg", As = "SendMsg")]
    public class SendMsg
    {
        /// <summary>
        /// 訂位年份
        /// </summary>
        [ModelProperty()]
        public string sMsgYear { get; set; }
        /// <summary>
        /// 訂位代號
        /// </summary>
        [ModelProperty()]
        public string sMsgOrder { get; set; }
        /// <summary>
        /// 留言內容
        /// </summary>
        [ModelProperty()]
        public string sMessage { get; set; }
        /// <summary>
        /// 訂票者身份證字號
        /// </summary>
        [ModelProperty()]
        public string sIdno { get; set; }
        /// <summary>
        /// 國籍
        /// </summary>
        [ModelProperty()]
        public string sWebCountry { get; set; }
    }
}
