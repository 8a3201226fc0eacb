// Stand-in for the booking web services (the *.booking.example hosts of the client library's Model/Base.cs, class Domain):
// serves every endpoint that the client library's Model/*API.cs call, on their paths and in the reply shapes it parses.
// Every Domain field points at this one server (PromotionDomain at base + "api/"). Replies are computed
// from the JSON files in Data/ and from what clients send (members, orders, messages, feedback, draws),
// which are held in memory only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace BookingServer
{
    /// <summary>伺服器寄出的信（代替郵件主機，也印在主控台）</summary>
    public class SentMail
    {
        public string To; public string Subject; public string Body;
    }

    public static class ServerApp
    {
        /// <summary>寄出的信件：新密碼、驗證信、訂位確認信。</summary>
        public static readonly List<SentMail> Mails = new List<SentMail>();

        /// <summary>在行程內啟動（url 可為 http://127.0.0.1:0），回傳已啟動的 app；綁定位址見 app.Urls。</summary>
        public static async Task<WebApplication> StartAsync(string url)
        {
            var app = Build(new[] { "--urls", url });
            await app.StartAsync();
            return app;
        }

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            if (!args.Contains("--urls")) builder.WebHost.UseUrls("http://127.0.0.1:5080");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var data = BookingData.Load(Path.Combine(AppContext.BaseDirectory, "Data"));
            builder.Services.AddSingleton(data);
            var app = builder.Build();
            new Booking(data).Map(app);
            return app;
        }
    }

    /// <summary>查詢參數：jsonString 的 JSON 或 POST 的 JSON 內容優先，其次 query（鍵不分大小寫）。</summary>
    class Args
    {
        readonly Dictionary<string, string> q = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public JsonObject Json;

        public Args(HttpContext c, string body)
        {
            // 自己解 query：client 不跳脫值，'+' 不是空白
            string raw = c.Request.QueryString.Value ?? "";
            if (raw.StartsWith("?")) raw = raw.Substring(1);
            int j = raw.IndexOf("jsonString=", StringComparison.OrdinalIgnoreCase);
            string json = body;
            if (j >= 0) { json = Uri.UnescapeDataString(raw.Substring(j + 11)); raw = raw.Substring(0, j); }
            foreach (var part in raw.Split('&'))
            {
                if (part.Length == 0) continue;
                int e = part.IndexOf('=');
                q[Uri.UnescapeDataString(e < 0 ? part : part.Substring(0, e))] = e < 0 ? "" : Uri.UnescapeDataString(part.Substring(e + 1));
            }
            if (!string.IsNullOrWhiteSpace(json))
            {
                try { Json = JsonNode.Parse(json, new JsonNodeOptions { PropertyNameCaseInsensitive = true }) as JsonObject; }
                catch (JsonException) { }
            }
        }

        public string this[string key]
        {
            get
            {
                var n = Json?[key];
                if (n != null) return n is JsonValue ? n.ToString() : n.ToJsonString();
                return q.TryGetValue(key, out var v) ? v : "";
            }
        }

        public int Int(string key) => int.TryParse(this[key], out var i) ? i : 0;
    }

    /// <summary>純文字回覆（E37 只認 true）</summary>
    class Plain
    {
        public string Text;
    }

    class Leg
    {
        public FlightRec F; public DateTime Date;
    }

    class Member
    {
        public string Account, PwdHash, EMail, CName, EFirstName, ELastName, Country, Birthday, Sex, Phone, IP, SalesCode;
        public int Fails; public bool RandomPwd, EmailValidated;
        public List<int> Draws = new List<int>();
    }

    class PreOrderRec
    {
        public string No; public FareRec Fare; public JsonObject Body;
    }

    class OrderRec
    {
        public string Year, No, Account; public DateTime Date; public JsonObject Json;
        public List<string> Messages = new List<string>();
    }

    class Booking
    {
        readonly BookingData D;
        readonly object gate = new object();
        readonly Dictionary<string, Member> members = new Dictionary<string, Member>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, PreOrderRec> preOrders = new Dictionary<string, PreOrderRec>();
        readonly List<OrderRec> orders = new List<OrderRec>();
        readonly List<JsonObject> feedback = new List<JsonObject>();
        readonly List<string> noticeRecords = new List<string>();
        int preSeq, orderSeq = 100000;

        static readonly JsonSerializerOptions Out = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static DateTime Today => DateTime.Today;

        public Booking(BookingData d) { D = d; LoadHistory(); }

        /// <summary>既有的會員與過去的訂單：訂單日期為今天往前 daysAgo 天，檔內的航班與付款期限日期隨之平移。</summary>
        void LoadHistory()
        {
            foreach (var m in D.History["members"].AsArray())
            {
                var member = m.Deserialize<Member>(new JsonSerializerOptions { IncludeFields = true });
                member.PwdHash = Cipher.Sha512(member.Account + m["Password"]);
                members[member.Account] = member;
            }
            foreach (var h in D.History["orders"].AsArray())
            {
                var json = h["order"].DeepClone().AsObject();
                var was = DateTime.ParseExact(json["orderDate"].ToString(), "yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
                var shift = Today.AddDays(-(int)h["daysAgo"]) - was.Date;
                foreach (var o in json["segments"].AsArray().Select(x => x.AsObject()).Append(json))
                    foreach (var key in new[] { "fdate", "tdate", "chkdate" })
                        if (Date(o[key]?.ToString()) is DateTime day) o[key] = D8(day + shift);
                var rec = new OrderRec { Year = (was + shift).Year.ToString(), No = json["wtOrdr"].ToString(), Account = h["Account"].ToString(), Date = was + shift, Json = json };
                json["orderDate"] = rec.Date.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
                json["wtYear"] = rec.Year;
                json["idno"] = Cipher.Encrypt(rec.Account, Cipher.Internal);
                orders.Add(rec);
            }
        }

        #region 路由
        public void Map(WebApplication app)
        {
            // FlightDomain
            Get(app, "api/getSECarrToApp", SECarrToApp);
            Get(app, "api/getCarr", (c, a) => Page(D.Airlines.OrderBy(x => x.orderBy).Select(Air), 1, int.MaxValue));
            Get(app, "api/getCarrImgUrl", (c, a) => $"{c.Request.Scheme}://{c.Request.Host}/img/carr/");
            Get(app, "api/getSEFcity", SEFcity);
            Get(app, "api/getTopTcity", TopTcity);
            Get(app, "api/getAtCpCity", AtCpCity);
            Get(app, "api/getCalendarDailyQueryForXml", CalendarDaily);
            Get(app, "api/getSegment", SegmentQuery);
            Post(app, "api/setTktWebOrderLog", OrderLog);
            Post(app, "api/getAddAmt", AddAmt);
            Post(app, "api/setTktWebOrder", PlaceOrder);
            Get(app, "api/getTicketRule", TicketRule);
            Get(app, "api/getTktWebOrder", OrderDetail);
            Get(app, "api/sendmail", SendOrderMail);
            Get(app, "api/getTktWebOrderList", OrderList);
            // OrderDomain
            Get(app, "api/getAppOrderSales", OrderSales);
            // OldLionDomain
            Get(app, "RetailAPI/getAreaList", (c, a) => B2C(D.Stores.areas));
            Get(app, "RetailAPI/get24HrRetails", (c, a) => B2C(D.Stores.stores.Where(x => x.open24).Select(x => Store(x, null, null))));
            Get(app, "RetailAPI/getRetailList", RetailList);
            Get(app, "RetailAPI/getRetailinfo", RetailInfo);
            Post(app, "api/postContact", Contact);
            Post(app, "memberAPI/postSendMsg", OrderMessage);
            Get(app, "api/getRemoteIP", (c, a) => new { ip = c.Connection.RemoteIpAddress is var ip && ip != null && ip.IsIPv4MappedToIPv6 ? ip.MapToIPv4().ToString() : c.Connection.RemoteIpAddress?.ToString() });
            // InfoDomain
            Get(app, "api/InquiryType", (c, a) => D.App.inquiryTypes);
            Get(app, "api/GeoInfo", (c, a) => D.Places.continents.Select(x => new { x.ID, x.Big5Name, GeoType = 0, SubGeos = x.Countries.Select(y => new { y.ID, y.Big5Name, GeoType = 1, SubGeos = new object[0] }) }));
            // MemberDomain
            Get(app, "api/getLoginMember", Login);
            Get(app, "api/getMemberDetail", MemberDetail);
            Post(app, "api/GetNewCustPswd", NewPassword);
            Post(app, "api/postEditPassword", EditPassword);
            Post(app, "api/postAddMember", AddMember);
            Post(app, "api/postEmailValidate", EmailValidate);
            // PromotionDomain (= base + "api/")
            Get(app, "api/Promotions", Promotions);
            app.MapPut("api/Promotions", c => Reply(c, JoinDraw(c, new Args(c, null))));
            Post(app, "api/Promotions", DrawCount);
            Get(app, "api/Banners", Banners);
            // MobileAppsDomain
            Get(app, "api/AppBreakNotice", BreakNotice);
            Post(app, "api/UpdateAppBreakNoticeRecord", NoticeRecord);
            Get(app, "api/CheckVersion", CheckVersion);
            Get(app, "api/GenericRecommandedApps", (c, a) => D.App.apps.Where(x => x["ProductNumber"]?.ToString() != a["ProductNumber"]).OrderBy(x => (int)x["AppID"]));
            Get(app, "api/GetProductsControlText", ControlText);
        }

        static void Get(WebApplication app, string path, Func<HttpContext, Args, object> f) =>
            app.MapGet(path, c => Reply(c, f(c, new Args(c, null))));

        void Post(WebApplication app, string path, Func<HttpContext, Args, object> f) =>
            app.MapPost(path, async c =>
            {
                string body = await new StreamReader(c.Request.Body).ReadToEndAsync();
                object r;
                lock (gate) r = f(c, new Args(c, body));
                await Reply(c, r);
            });

        static Task Reply(HttpContext c, object o)
        {
            if (o is Plain p) { c.Response.ContentType = "text/plain; charset=utf-8"; return c.Response.WriteAsync(p.Text); }
            c.Response.ContentType = "application/json; charset=utf-8";
            return c.Response.WriteAsync(JsonSerializer.Serialize(o, Out));
        }
        #endregion

        #region 包裝與共用
        static object Ok<T>(T r) => new { errorCode = "0", errorDesc = "", result = r };
        static object Fail(string code, string desc) => new { errorCode = code, errorDesc = desc, result = (object)null };
        static object B2C(object d, string rCode = "0000") => new { rCode, d };
        static object Resp(bool ok, object data, string msg = "") => new { IsSuccess = ok, Status = ok ? "200" : "400", Message = msg, Data = data };

        /// <summary>ResultList：依頁次與每頁筆數切出一頁，totalCount 為全部筆數</summary>
        static object Page<T>(IEnumerable<T> all, int page, int cap)
        {
            var list = all.ToList();
            if (page < 1) page = 1;
            if (cap < 1) cap = list.Count;
            return new { errorCode = "0", errorDesc = "", result = list.Skip((int)Math.Min((long)(page - 1) * cap, list.Count)).Take(cap).ToList(), totalCount = list.Count };
        }

        static DateTime? Date(string s) =>
            DateTime.TryParseExact((s ?? "").Replace("/", "").Replace("-", ""), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : (DateTime?)null;
        static string D8(DateTime d) => d.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        static int Minutes(string hhmm) => int.Parse(hhmm.Substring(0, 2)) * 60 + int.Parse(hhmm.Substring(3, 2));

        string CityName(string code) => D.Places.cities.FirstOrDefault(x => x.code == code)?.name ?? code;
        string AirName(string code) => D.Airlines.FirstOrDefault(x => x.code == code)?.name ?? code;
        static object Air(AirlineRec x) => new { x.code, x.name, x.eName, x.orderBy };
        static object City(CityRec x) => new { x.code, x.name, x.country, x.orderBy };

        /// <summary>依城市所屬航線分組（CityLine）</summary>
        object Lines(IEnumerable<CityRec> cities) =>
            D.Places.lines.Select(l => new { l.line, l.lineName, city = cities.Where(c => c.line == l.line).Select(City).ToList() }).Where(l => l.city.Count > 0).ToList();

        /// <summary>帳號解密（空字串金鑰或 Internal 金鑰皆可）；找不到會員回傳 null</summary>
        Member FindMember(string enc)
        {
            string acc = Cipher.Open(enc);
            return acc != null && members.TryGetValue(acc, out var m) ? m : null;
        }

        static string PlainOrDecrypted(string s) => Cipher.Open(s) ?? s ?? "";

        void Mail(string to, string subject, string body)
        {
            lock (ServerApp.Mails) ServerApp.Mails.Add(new SentMail { To = to, Subject = subject, Body = body });
            Console.WriteLine($"[mail] to {to}: {subject} - {body}");
        }
        #endregion

        #region 機場、航空公司
        object SECarrToApp(HttpContext c, Args a)
        {
            string f = a["fCity"], t = a["tCity"], tc = a["tCountry"];
            var carriers = D.Schedule.fares
                .Where(x => x.fcity == f && (t != "" ? x.tcity == t : tc == "" || D.Places.cities.Any(y => y.code == x.tcity && y.country == tc)))
                .Select(x => x.carr).Distinct().ToList();
            return Page(D.Airlines.Where(x => carriers.Contains(x.code)).OrderBy(x => x.orderBy).Select(Air), a.Int("page"), a.Int("pageCap"));
        }

        /// <summary>出發城市：該國有航班出發的城市</summary>
        object SEFcity(HttpContext c, Args a) =>
            Page(D.Places.cities.Where(x => x.country == a["Country"] && D.Schedule.fares.Any(y => y.fcity == x.code)).OrderBy(x => x.orderBy).Select(City), a.Int("Page"), a.Int("PageCap"));

        /// <summary>目的地：由 fcity 出發有票價的城市，依航線分組，最多 top 個城市</summary>
        object TopTcity(HttpContext c, Args a)
        {
            string f = a["fcity"];
            int top = a.Int("top");
            var cities = D.Places.cities.Where(x => D.Schedule.fares.Any(y => y.fcity == f && y.tcity == x.code)).OrderBy(x => x.orderBy).ToList();
            int total = cities.Count;
            if (top > 0) cities = cities.Take(top).ToList();
            return new { errorCode = "0", errorDesc = "", result = Lines(cities), totalCount = total };
        }

        /// <summary>城市搜尋：代碼、名稱或國家名稱含關鍵字，依航線分組並分頁</summary>
        object AtCpCity(HttpContext c, Args a)
        {
            string key = a["name"].Trim();
            var countries = D.Places.continents.SelectMany(x => x.Countries).ToList();
            var found = D.Places.cities.Where(x => key == "" || x.code.Contains(key, StringComparison.OrdinalIgnoreCase) || x.name.Contains(key)
                || countries.Any(y => y.ID == x.country && y.Big5Name.Contains(key))).OrderBy(x => x.orderBy).ToList();
            int page = Math.Max(1, a.Int("page")), cap = a.Int("pageCap") > 0 ? a.Int("pageCap") : found.Count;
            // 查無城市時 result 為 null（ActAirports 以此顯示提示）
            return new { errorCode = "0", errorDesc = "", result = found.Count == 0 ? null : Lines(found.Skip((page - 1) * cap).Take(cap)), totalCount = found.Count };
        }
        #endregion

        #region 航班、票價
        static bool Runs(FlightRec f, DateTime d) => f.days.Contains(((int)d.DayOfWeek == 0 ? 7 : (int)d.DayOfWeek).ToString());

        /// <summary>from 到 to 的行程：via 為 null 時直飛與任一點轉機，"" 只直飛，其他值只經該點轉機（同航空、轉機至少 60 分鐘）</summary>
        IEnumerable<List<Leg>> Routes(string carr, string from, string to, DateTime date, string via)
        {
            foreach (var a in D.Schedule.flights.Where(x => (carr == "" || x.carr == carr) && x.fcity == from && Runs(x, date)).OrderBy(x => x.ftime))
            {
                if (a.tcity == to && string.IsNullOrEmpty(via))
                    yield return new List<Leg> { new Leg { F = a, Date = date } };
                else if (a.tcity != to && via != "" && (via == null || via == a.tcity))
                {
                    var d2 = date.AddDays(a.arrDays);
                    foreach (var b in D.Schedule.flights.Where(x => x.carr == a.carr && x.fcity == a.tcity && x.tcity == to && Runs(x, d2) && Minutes(x.ftime) >= Minutes(a.ttime) + 60))
                        yield return new List<Leg> { new Leg { F = a, Date = date }, new Leg { F = b, Date = d2 } };
                }
            }
        }

        object Seg(Leg l, string comeback, int seq)
        {
            var f = l.F;
            string fn = CityName(f.fcity), tn = CityName(f.tcity), type = D.Schedule.aircraft.TryGetValue(f.equipment, out var t) ? t : f.equipment;
            return new
            {
                carr = f.carr, carrName = AirName(f.carr), flightno = f.flightno, fcity = f.fcity, fCityName = fn, fairport = f.fcity, fairportName = fn,
                fdate = D8(l.Date), ftime = f.ftime, tcity = f.tcity, tCityName = tn, tairport = f.tcity, tairportName = tn, tdate = D8(l.Date.AddDays(f.arrDays)), ttime = f.ttime,
                cls = "Y", CodeShareCarrier = "", CodeShareFlightNum = "", equipment = f.equipment, equipment_type = type, equipment_Manufacturer = type.Split(' ')[0],
                flytime = f.flytime, stopquantity = 0, comback = comeback == "1", comeback, seq = seq.ToString(), fTerminal = f.fTerminal, tTerminal = f.tTerminal,
                flyday = f.days, seatcount = "9", sts = "HK", fcity2 = "", tcity2 = ""
            };
        }

        static bool InWindow(FareRec f, DateTime d) => (d - Today).Days >= f.fromDay && (d - Today).Days <= f.toDay;

        /// <summary>當日成人票價：單程或來回價，週五至週日出發加價</summary>
        static decimal AdultFare(FareRec f, DateTime go, bool rt) =>
            (rt ? f.rt : f.ow) + (go.DayOfWeek == DayOfWeek.Friday || go.DayOfWeek == DayOfWeek.Saturday || go.DayOfWeek == DayOfWeek.Sunday ? f.weekend : 0);
        static decimal ChildFare(FareRec f, decimal adult) => Math.Round(adult * f.childPct / 100m);

        object CalendarDaily(HttpContext c, Args a)
        {
            string carr = a["carr"], from = a["fCity"], to = a["tCity"];
            bool rt = a["rtow"] == "1", direct = a["noTrans"] == "1";
            int adults = Math.Max(1, a.Int("act1")), children = a.Int("act2");
            var go = Date(a["fDate"]);
            var back = Date(a["tDate"]);
            var found = new List<(decimal total, string dep, object item)>();
            if (go != null && go >= Today && (!rt || (back != null && back >= go)))
            {
                foreach (var fare in D.Schedule.fares.Where(x => x.fcity == from && x.tcity == to && (carr == "" || x.carr == carr) && (!direct || x.via == "")
                    && InWindow(x, go.Value) && (!rt || InWindow(x, back.Value))))
                {
                    decimal adult = AdultFare(fare, go.Value, rt), child = ChildFare(fare, adult);
                    foreach (var o in Routes(fare.carr, from, to, go.Value, fare.via))
                        foreach (var r in rt ? Routes(fare.carr, to, from, back.Value, fare.via).ToList() : new List<List<Leg>> { null })
                        {
                            var segs = o.Select((l, i) => Seg(l, "0", i + 1)).Concat((r ?? new List<Leg>()).Select((l, i) => Seg(l, "1", o.Count + i + 1))).ToList();
                            var fares = new List<object> { new { FareCalculationDesc = $"{from} {fare.carr} {to} {adult}NTD", EquivFareAmount = adult, PassengerCount = adults, PassengerType = "ADT" } };
                            if (children > 0)
                                fares.Add(new { FareCalculationDesc = $"{from} {fare.carr} {to} {child}NTD", EquivFareAmount = child, PassengerCount = children, PassengerType = "CHD" });
                            var last = o[o.Count - 1];
                            var item = new
                            {
                                isOrderFg = true, EquivFareAmount = adult,
                                FlightSegInfo = new
                                {
                                    FlightSegDesc = o.Count == 1 ? "直飛" : "經" + CityName(o[0].F.tcity) + "轉機",
                                    GoDepCity = from, GoDepDate = D8(o[0].Date), GoDepTime = o[0].F.ftime,
                                    GoArrCity = to, GoArrDate = D8(last.Date.AddDays(last.F.arrDays)), GoArrTime = last.F.ttime,
                                    ReturnDepCity = r == null ? "" : to, ReturnDepDate = r == null ? "" : D8(r[0].Date), ReturnDepTime = r == null ? "" : r[0].F.ftime,
                                    ReturnArrCity = r == null ? "" : from, ReturnArrDate = r == null ? "" : D8(r[r.Count - 1].Date.AddDays(r[r.Count - 1].F.arrDays)), ReturnArrTime = r == null ? "" : r[r.Count - 1].F.ttime,
                                    TransAirportCount = o.Count - 1, FlightSegList = segs
                                },
                                PassengerFareInfo = new { PassengerFareList = fares },
                                ProdNo = fare.prcno + "-" + fare.prodno,
                                TaxInfo = new { fare.tax1, fare.tax2 },
                                LastTktDate = D8(go.Value.AddDays(-fare.bookingDays) < Today ? Today : go.Value.AddDays(-fare.bookingDays)),
                                TotalQTaxAmount = fare.qtax, TotalTaxAmount = fare.tax1 - fare.qtax, ValidatingCarrier = fare.carr
                            };
                            found.Add((adult + fare.tax1, o[0].F.ftime, item));
                        }
                }
            }
            // 查無票價時 result 為 null（ActTicketList 以此顯示無資料面板）
            if (found.Count == 0) return new { errorCode = "0", errorDesc = "", result = (object)null, totalCount = 0 };
            return Page(found.OrderBy(x => x.total).ThenBy(x => x.dep).Select(x => x.item), a.Int("Page"), a.Int("PageCap"));
        }

        /// <summary>航班時刻：當日 fCity 到 tCity 的行程（noTrans "1" 只直飛）</summary>
        object SegmentQuery(HttpContext c, Args a)
        {
            var d = Date(a["fDate"]);
            var list = d == null ? new List<List<object>>() :
                Routes(a["carr"], a["fCity"], a["tCity"], d.Value, a["noTrans"] == "1" ? "" : null)
                    .OrderBy(r => Minutes(r[0].F.ftime)).ThenBy(r => r.Count)
                    .Select(r => r.Select((l, i) => Seg(l, "0", i + 1)).ToList()).ToList();
            return Page(list, a.Int("Page"), a.Int("PageCap"));
        }
        #endregion

        #region 訂位
        FareRec FareOf(Args a) => D.Schedule.fares.FirstOrDefault(x => x.prcno == a["prcno"] && x.prodno == a["prodno"]);

        object OrderLog(HttpContext c, Args a)
        {
            var fare = FareOf(a);
            var segs = a.Json?["segments"] as JsonArray;
            if (fare == null || segs == null || segs.Count == 0 || segs[0]?["carr"]?.ToString() != fare.carr || Date(segs[0]?["fdate"]?.ToString()) == null)
                return Fail("1", "查無此票價或航段");
            string no = D8(Today) + (++preSeq).ToString("D4");
            preOrders[no] = new PreOrderRec { No = no, Fare = fare, Body = a.Json };
            return Ok(no);
        }

        object AddAmt(HttpContext c, Args a)
        {
            var fare = FareOf(a);
            return fare == null ? Fail("1", "查無此票價") : Ok(new { ADTAmt = fare.addAdt, CHDAmt = a.Int("act2") > 0 ? fare.addChd : 0m });
        }

        object PlaceOrder(HttpContext c, Args a)
        {
            var paxs = a.Json?["paxs"] as JsonArray;
            string account = Cipher.Open(a["wor00Idno"]);
            if (!preOrders.TryGetValue(a["logDate"], out var pre) || paxs == null || paxs.Count == 0 || account == null || !members.TryGetValue(account, out var member))
                return Fail("1", "訂位資料不完整");
            var segs = (JsonArray)pre.Body["segments"];
            var go = Date(segs[0]["fdate"].ToString()).Value;
            if ((go - Today).Days < pre.Fare.bookingDays)
                return Fail("205", "已過開票期限");
            bool rt = segs.Any(x => x?["comeback"]?.ToString() == "1");
            decimal adult = AdultFare(pre.Fare, go, rt), total = 0, sumAmount = 0, sumTax = 0, sumAdd = 0;
            var paxOut = new JsonArray();
            foreach (var p in paxs.OfType<JsonObject>())
            {
                string etit = p["etit"]?.ToString();
                decimal amount = etit == "C" ? ChildFare(pre.Fare, adult) : etit == "I" ? Math.Round(adult / 10) : adult;
                decimal tax = etit == "C" ? pre.Fare.tax2 : etit == "I" ? 0 : pre.Fare.tax1;
                decimal add = etit == "C" ? pre.Fare.addChd : etit == "I" ? 0 : pre.Fare.addAdt;
                var q = (JsonObject)p.DeepClone();
                q["discount"] = "0";
                q["amount"] = amount.ToString("0"); q["tax"] = tax.ToString("0"); q["addamount1"] = add.ToString("0"); q["totalamount"] = (amount + tax + add).ToString("0");
                paxOut.Add(q);
                total += amount + tax + add; sumAmount += amount; sumTax += tax; sumAdd += add;
            }
            var sales = D.Schedule.sales.FirstOrDefault(x => x.code == a["wor00Sales"]) ?? D.Schedule.sales.First(x => x.code == member.SalesCode);
            var rets = segs.Where(x => x?["comeback"]?.ToString() == "1").ToList();
            var now = DateTime.Now;
            var order = new OrderRec { Year = now.Year.ToString(), No = (++orderSeq).ToString(), Account = account, Date = now };
            order.Json = JsonSerializer.SerializeToNode(new
            {
                wtYear = order.Year, wtOrdr = order.No, orderDate = now.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture), idno = a["wor00Idno"],
                name = $"{CityName(pre.Fare.fcity)}-{CityName(pre.Fare.tcity)} {AirName(pre.Fare.carr)}{(rt ? "來回" : "單程")}",
                fdate = D8(go), tdate = rets.Count > 0 ? rets[0]["fdate"].ToString() : "", flow = " ", sts = " ", sts1 = "", crs = a["wor00crs"], pcc = a["wor00pcc"], getTicket = a["wor00getTicket"],
                conName = a["wor00conName"], conMtel = a["wor00conMtel"], conEmail = a["wor00conEmail"], conTel = "", conTel2 = "", conFax = "",
                sales = sales.name, salesTel = sales.tel, salesPTel = sales.tel, salesMtel = "", salesEmail = sales.email,
                chkdate = D8(go.AddDays(-pre.Fare.bookingDays) < Today ? Today : go.AddDays(-pre.Fare.bookingDays)), chktime = "18:00", pnr = "",
                totalamount = total.ToString("0"), totalamount2 = total.ToString("0"), amount = sumAmount.ToString("0"), tax = sumTax.ToString("0"), addamount = sumAdd.ToString("0"),
                qty = paxs.Count.ToString(), tkproj = pre.Fare.prcno + "-" + pre.Fare.prodno, country = a["webcountry"], city = a["webcity"], seq = "1", tel = "",
                paxs = paxOut, segments = segs.DeepClone()
            }, Out).AsObject();
            orders.Add(order);
            return Ok(new { url = "", sYear = order.Year, sOrdr = order.No });
        }

        object TicketRule(HttpContext c, Args a)
        {
            var fare = FareOf(a);
            if (fare == null) return Fail("1", "查無票價規則");
            var rule = (JsonObject)D.Schedule.rules[fare.rule].DeepClone();
            rule["pr00_carr"] = fare.carr; rule["carr_name"] = AirName(fare.carr);
            rule["pd00_ofdate"] = D8(Today); rule["pd00_otdate"] = D8(Today.AddDays(fare.toDay - fare.bookingDays));
            rule["pr00_fdate"] = D8(Today.AddDays(fare.fromDay)); rule["pr00_tdate"] = D8(Today.AddDays(fare.toDay));
            rule["pd00_booking_days"] = fare.bookingDays;
            return Ok(rule);
        }

        OrderRec FindOrder(string year, string no, string account) =>
            orders.FirstOrDefault(x => x.Year == year && x.No == no && (account == null || string.Equals(x.Account, account, StringComparison.OrdinalIgnoreCase)));

        object OrderDetail(HttpContext c, Args a)
        {
            lock (gate)
            {
                var o = FindOrder(a["wtYear"], a["wtOrdr"], Cipher.Open(a["idno"]) ?? "");
                return o == null ? Fail("1", "查無訂單") : Ok(o.Json);
            }
        }

        object SendOrderMail(HttpContext c, Args a)
        {
            lock (gate)
            {
                var o = FindOrder(a["wtYear"], a["wtOrdr"], null);
                if (o == null) return Fail("1", "查無訂單");
                Mail(o.Json["conEmail"]?.ToString(), "訂位確認 " + o.Year + "-" + o.No, o.Json["name"] + " 金額 " + o.Json["totalamount"]);
                return Ok("OK");
            }
        }

        object OrderList(HttpContext c, Args a)
        {
            lock (gate)
            {
                string account = Cipher.Open(a["idno"]) ?? "";
                var from = Date(a["fdate"]) ?? DateTime.MinValue;
                var to = Date(a["tdate"]) ?? DateTime.MaxValue.Date;
                return Page(orders.Where(x => string.Equals(x.Account, account, StringComparison.OrdinalIgnoreCase) && x.Date.Date >= from && x.Date.Date <= to)
                    .OrderByDescending(x => x.Date).ThenByDescending(x => x.No).Select(x => x.Json).ToList(), a.Int("page"), a.Int("pageCap"));
            }
        }

        /// <summary>會員的專屬業務代碼（idno 為明碼帳號）</summary>
        object OrderSales(HttpContext c, Args a)
        {
            lock (gate)
                return members.TryGetValue(a["idno"], out var m) ? B2C(m.SalesCode) : B2C(null, "0001");
        }

        object OrderMessage(HttpContext c, Args a)
        {
            string account = Cipher.Open(a["sIdno"]);
            var o = account == null ? null : FindOrder(a["sMsgYear"], a["sMsgOrder"], account);
            if (o == null || a["sMessage"].Trim() == "") return B2C(false, "0001");
            o.Messages.Add(a["sMessage"]);
            return B2C(true);
        }
        #endregion

        #region 門市
        static object Store(StoreRec s, double? lat, double? lng)
        {
            string dist = null;
            if (lat != null && lng != null) dist = Km(lat.Value, lng.Value, double.Parse(s.lat, CultureInfo.InvariantCulture), double.Parse(s.lng, CultureInfo.InvariantCulture)).ToString("0.000", CultureInfo.InvariantCulture);
            return new { s.Address, s.addrRemark, s.Tel, s.lat, s.lng, Distance = dist, s.RetailNo, s.RetailNameTW, s.RetailNameCN, s.RetailNameEN, s.Fax, s.openedTime, zoom = 16 };
        }

        static double Km(double lat1, double lng1, double lat2, double lng2)
        {
            double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLng = (lng2 - lng1) * r;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(h));
        }

        static double? Coord(string s) => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : (double?)null;

        /// <summary>依地區篩選；帶座標時依距離由近到遠排序</summary>
        object RetailList(HttpContext c, Args a)
        {
            double? lat = Coord(a["Lat"]), lng = Coord(a["Lng"]);
            var list = D.Stores.stores.Where(x => a["AreaNo"] == "" || x.AreaNo == a["AreaNo"]);
            if (lat != null && lng != null)
                list = list.OrderBy(x => Km(lat.Value, lng.Value, double.Parse(x.lat, CultureInfo.InvariantCulture), double.Parse(x.lng, CultureInfo.InvariantCulture)));
            return B2C(list.Select(x => Store(x, lat, lng)).ToList());
        }

        object RetailInfo(HttpContext c, Args a)
        {
            var s = D.Stores.stores.FirstOrDefault(x => x.RetailNo == a["retailNo"]);
            return s == null ? B2C(null, "0001") : B2C(Store(s, Coord(a["Lat"]), Coord(a["Lng"])));
        }
        #endregion

        #region 客服
        object Contact(HttpContext c, Args a)
        {
            var type = D.App.inquiryTypes.FirstOrDefault(x => x?["ID"]?.ToString() == a["Ckind1"]);
            bool subOk = a["Ckind2"] == "" || (type?["SubTypes"] as JsonArray)?.Any(x => x?["ID"]?.ToString() == a["Ckind2"]) == true;
            if (type == null || !subOk || a["Name"].Trim() == "" || a["Email"].Trim() == "" || a["Desc"].Trim() == "")
                return B2C(false, "0001");
            feedback.Add(a.Json);
            return B2C(true);
        }
        #endregion

        #region 會員
        object MemberData(Member m, bool full) => new
        {
            Account = Cipher.Encrypt(m.Account, Cipher.Internal), Password = "", Country = full ? m.Country : "", CName = full ? m.CName : "",
            ELastName = full ? m.ELastName : "", EFirstName = full ? m.EFirstName : "", Birthday = full ? m.Birthday : "", Sex = full ? m.Sex : "",
            EMail = m.EMail, Phone = full ? Cipher.Encrypt(m.Phone, Cipher.Internal) : "", WebCode = 1, IP = full ? m.IP : "", Agent = "", Eman = "", WebConn = ""
        };

        /// <summary>登入：0 無此帳號、1 正常、4 密碼錯、5 密碼錯五次、6 以忘記密碼產生的密碼登入</summary>
        object Login(HttpContext c, Args a)
        {
            lock (gate)
            {
                var m = FindMember(a["sAccount"]);
                if (m == null) return B2C(new { IsMember = false, Status = 0, MemberData = (object)null });
                if (m.Fails >= 5) return B2C(new { IsMember = true, Status = 5, MemberData = MemberData(m, false) });
                if (!string.Equals(a["sPwd"], m.PwdHash, StringComparison.OrdinalIgnoreCase))
                {
                    m.Fails++;
                    return B2C(new { IsMember = true, Status = m.Fails >= 5 ? 5 : 4, MemberData = MemberData(m, false) });
                }
                m.Fails = 0;
                return B2C(new { IsMember = true, Status = m.RandomPwd ? 6 : 1, MemberData = MemberData(m, true) });
            }
        }

        object MemberDetail(HttpContext c, Args a)
        {
            lock (gate)
            {
                var m = FindMember(a["sAccount"]);
                return m == null ? B2C(null, "0001") : B2C(MemberData(m, true));
            }
        }

        object NewPassword(HttpContext c, Args a)
        {
            var m = FindMember(a["encryptAccount"]);
            if (m == null || !string.Equals(PlainOrDecrypted(a["encryptEmail"]), m.EMail, StringComparison.OrdinalIgnoreCase))
                return new { RCode = "0001", RMsg = "帳號或E-mail錯誤" };
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";
            string pwd = new string(Enumerable.Range(0, 8).Select(i => chars[System.Security.Cryptography.RandomNumberGenerator.GetInt32(chars.Length)]).ToArray());
            m.PwdHash = Cipher.Sha512(m.Account + pwd);
            m.RandomPwd = true;
            m.Fails = 0;
            Mail(m.EMail, "新密碼通知", pwd);
            return new { RCode = "0000", RMsg = "新密碼已寄至您的E-mail" };
        }

        object EditPassword(HttpContext c, Args a)
        {
            var m = FindMember(a["encryptAccount"]);
            string oldPwd = Cipher.Open(a["encryptPassword"]), newPwd = Cipher.Open(a["encryptPassword_new"]);
            if (m == null || oldPwd == null || string.IsNullOrWhiteSpace(newPwd) || Cipher.Sha512(m.Account + oldPwd) != m.PwdHash)
                return B2C(false, "0001");
            m.PwdHash = Cipher.Sha512(m.Account + newPwd);
            m.RandomPwd = false;
            return B2C(true);
        }

        object AddMember(HttpContext c, Args a)
        {
            string acc = Cipher.Open(a["Account"]), pwd = Cipher.Open(a["Password"]), email = Cipher.Open(a["EMail"]);
            if (string.IsNullOrWhiteSpace(acc) || string.IsNullOrWhiteSpace(pwd) || string.IsNullOrWhiteSpace(email)
                || !D.Places.continents.SelectMany(x => x.Countries).Any(x => x.ID == a["Country"]))
                return B2C(false, "0001");
            if (members.ContainsKey(acc)) return B2C(false, "0002");
            members[acc] = new Member
            {
                Account = acc, PwdHash = Cipher.Sha512(acc + pwd), EMail = email, CName = a["CName"], EFirstName = a["EFirstName"], ELastName = a["ELastName"],
                Country = a["Country"], Birthday = a["Birthday"], Sex = a["Sex"], Phone = a["Phone"], IP = a["IP"],
                SalesCode = D.Schedule.sales[members.Count % D.Schedule.sales.Count].code
            };
            return B2C(true);
        }

        /// <summary>寄送 E-mail 驗證信（帳號與 E-mail 須相符）</summary>
        object EmailValidate(HttpContext c, Args a)
        {
            var m = FindMember(a["encryptAccount"]);
            if (m == null || !string.Equals(PlainOrDecrypted(a["encryptEMail"]), m.EMail, StringComparison.OrdinalIgnoreCase))
                return B2C(false, "0001");
            m.EmailValidated = true;
            Mail(m.EMail, "E-mail 驗證", "帳號 " + m.Account + " 的 E-mail 驗證信");
            return B2C(true);
        }
        #endregion

        #region 活動、廣告
        static bool ForProduct(int dataProduct, string asked) => dataProduct == 0 || dataProduct.ToString() == asked;

        object Promotions(HttpContext c, Args a)
        {
            lock (gate)
            {
                var day = Date(a["StartTime"]) ?? Today;
                var m = FindMember(a["UserID"]);
                var list = D.Promotions.promotions
                    .Where(p => ForProduct(p.ProductNo, a["ProductID"]) && day >= Today.AddDays(p.startDay) && day <= Today.AddDays(p.endDay))
                    .OrderBy(p => p.SortNo)
                    .Select(p => new
                    {
                        p.PromotionID, p.Type, p.PromotionName, p.BannerImageURL,
                        PromotionStartTime = Today.AddDays(p.startDay), PromotionEndTime = Today.AddDays(p.endDay).AddDays(1).AddSeconds(-1),
                        ValidStartTime = Today.AddDays(p.validStartDay), ValidEndTime = Today.AddDays(p.validEndDay).AddDays(1).AddSeconds(-1),
                        p.ImportantNote, Descriptions = p.Descriptions.ToJsonString(Out), p.PrizeList,
                        Participator = members.Values.Count(x => x.Draws.Contains(p.PromotionID)).ToString(), p.ProductNo,
                        PromotionState = p.State.ToJsonString(Out), p.SortNo, Status = "1", p.Rules, picFileName = "",
                        IsParticipated = m != null && m.Draws.Contains(p.PromotionID)
                    }).ToList();
                return Resp(true, list);
            }
        }

        /// <summary>參加抽獎：每位會員一次；Data "1" 成功、"2" 已參加過、"0" 不在參加期間</summary>
        object JoinDraw(HttpContext c, Args a)
        {
            lock (gate)
            {
                var m = FindMember(a["UserID"]);
                var p = D.Promotions.promotions.FirstOrDefault(x => x.PromotionID.ToString() == a["PromotionID"]);
                if (m == null || p == null || p.Type == 0) return Resp(false, null, "查無會員或活動");
                var now = DateTime.Now;
                if (now < Today.AddDays(p.validStartDay) || now >= Today.AddDays(p.validEndDay + 1)) return Resp(true, "0", "活動已結束");
                if (m.Draws.Contains(p.PromotionID)) return Resp(true, "2", "已參加過");
                m.Draws.Add(p.PromotionID);
                return Resp(true, "1", "已取得抽獎資格");
            }
        }

        /// <summary>E35：該帳號在該產品參加過的抽獎數</summary>
        object DrawCount(HttpContext c, Args a)
        {
            var m = FindMember(a["accountNo"]);
            if (m == null) return Resp(false, 0, "查無會員");
            return Resp(true, m.Draws.Count(id => D.Promotions.promotions.Any(p => p.PromotionID == id && ForProduct(p.ProductNo, a["productNo"]))));
        }

        object Banners(HttpContext c, Args a)
        {
            var day = Date(a["StartTime"]) ?? Today;
            var list = D.Promotions.banners
                .Where(b => ForProduct(b.ProductNo, a["ProductID"]) && (a["BannerSizeID"] == "" || b.BannerSizeID == a["BannerSizeID"])
                    && day >= Today.AddDays(b.startDay) && day <= Today.AddDays(b.endDay))
                .OrderBy(b => int.Parse(b.OrderIndex))
                .Select(b => new
                {
                    b.BannerID, b.BannerName, b.Type, b.OpenURL, b.OpenAppScreen, b.BannerImageURL, b.OrderIndex,
                    DisplayStartTime = D8(Today.AddDays(b.startDay)), DisplayEndTime = D8(Today.AddDays(b.endDay)),
                    ValidStartTime = D8(Today.AddDays(b.startDay)), ValidEndTime = D8(Today.AddDays(b.endDay)),
                    ProductNo = b.ProductNo.ToString(), b.BannerTallImageURL, b.PromotionID, b.BannerSizeID, Status = "1", picFileName = ""
                }).ToList();
            return Resp(true, list);
        }
        #endregion

        #region App 公告、版本
        object BreakNotice(HttpContext c, Args a)
        {
            var now = DateTime.Now;
            var n = D.App.notices.FirstOrDefault(x => ForProduct(x.ProductNumber, a["ProductNumber"]) && now >= Today.AddDays(x.startDay) && now < Today.AddDays(x.endDay + 1));
            if (n == null) return null;
            return new { n.ID, StartDateTime = Today.AddDays(n.startDay), EndDateTime = Today.AddDays(n.endDay + 1).AddSeconds(-1), n.Message, n.BreakNoticeType, n.ConfirmURL, HasBreakNotice = true };
        }

        object NoticeRecord(HttpContext c, Args a)
        {
            int type = a.Int("RecordType");
            if (!D.App.notices.Any(x => x.ID == a.Int("AppBreakNoticeID")) || (type != 1 && type != 2)) return new Plain { Text = "false" };
            noticeRecords.Add(a["AppBreakNoticeID"] + ":" + type);
            return new Plain { Text = "true" };
        }

        static int CompareVersion(string x, string y)
        {
            var a = (x ?? "").Split('.'); var b = (y ?? "").Split('.');
            for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                int p = i < a.Length && int.TryParse(a[i], out var u) ? u : 0, q = i < b.Length && int.TryParse(b[i], out var v) ? v : 0;
                if (p != q) return p.CompareTo(q);
            }
            return 0;
        }

        /// <summary>比對送來的版本與資料中的最新版：較舊時提示更新，低於最低版本時強制（"1"）</summary>
        object CheckVersion(HttpContext c, Args a)
        {
            var v = D.App.versions.FirstOrDefault(x => x.ProductNumber.ToString() == a["ProductNumber"]) ?? D.App.versions.First(x => x.ProductNumber == 0);
            string mine = a["ThisVersionNo"];
            bool old = CompareVersion(mine, v.Latest) < 0;
            return new
            {
                ID = v.ProductNumber, ShowDate = old ? Today : (DateTime?)null, UpdateAlertType = CompareVersion(mine, v.Minimum) < 0 ? "1" : "0",
                UpdateAlertTxt = old ? $"{v.Txt}（{mine} → {v.Latest}）" : "", UpdateAlertUrl = old ? v.Url : "",
                UpdateAlertTxtHTML = old ? $"<p>{v.Txt}（{mine} → {v.Latest}）</p>" : "", HasPopAlert = old
            };
        }

        /// <summary>E40 依標題、E41 依編號（HasVersion=True 時附版本）；回傳 JSON 字串</summary>
        object ControlText(HttpContext c, Args a)
        {
            var t = D.App.texts.FirstOrDefault(x => ForProduct(x.ProductNumber, a["ProductNumber"])
                && (a["ProductsControlTextTitle"] != "" ? x.Title == a["ProductsControlTextTitle"] : x.ID == a.Int("ProductsControlTextID")));
            if (t == null) return "";
            return string.Equals(a["HasVersion"], "True", StringComparison.OrdinalIgnoreCase) ? t.Html + $"<p>版本 {t.Version}</p>" : t.Html;
        }
        #endregion
    }
}
