/*
 * One ticket rule as a title and content pair. Each value is stored in a private backing field
 * behind plain get and set accessors, with no checks.
 */
namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class TicketRuleModel
    {
        /// <summary>
        /// 標題
        /// </summary>
        private string P_Title;
        public string Title
        {
            get { return P_Title; }
            set { this.P_Title = value; }
        }
        /// <summary>
        /// 內容
        /// </summary>
        private string P_Content;
        public string Content
        {
            get { return P_Content; }
            set { this.P_Content = value; }
        }
    }
}
