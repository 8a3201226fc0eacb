/*
 * Two choices. AirTime is the zero value and so the default.
 */
namespace Com.BrinoNex.FlightTicket.Droid
{
    public enum EnumChooseType
    {
        AirTime,
        AirName
    }
}
