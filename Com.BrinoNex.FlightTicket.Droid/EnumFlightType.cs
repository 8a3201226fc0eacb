/*
 * Trip legs. Outbound is the zero value and so the default.
 */
namespace Com.BrinoNex.FlightTicket.Droid
{
    public enum EnumFlightType
    {
        Outbound,
        ReturnTrip
    }
}
