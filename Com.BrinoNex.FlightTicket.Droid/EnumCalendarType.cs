/*
 * Two calendar modes. OneWay is the zero value and so the default.
 */
namespace Com.BrinoNex.FlightTicket.Droid
{
    public enum EnumCalendarType
    {
        OneWay,
        ToAndFro
    }
}
