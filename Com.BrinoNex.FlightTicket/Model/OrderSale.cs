/*
 * Holds two string properties, rCode and d, both null until assigned.
 */
namespace Com.BrinoNex.FlightTicket.Model
{
    public class OrderSale
    {
        public OrderSale()
        {

        }

        #region 介接參數

        public string rCode { get; set; }
        public string d { get; set; }

        #endregion
    }


}
