/*
 * Tests the booking server through the client library's repositories, with no app UI. The fixture
 * starts one server on a free loopback port and points every base URL in Domain at it before any
 * test runs. Helpers encrypt and hash values the way the client does. The tests cover airports and
 * airlines, fare search, placing orders, member login status codes, retail stores, promotions and
 * banners, and app notices, versions and feedback. Members and mails stay on the server across the
 * collection, so each test registers its own account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using BookingServer;
using Com.BrinoNex.FlightTicket.Model;
using Com.BrinoNex.FlightTicket.ViewModels;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Tests
{
    /// <summary>One server on a free loopback port; Domain is set before any API class of the client library is used.</summary>
    public class BookingServerFixture : IAsyncLifetime
    {
        /// <summary>
        /// The running server, kept so DisposeAsync can stop it.
        /// </summary>
        public WebApplication App;

        public async Task InitializeAsync()
        {
            // Port 0 lets the operating system pick a free port; the address actually bound is
            // read back from App.Urls.
            App = await ServerApp.StartAsync("http://127.0.0.1:0");
            string baseUrl = App.Urls.First().TrimEnd('/') + "/";
            // A chained assignment gives all six domains the same base URL ending in '/';
            // promotions live under "api/".
            Domain.OldLionDomain = Domain.InfoDomain = Domain.MemberDomain = Domain.OrderDomain = Domain.FlightDomain = Domain.MobileAppsDomain = baseUrl;
            Domain.PromotionDomain = baseUrl + "api/";
        }

        public async Task DisposeAsync() => await App.DisposeAsync();
    }

    [CollectionDefinition("BookingServer")]
    public class BookingServerCollection : ICollectionFixture<BookingServerFixture> { }

    [Collection("BookingServer")]
    public class BookingServerTests
    {
        // What the app's EncryptHelper sends: selectors other than APP/Internal get the empty key string there
        // (the server reads Internal-key values too); the account and phone the server hands out use Internal.
        const string ClientKey = "", InternalKey = "YOUR_INTERNAL_ENCRYPT_KEY";

        /// <summary>
        /// The key is the SHA-256 of the key text, which is 32 bytes and so AES-256. The IV is the
        /// MD5 of the same text, 16 bytes, one AES block. The IV depends only on the key, so
        /// encrypting the same text always gives the same hex.
        /// </summary>
        static Aes Aes(string key)
        {
            var aes = System.Security.Cryptography.Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            aes.IV = MD5.HashData(Encoding.UTF8.GetBytes(key));
            return aes;
        }
        /// <summary>
        /// CBC with the default PKCS7 padding. BitConverter output with the dashes removed gives
        /// uppercase hex.
        /// </summary>
        static string Enc(string s, string key = ClientKey) => BitConverter.ToString(Aes(key).EncryptCbc(Encoding.UTF8.GetBytes(s), Aes(key).IV)).Replace("-", "");
        /// <summary>
        /// Decrypts with the internal key by default, because the accounts and phone numbers the
        /// server returns use that key.
        /// </summary>
        static string Dec(string hex, string key = InternalKey) => Encoding.UTF8.GetString(Aes(key).DecryptCbc(Convert.FromHexString(hex), Aes(key).IV));
        /// <summary>
        /// Login sends the uppercase-hex SHA-512 of account plus password, for example
        /// Sha("C123456789pass01").
        /// </summary>
        static string Sha(string s) => BitConverter.ToString(SHA512.HashData(Encoding.UTF8.GetBytes(s))).Replace("-", "");
        static string Day(int n) => DateTime.Today.AddDays(n).ToString("yyyyMMdd");
        /// <summary>
        /// Adds the surcharge only when the date falls on Friday, Saturday or Sunday. For example,
        /// Weekend(8, 500) is 500 when the date 8 days out is a Saturday and 0 otherwise.
        /// </summary>
        static decimal Weekend(int n, decimal amount) => DateTime.Today.AddDays(n).DayOfWeek is DayOfWeek.Friday or DayOfWeek.Saturday or DayOfWeek.Sunday ? amount : 0;

        /// <summary>Registers (as ActMemberRegistration does) and logs in; returns the login reply.</summary>
        static async Task<Member> Register(string acc, string pwd, string email)
        {
            var m = new LionMemberRepository();
            // Registration must succeed before logging in with the hashed account-plus-password.
            Assert.True(await m.AddMember(Enc(acc), Enc(pwd), Enc(email), "王大明", "DAMING", "WANG", "TW", "19900101", "M", "0912345678"));
            return await m.GetLogin(Enc(acc), Sha(acc + pwd), false);
        }

        [Fact]
        public async Task AirportsAndAirlinesComeFromTheRouteAsked()
        {
            var ap = new FlightAirPortRepository();
            // Airports come back in the server's order, TPE before KHH.
            Assert.Equal(new[] { "TPE", "KHH" }, (await ap.FUNGetSECity("ZH_TW", "TW", "1", "30"))[0].city.Select(c => c.code));
            var top = await ap.FUNGetTopTcity("TPE", "3", "NTD");
            Assert.Equal(new[] { "HKG", "PVG", "NRT" }, top.SelectMany(l => l.city).Select(c => c.code));
            // TotleCount holds the total from the latest call on this repository, 7 here.
            Assert.Equal(7, ap.TotleCount);
            Assert.Equal(new[] { "NRT", "KIX" }, (await ap.FUNGetAtCpCity("ZH_TW", "日本", "1", "50")).SelectMany(l => l.city).Select(c => c.code));

            var al = new FlightAirLineRepository();
            // The airline list starts with an entry whose code is empty, before the real carriers.
            Assert.Equal(new[] { "", "CI", "BR", "JL" }, (await al.FUNGetSECarrToApp("NTD", "0", "TW", "TPE", "", "JP", "NRT", "", "", "", "1", "1000")).Select(a => a.code));
            Assert.Equal(7, (await al.FUNGetCarr()).Count);
            // The carrier image URL sits under the server's base address, whichever port was
            // picked.
            Assert.Matches("^http://127.0.0.1:[0-9]+/img/carr/$", await al.FUNGetCarrImgUrl(true));
        }

        [Fact]
        public async Task FareSearchFindsDailyFaresAndSegmentsForTheRouteAndDate()
        {
            var s = new FlightSearchRepository();
            // Two adults and one child. Each fare's first passenger group counts 2 and the second
            // counts 1, and the second group's fare is the first's times 0.75, rounded: 4800 gives
            // 3600.
            var fares = await s.FUNGetCalendarDailyQueryForXml("", "2", "HKG", "1", "TPE", "1", Day(8), "", "0", "0", "1", 1, "ZH_TW");
            Assert.Equal(4, fares.Count);
            Assert.All(fares, f =>
            {
                var legs = f.FlightSegInfo.FlightSegList;
                Assert.Equal(("TPE", Day(8), "HKG"), (legs[0].fcity, legs[0].fdate, legs.Last().tcity));
                Assert.Equal(f.ValidatingCarrier, legs[0].carr);
                var pf = f.PassengerFareInfo.PassengerFareList;
                Assert.Equal((2, 1), (pf[0].PassengerCount, pf[1].PassengerCount));
                Assert.Equal(Math.Round(pf[0].EquivFareAmount * 0.75m), pf[1].EquivFareAmount);
            });
            // The first fare is CI01-1001 at 4800, plus 500 when the date falls on a weekend.
            Assert.Equal(("CI01-1001", 4800 + Weekend(8, 500)), (fares[0].ProdNo, fares[0].EquivFareAmount));
            Assert.Single(await s.FUNGetCalendarDailyQueryForFile("BR"));

            // Asking CX for direct flights only returns null. Allowing stops gives a single
            // itinerary through HKG, with comeback 0 on outbound legs and 1 on return legs.
            var direct = await s.FUNGetCalendarDailyQueryForXml("CX", "1", "BKK", "0", "TPE", "1", Day(5), Day(9), "1", "0", "1", 1, "ZH_TW");
            Assert.Null(direct);
            var via = (await s.FUNGetCalendarDailyQueryForXml("CX", "1", "BKK", "0", "TPE", "0", Day(5), Day(9), "1", "0", "1", 1, "ZH_TW")).Single();
            Assert.Equal(new[] { "TPE-HKG0", "HKG-BKK0", "BKK-HKG1", "HKG-TPE1" }, via.FlightSegInfo.FlightSegList.Select(x => x.fcity + "-" + x.tcity + x.comeback));
            Assert.Equal(Day(9), via.FlightSegInfo.ReturnDepDate);

            // Each option joins its flights with '+', so a change at HKG reads "CX465+CX691".
            var od = await s.FUNGetSegment("SIN", "TPE", "0", Day(3), "", 1, 10, "ZH_TW");
            Assert.Equal(new[] { "CI753", "SQ879", "CX465+CX691" }, od.Select(r => string.Join("+", r.Select(x => x.carr + x.flightno))));
            Assert.Equal(2, (await s.FUNGetSegment("SIN", "TPE", "1", Day(3), "", 1, 10, "ZH_TW")).Count);
        }

        [Fact]
        public async Task PlacedOrderGetsANumberAndShowsInThatMembersOrders()
        {
            var md = (await Register("B223456789", "pass01", "b@mail.example")).MemberData;
            var fs = (await new FlightSearchRepository().FUNGetCalendarDailyQueryForXml("CI", "1", "NRT", "1", "TPE", "1", Day(10), "", "0", "0", "1", 1, "ZH_TW"))[0];
            var pre = new PreOrder
            {
                act1 = "1", act2 = "1", act3 = "0", add_amt3 = "0", desc = "", isCalendar = "1", mixClsAmt = "0,0", mixprcno = "", mixprodno = "", stopAmt = "0,0", webcurr = "NTD",
                prcno = fs.ProdNo.Split('-')[0], prodno = fs.ProdNo.Split('-')[1], segments = fs.FlightSegInfo.FlightSegList, tax1 = fs.TaxInfo.tax1.ToString(), tax2 = fs.TaxInfo.tax2.ToString()
            };
            var o = new FlightOrderRepository();
            string preNo = await o.FUNsetTktWebOrderLog(pre);
            Assert.False(string.IsNullOrWhiteSpace(preNo));
            // The add-on amounts are 0 per adult and 500 per child, and the 500 reappears in the
            // order total below.
            var add = await o.FUNGetAddAmt(pre);
            Assert.Equal((0m, 500m), (add.ADTAmt, add.CHDAmt));
            string sales = await o.FUNGetAppOrderSales("B223456789");
            Assert.StartsWith("S01", sales);

            var post = new PostOrder { logDate = preNo, wor00Idno = md.Account, wor00Sales = sales, wor00ordrin1 = "A4", wor00conName = md.CName, wor00conEmail = md.EMail, wor00conMtel = Dec(md.Phone) };
            post.paxs.Add(new pax { seq = "1", cname = "王大明", ename = "DAMING", enamel = "WANG", birth = "19900101", etit = "M", sex = "M" });
            post.paxs.Add(new pax { seq = "2", cname = "王小明", ename = "XIAOMING", enamel = "WANG", birth = "20180101", etit = "C", sex = "M" });
            var ret = await o.FUNsetTktWebOrder(post);
            Assert.NotNull(ret.sOrdr);
            // The total is the adult fare plus 2500, the child fare (adult times 0.75, rounded)
            // plus 1900, plus the child add-on of 500. On a weekday that is
            // 8800+2500+6600+1900+500 = 20300.
            decimal adult = 8800 + Weekend(10, 800);
            string total = (adult + 2500 + Math.Round(adult * 0.75m) + 1900 + 500).ToString("0");

            var order = await o.FUNGetTktWebOrder(ret.sYear, ret.sOrdr, md.Account, "ZH_TW");
            Assert.Equal((total, Day(10), "CI100"), (order.totalamount, order.fdate, order.segments[0].carr + order.segments[0].flightno));
            var list = await o.FUNGetTktWebOrderList(md.Account, 1, 10, Day(-90), Day(0));
            Assert.Equal(ret.sOrdr, list.Single().wtOrdr);
            // The server records a confirmation mail to the member's address with the order number
            // in the subject.
            Assert.Contains(ServerApp.Mails, m => m.To == "b@mail.example" && m.Subject.Contains(ret.sOrdr));
            Assert.True(await o.FUNsetAddSendMsg(ret.sYear, ret.sOrdr, "請協助選位", Enc("B223456789")));
            Assert.Contains("CI02-1004", await o.FUNGetTicketRule(pre.prodno, pre.prcno, true));
            Assert.Equal("查無票價規則", await o.FUNGetTicketRule("9999", "XX99", false));

            // An order whose log key does not exist gets no order number and sets ErrTitle to
            // 訂位失敗.
            post.logDate = "no-such-log";
            Assert.Null((await o.FUNsetTktWebOrder(post)).sOrdr);
            Assert.Equal("訂位失敗", o.ErrTitle);
        }

        [Fact]
        public async Task MemberLoginAnswersEachStatus()
        {
            const string acc = "C123456789", email = "c@mail.example";
            var m = new LionMemberRepository();
            var first = await Register(acc, "pass01", email);
            // Status 1 is a successful login, and the phone number comes back encrypted with the
            // internal key.
            Assert.Equal((1, "0912345678"), (first.Status, Dec(first.MemberData.Phone)));
            Assert.Equal(acc, Dec(first.MemberData.Account));
            Assert.False(await m.AddMember(Enc(acc), Enc("x1234"), Enc(email), "王", "A", "B", "TW", "19900101", "M", "0912345678"));
            Assert.True(await m.SendAddMemberEmailValidate(Enc(acc), Enc(email)));
            // Status 0 means the account was not found.
            Assert.Equal(0, (await m.GetLogin(Enc("Z987654321"), Sha("Z987654321pass01"), false)).Status);

            // Four wrong passwords each give status 4. The fifth gives 5, and after that even the
            // right password gives 5.
            for (int i = 1; i <= 4; i++)
                Assert.Equal(4, (await m.GetLogin(Enc(acc), Sha(acc + "wrong"), false)).Status);
            Assert.Equal(5, (await m.GetLogin(Enc(acc), Sha(acc + "wrong"), false)).Status);
            Assert.Equal(5, (await m.GetLogin(Enc(acc), Sha(acc + "pass01"), false)).Status);

            Assert.False(await m.GetNewCustPassword(Enc(acc), Enc("other@mail.example")));
            // The new password is sent as the mail body. Logging in with it gives status 6, and
            // changing the password then needs that mailed password as the old one, not the
            // earlier password.
            Assert.True(await m.GetNewCustPassword(Enc(acc), Enc(email)));
            string random = ServerApp.Mails.Last(x => x.To == email).Body;
            var six = await m.GetLogin(Enc(acc), Sha(acc + random), false);
            Assert.Equal(6, six.Status);
            Assert.False(await m.UpdatePassword(six.MemberData.Account, Enc("pass01"), Enc("new789")));
            Assert.True(await m.UpdatePassword(six.MemberData.Account, Enc(random), Enc("new789")));
            Assert.Equal(1, (await m.GetLogin(Enc(acc), Sha(acc + "new789"), false)).Status);
        }

        [Fact]
        public async Task RetailStoresAreFilteredByAreaAndSortedByDistance()
        {
            var r = new LionRetailRepository();
            // Store counts per area, in the server's order.
            Assert.Equal(new[] { 3, 2, 1, 1 }, (await r.GetAreaList()).Select(a => a.TotalRetail));
            Assert.Equal(new[] { "R002", "R004", "R007" }, (await r.GetRetail24hrList()).Select(x => x.RetailNo));
            var near = await r.GetRetailList("25.0460", "121.5170", "");
            Assert.Equal("R002", near[0].RetailNo);
            // Checks that the distances are in ascending order by comparing them with a sorted
            // copy.
            Assert.Equal(near.Select(x => double.Parse(x.Distance)).OrderBy(d => d), near.Select(x => double.Parse(x.Distance)));
            Assert.Equal(new[] { "R004", "R005" }, (await r.GetRetailList("", "", "A02")).Select(x => x.RetailNo));
            var info = await r.GetRetailinfo("R004", "", "");
            Assert.Equal(("板橋門市", "02-2960-4005"), (info.RetailNameTW, info.Fax));
            // A null Tel in JSON deserializes to an empty string.
            Assert.Equal("", Newtonsoft.Json.JsonConvert.DeserializeObject<ResultForB2C<Retail>>("{\"rCode\":\"0000\",\"d\":{\"RetailNo\":\"R009\",\"Tel\":null}}").d.Tel);
        }

        [Fact]
        public async Task PromotionsAndBannersFollowProductDateAndDraws()
        {
            string account = (await Register("D123456789", "pass01", "d@mail.example")).MemberData.Account;
            // Android gets 101 and 102, while iOS also gets 103.
            Assert.Equal(new[] { 101, 102 }, (await LionPromoteRespository.GetValidPromotions(DateTime.Now, EnumProductNumber.Reservation_Android, account)).Select(p => p.PromotionID));
            Assert.Equal(new[] { 101, 102, 103 }, (await LionPromoteRespository.GetValidPromotions(DateTime.Now, EnumProductNumber.Reservation_IOS, "")).Select(p => p.PromotionID));

            // The first join returns "1", and joining the same promotion again does not.
            Assert.Equal("1", (await LionPromoteRespository.PutPromotionAccuntNo("101", account)).Data);
            Assert.NotEqual("1", (await LionPromoteRespository.PutPromotionAccuntNo("101", account)).Data);
            var joined = (await LionPromoteRespository.GetValidPromotions(DateTime.Now, EnumProductNumber.Reservation_Android, account)).Single(p => p.PromotionID == 101);
            Assert.Equal((true, "參加活動"), (joined.IsParticipated, joined.ButtonStatus.CanParticipate));
            Assert.Equal(1, (await LionPromoteRespository.CheckHasSentEmail(account, "112001")).Data);

            // Banners depend on the product and on the third argument: "3" gives 1 and 2, "6"
            // gives 3, and iOS adds 4.
            Assert.Equal(new[] { 1, 2 }, (await LionPromoteRespository.GetBanner(DateTime.Today, EnumProductNumber.Reservation_Android, "3")).Select(b => b.BannerID));
            Assert.Equal(new[] { 3 }, (await LionPromoteRespository.GetBanner(DateTime.Today, EnumProductNumber.Reservation_Android, "6")).Select(b => b.BannerID));
            Assert.Equal(new[] { 1, 2, 4 }, (await LionPromoteRespository.GetBanner(DateTime.Today, EnumProductNumber.Reservation_IOS, "3")).Select(b => b.BannerID));
        }

        [Fact]
        public async Task AppNoticesVersionsTextsAndFeedback()
        {
            var n = new NorriMexAppRepository();
            // Android has no break notice, so the call returns null.
            Assert.Null(await n.GetAppBreakNotice(EnumProductNumber.Reservation_Android));
            var notice = await n.GetAppBreakNotice(EnumProductNumber.Reservation_IOS);
            Assert.True(notice.HasBreakNotice);
            Assert.True(await n.UpdateAppBreakNotice(notice.ID, 1));
            // Updating a notice ID that does not exist fails.
            Assert.False(await n.UpdateAppBreakNotice(notice.ID + 1, 1));

            // Version 1.9 gets a forced pop-up of type "1", 2.0.5 gets type "0", and 2.1 gets no
            // pop-up.
            var forced = await n.CheckVersionNo(EnumProductNumber.Reservation_IOS, "1.9");
            Assert.Equal((true, "1"), (forced.HasPopAlert, forced.UpdateAlertType));
            Assert.Equal("0", (await n.CheckVersionNo(EnumProductNumber.Reservation_IOS, "2.0.5")).UpdateAlertType);
            Assert.False((await n.CheckVersionNo(EnumProductNumber.Reservation_IOS, "2.1")).HasPopAlert);

            Assert.Equal(new[] { 1, 3 }, (await n.GetRecommandApps(EnumProductNumber.Reservation_IOS)).Select(a => a.AppID));
            Assert.Contains("信用卡", await n.GetProductsControlText(EnumProductNumber.Reservation_Android, "付款說明"));
            Assert.EndsWith("版本 1.2</p>", await n.GetProductsControlText(EnumProductNumber.Reservation_Android, 2, true));

            var m = new LionMemberRepository();
            Assert.Equal(4, (await m.GetInquiryType()).Count);
            Assert.Contains((await m.FunGetGetInfo())[0].SubGeos, g => g.ID == "TW");
            Assert.True(await m.FunSetInsertContact("王大明", "0912345678", "e@mail.example", "台北", "1", "11", "想詢問行李規定"));
            // The same contact with category "9" instead of "1" is rejected.
            Assert.False(await m.FunSetInsertContact("王大明", "0912345678", "e@mail.example", "台北", "9", "11", "想詢問行李規定"));
        }
    }
}
