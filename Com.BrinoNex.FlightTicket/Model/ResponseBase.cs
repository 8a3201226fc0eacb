/*
 * Generic envelope that pairs a success flag, status and message text with a typed Data payload.
 */
namespace Com.BrinoNex.FlightTicket.Model
{
    public class ResponseBase<T>
    {
        public bool IsSuccess { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }
}
