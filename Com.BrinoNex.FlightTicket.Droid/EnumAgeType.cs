/*
 * Age categories. Not is the zero value and so the default.
 */
namespace Com.BrinoNex.FlightTicket.Droid
{
    public enum EnumAgeType
    {
        Not,
        Adult,
        Child,
        Infant
    }
}
