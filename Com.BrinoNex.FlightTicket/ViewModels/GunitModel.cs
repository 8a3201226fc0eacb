/*
 * Text and value pair kept in private backing fields behind plain get and set accessors, with no
 * checks or change notification.
 */
namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class GunitModel
    {
        private string P_Text;
        public string Text
        {
            get { return P_Text; }
            set { this.P_Text = value; }
        }

        private string P_Value;
        public string Value
        {
            get { return P_Value; }
            set { this.P_Value = value; }
        }

    }
}
