/*
 * Declares an empty repository class with no members.
 */
using System.Net.Http;
using System.Dynamic;
using Newtonsoft.Json;
using Com.BrinoNex.FlightTicket.Model;
namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class FlightCityRepository
    {

    }
}
