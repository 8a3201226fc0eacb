/*
 * Adds nothing to PromoteEvent; GetValidPromotions deserializes into it.
 */
namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class PromoteModel : Com.BrinoNex.FlightTicket.Model.PromoteEvent
    {
    }
}
