/*
 * Sends contact-form entries and order messages as JSON POSTs to endpoints under
 * Domain.OldLionDomain, and fetches inquiry types by GET from Domain.InfoDomain. Each method
 * builds its own HttpClient and hands back the raw response body as a string for the caller to
 * parse. InsertContact awaits LionIpAPI.GetIP before sending, so the posted JSON carries the
 * caller's IP along with fixed web code and country tags.
 */
using System;
using System.Threading.Tasks;
using Com.BrinoNex.FlightTicket.Model;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using System.IO;

namespace Com.BrinoNex.FlightTicket.Model
{
	public class LionContactAPI
	{
		/// <summary>
		/// URLs are put together once, when the type is first used, from the Domain base addresses.
		/// </summary>
		private static string PostContactURL = Domain.OldLionDomain + "api/postContact";
		private static string PostSendMsgURL = Domain.OldLionDomain + "memberAPI/postSendMsg";

		private static string InquiryTypeURL = Domain.InfoDomain + "api/InquiryType";

		/// <summary>
		/// 寫入聯絡我們
		/// </summary>
		public static async Task<string> InsertContact(string Name,
													   string Tel,
													   string Email,
													   string Loc,
													   string Ckind1,
													   string Ckind2,
													   string Desc)
		{

			Contact con = new Contact()
			{
				Name = Name,
				Tel = Tel,
				Email = Email,
				Loc = Loc,
				Ckind1 = Ckind1,
				Ckind2 = Ckind2,
				Desc = Desc
			};

			// The IP lookup is awaited first so the serialized Contact already includes it.
			con.IP = await LionIpAPI.GetIP();
			con.WebCode = "B2C";
			con.WebCountry = "TW";

			var url = PostContactURL;

			var client = new HttpClient();

			var httpreq = new HttpRequestMessage(HttpMethod.Post, url);

			httpreq.Content = new StringContent(JsonConvert.SerializeObject(con), Encoding.UTF8, "application/json");

			// The body is read whatever the status code, so an error response also comes back as
			// text.
			var response = await client.PostAsync(url, httpreq.Content);

			Stream webstream = await response.Content.ReadAsStreamAsync();

			string Get = null;

			using (var reader = new StreamReader(webstream)) {
				Get = reader.ReadToEnd();
			}
			return Get;
		}

		public async static Task<string> AddSendMsg(string sMsgYear,
													   string sMsgOrder,
													   string sMessage,
													   string encryptIdno)
		{
			SendMsg con = new SendMsg()
			{
				sMsgYear = sMsgYear,
				sMsgOrder = sMsgOrder,
				sMessage = sMessage,
				sIdno = encryptIdno,
				sWebCountry = "TW"
			};


			var url = PostSendMsgURL;

			var client = new HttpClient();

			var httpreq = new HttpRequestMessage(HttpMethod.Post, url);

			httpreq.Content = new StringContent(JsonConvert.SerializeObject(con), Encoding.UTF8, "application/json");

			var response = await client.PostAsync(url, httpreq.Content);

			Stream webstream = await response.Content.ReadAsStreamAsync();

			string Get = null;

			using (var reader = new StreamReader(webstream))
			{
				Get = reader.ReadToEnd();
			}
			return Get;
		}

		public async static Task<string> GetInquiryType()
		{
			var url = InquiryTypeURL;
			var client = new HttpClient();

			// A failure in the GET itself is outside the try and reaches the caller.
			var response = await client.GetAsync(url);

			try {
				// A non-success status or any exception while reading yields an empty string.
				if (response.IsSuccessStatusCode) {
					using (Stream receiveStream = await response.Content.ReadAsStreamAsync()) {
						using (StreamReader readStream = new StreamReader(receiveStream)) {
							return await readStream.ReadToEndAsync();
						}
					}
				}
			} catch {
			}
			return "";
		}
	}
}
