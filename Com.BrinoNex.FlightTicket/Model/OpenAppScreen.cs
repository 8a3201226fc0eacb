/*
 * Pairs a screen ID with a data string, both kept as plain text.
 */
namespace Com.BrinoNex.FlightTicket.Model
{
    public class OpenAppScreen
    {
        public string ScreenID { get; set; }
        public string Data { get; set; }
    }
}
