/*
 * Adds nothing to Banner; it is the type GetBanner deserializes into.
 */
namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class BannerModel : Com.BrinoNex.FlightTicket.Model.Banner
    {
    }
}
