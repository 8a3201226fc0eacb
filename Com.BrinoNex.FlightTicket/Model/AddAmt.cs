using System;
using com.brinoNex.Mobile.Util;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// AddAmt
    /// </summary>
    [ModelData(Be = "AddAmt", As = "AddAmt")]
    public class AddAmt
    {
        /// <summary>
        /// 成人超賣金額
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Int64)]
        public decimal ADTAmt { get; set; }
        /// <summary>
        /// 孩童超賣金額
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Int64)]
        public decimal CHDAmt { get; set; }
    }
}
