using com.brinoNex.Mobile.Util;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// Contact
    /// </summary>
    [ModelData(Be = "Contact", As = "Contact")]
    public class Contact
    {
        /// <summary>
        /// 姓名
        /// </summary>
        [ModelProperty()]
        public string Name { get; set; }
        /// <summary>
        /// 電話
        /// </summary>
        [ModelProperty()]
        public string Tel { get; set; }
        /// <summary>
        /// 電子郵件信箱
        /// </summary>
        [ModelProperty()]
        public string Email { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        [ModelProperty()]
        public string Loc { get; set; }
        /// <summary>
        /// 意見類別1
        /// </summary>
        [ModelProperty()]
        public string Ckind1 { get; set; }
        /// <summary>
        /// 意見類別2
        /// </summary>
        [ModelProperty()]
        public string Ckind2 { get; set; }
        /// <summary>
        /// 意見內容
        /// </summary>
        [ModelProperty()]
        public string Desc { get; set; }
        /// <summary>
        /// ex: "TW"
        /// </summary>
        [ModelProperty()]
        public string WebCountry { get; set; }
        /// <summary>
        /// 驗證碼
        /// </summary>
        [ModelProperty()]
        public string WebCode { get; set; }
        /// <summary>
        /// IP位址
        /// </summary>
        [ModelProperty()]
        public string IP { get; set; }
    }
}
