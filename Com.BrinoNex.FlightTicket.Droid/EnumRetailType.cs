/*
 * Three retail kinds. Retail24H is the zero value and so the default.
 */
namespace Com.BrinoNex.FlightTicket.Droid
{
    public enum EnumRetailType
    {
        Retail24H,
        Retailarea,
        Retailnearby,
    }
}
