// Stand-in for the booking web services' data stores: reads the plain JSON files in Data/
// (places, airlines, schedule and fares, stores, promotions, app notices and texts, earlier members and orders).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BookingServer
{
    public class LineRec { public string line { get; set; } public string lineName { get; set; } }
    public class CityRec { public string code { get; set; } public string name { get; set; } public string country { get; set; } public string line { get; set; } public double orderBy { get; set; } }
    public class GeoRec { public string ID { get; set; } public string Big5Name { get; set; } public List<GeoRec> Countries { get; set; } }
    public class PlacesRec { public List<LineRec> lines { get; set; } public List<CityRec> cities { get; set; } public List<GeoRec> continents { get; set; } }
    public class AirlineRec { public string code { get; set; } public string name { get; set; } public string eName { get; set; } public double orderBy { get; set; } }

    public class FlightRec
    {
        public string carr { get; set; } public string flightno { get; set; } public string fcity { get; set; } public string tcity { get; set; }
        public string ftime { get; set; } public string ttime { get; set; } public int arrDays { get; set; } public int flytime { get; set; }
        public string days { get; set; } public string equipment { get; set; } public string fTerminal { get; set; } public string tTerminal { get; set; }
    }

    public class FareRec
    {
        public string prcno { get; set; } public string prodno { get; set; } public string carr { get; set; } public string fcity { get; set; } public string tcity { get; set; } public string via { get; set; }
        public decimal ow { get; set; } public decimal rt { get; set; } public decimal weekend { get; set; } public int childPct { get; set; }
        public decimal tax1 { get; set; } public decimal tax2 { get; set; } public decimal qtax { get; set; } public decimal addAdt { get; set; } public decimal addChd { get; set; }
        public int fromDay { get; set; } public int toDay { get; set; } public int bookingDays { get; set; } public string rule { get; set; }
    }

    public class SalesRec { public string code { get; set; } public string name { get; set; } public string tel { get; set; } public string email { get; set; } }
    public class ScheduleRec
    {
        public List<FlightRec> flights { get; set; } public Dictionary<string, string> aircraft { get; set; } public List<FareRec> fares { get; set; }
        public Dictionary<string, JsonObject> rules { get; set; } public List<SalesRec> sales { get; set; }
    }

    public class AreaRec { public string AreaNo { get; set; } public string AreaName { get; set; } }
    public class StoreRec
    {
        public string RetailNo { get; set; } public string AreaNo { get; set; } public string RetailNameTW { get; set; } public string RetailNameCN { get; set; } public string RetailNameEN { get; set; }
        public string Address { get; set; } public string addrRemark { get; set; } public string Tel { get; set; } public string Fax { get; set; }
        public string lat { get; set; } public string lng { get; set; } public string openedTime { get; set; } public bool open24 { get; set; }
    }
    public class StoresRec { public List<AreaRec> areas { get; set; } public List<StoreRec> stores { get; set; } }

    public class PromotionRec
    {
        public int PromotionID { get; set; } public int Type { get; set; } public int ProductNo { get; set; } public string PromotionName { get; set; } public string BannerImageURL { get; set; }
        public int startDay { get; set; } public int endDay { get; set; } public int validStartDay { get; set; } public int validEndDay { get; set; }
        public string ImportantNote { get; set; } public JsonArray Descriptions { get; set; } public string PrizeList { get; set; } public string Rules { get; set; } public string SortNo { get; set; }
        public JsonObject State { get; set; }
    }
    public class BannerRec
    {
        public int BannerID { get; set; } public string BannerName { get; set; } public int Type { get; set; } public string OpenURL { get; set; } public string OpenAppScreen { get; set; }
        public string BannerImageURL { get; set; } public string BannerTallImageURL { get; set; } public string OrderIndex { get; set; } public int ProductNo { get; set; }
        public string BannerSizeID { get; set; } public string PromotionID { get; set; } public int startDay { get; set; } public int endDay { get; set; }
    }
    public class PromotionsRec { public List<PromotionRec> promotions { get; set; } public List<BannerRec> banners { get; set; } }

    public class NoticeRec { public int ID { get; set; } public int ProductNumber { get; set; } public int startDay { get; set; } public int endDay { get; set; } public string Message { get; set; } public int BreakNoticeType { get; set; } public string ConfirmURL { get; set; } }
    public class VersionRec { public int ProductNumber { get; set; } public string Latest { get; set; } public string Minimum { get; set; } public string Txt { get; set; } public string Url { get; set; } }
    public class TextRec { public int ID { get; set; } public int ProductNumber { get; set; } public string Title { get; set; } public string Html { get; set; } public string Version { get; set; } }
    public class AppRec
    {
        public List<NoticeRec> notices { get; set; } public List<VersionRec> versions { get; set; } public List<JsonObject> apps { get; set; }
        public List<TextRec> texts { get; set; } public JsonArray inquiryTypes { get; set; }
    }

    public class BookingData
    {
        public PlacesRec Places; public List<AirlineRec> Airlines; public ScheduleRec Schedule; public StoresRec Stores; public PromotionsRec Promotions; public AppRec App;
        /// <summary>Members and orders the service held before this run: {members:[...], orders:[{Account, daysAgo, order}]}</summary>
        public JsonObject History;

        public static BookingData Load(string folder)
        {
            var opt = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
            T Read<T>(string name) => JsonSerializer.Deserialize<T>(File.ReadAllText(Path.Combine(folder, name)), opt);
            return new BookingData
            {
                Places = Read<PlacesRec>("places.json"),
                Airlines = Read<List<AirlineRec>>("airlines.json"),
                Schedule = Read<ScheduleRec>("flights.json"),
                Stores = Read<StoresRec>("stores.json"),
                Promotions = Read<PromotionsRec>("promotions.json"),
                App = Read<AppRec>("app.json"),
                History = Read<JsonObject>("history.json")
            };
        }
    }
}
