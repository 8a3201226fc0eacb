/*
 * Wraps flight and order web endpoints as async helpers that each return the raw response body as
 * a string, leaving parsing to callers. The POST helpers serialize a PreOrder or PostOrder into a
 * UTF-8 JSON body. Most GET helpers serialize a parameter object to JSON and append it after a
 * jsonString= query key, while the sales lookup uses plain query pairs. Each call creates its own
 * HttpClient, and no state is shared between calls beyond the static endpoint strings. The POST
 * helpers return the body whatever the status, while the GET helpers return null on a non-success
 * status or a failure while reading.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using System.Net.Http;
using System.IO;
using System.Threading.Tasks;


namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// Holds static helpers plus one instance method, and none of them depends on another having
    /// run first.
    /// </summary>
    public class FlightOrderAPI
    {
        /// <summary>
        /// These strings are fixed once, when the class is first used, so Domain.FlightDomain must
        /// already hold its final value by then; "api/..." is joined to it with no separator added.
        /// </summary>
        private static string SetTktWebOrderLogURL = Domain.FlightDomain + "api/setTktWebOrderLog";
        private static string SetTktWebOrderURL = Domain.FlightDomain + "api/setTktWebOrder";
        /// <summary>
        /// The endpoints ending in jsonString= expect a serialized JSON object appended directly
        /// after the equals sign.
        /// </summary>
        private static string GetTicketRuleURL = Domain.FlightDomain + "api/getTicketRule?jsonString=";
        private static string GetTktWebOrderListURL = Domain.FlightDomain + "api/getTktWebOrderList?jsonString=";
        private static string GetTktWebOrderURL = Domain.FlightDomain + "api/getTktWebOrder?jsonString=";
        private static string SendmailURL = Domain.FlightDomain + "api/sendmail?jsonString=";
        private static string GetAddAmtURL = Domain.FlightDomain + "api/getAddAmt";
        /// <summary>
        /// This is the only endpoint built from Domain.OrderDomain rather than Domain.FlightDomain.
        /// </summary>
        private static string GetAppOrderSalesURL = Domain.OrderDomain + "api/getAppOrderSales";
        /// <summary>
        /// Posts the PreOrder as JSON and returns the body text without checking the status code,
        /// so an error response body comes back as if it were a result. Exceptions from posting or
        /// reading reach the caller.
        /// </summary>
        public static async Task<string> FUNsetTktWebOrderLog(PreOrder p) {
            StreamReader reader = null;
            string st = null;
            string setTktWebOrderLogURL = SetTktWebOrderLogURL;
            HttpClient httpClient = new HttpClient();
            HttpRequestMessage requestMessage = new HttpRequestMessage();
            // Only the request message's Content is passed to PostAsync, and the message object
            // itself is never sent.
            requestMessage.Content = new StringContent(JsonConvert.SerializeObject(p), Encoding.UTF8, "application/json");
            var response = await httpClient.PostAsync(setTktWebOrderLogURL,requestMessage.Content);
            using (Stream responseStream = await response.Content.ReadAsStreamAsync())
            {
                using (reader = new StreamReader(responseStream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
        /// <summary>
        /// Follows the same flow as FUNsetTktWebOrderLog, but sends a PostOrder to the order
        /// endpoint and returns its body unchecked.
        /// </summary>
        public static async Task<string> FUNsetTktWebOrder(PostOrder p)
        {
            StreamReader reader = null;
            string st = null;
            string setTktWebOrderURL = SetTktWebOrderURL;
            HttpClient httpClient = new HttpClient();
            HttpRequestMessage requestMessage = new HttpRequestMessage();
            requestMessage.Content = new StringContent(JsonConvert.SerializeObject(p), Encoding.UTF8, "application/json");
            var response = await httpClient.PostAsync(setTktWebOrderURL, requestMessage.Content);
            using (Stream responseStream = await response.Content.ReadAsStreamAsync())
            {
                using (reader = new StreamReader(responseStream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
        /// <summary>
        /// Packs the five values into a TicketRuleParams, serializes it and appends the JSON text
        /// to the URL as produced, without escaping. The resulting body is returned, or null on
        /// failure.
        /// </summary>
        public static async Task<string> FUNGetTicketRule(string webcurr, string cultureID, string prodno, string prcno, string webCode)
        {
            StreamReader reader = null;
            string getTicketRuleURL = GetTicketRuleURL;
            TicketRuleParams<string, string, string, string, string> c = new TicketRuleParams<string, string, string, string, string>(webcurr, cultureID, prodno, prcno, webCode);
            getTicketRuleURL += JsonConvert.SerializeObject(c);
            HttpClient httpClient = new HttpClient();
            // The request runs before the try block, so a network failure throws to the caller;
            // only a failure while reading the content is turned into null.
            var response = await httpClient.GetAsync(getTicketRuleURL);
            try
            {
                // A non-success status skips reading and falls through to return null.
                if (response.IsSuccessStatusCode)
                {
                    using (Stream reponseStream = await response.Content.ReadAsStreamAsync())
                    {
                        using (reader = new StreamReader(reponseStream))
                        {
                            return await reader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Follows the same pattern as FUNGetTicketRule. page and pageCap are serialized as JSON
        /// numbers, and the constant "A3" is always sent as the sixth parameter.
        /// </summary>
        public static async Task<string> FUNGetTktWebOrderList(string idno, int page, int pageCap, string fdate, string tdate)
        {
            StreamReader reader = null;
            string getTktWebOrderListURL = GetTktWebOrderListURL;
            TktWebOrderListParams<string, int, int, string, string, string> c = new TktWebOrderListParams<string, int, int, string, string, string>(idno, page, pageCap, fdate, tdate, "A3");
            getTktWebOrderListURL += JsonConvert.SerializeObject(c);
            HttpClient httpClient = new HttpClient();
            var response = await httpClient.GetAsync(getTktWebOrderListURL);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        using (reader = new StreamReader(responseStream))
                        {
                            return await reader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Unlike the other helpers, this is an instance method, so callers need a FlightOrderAPI
        /// object even though it reads no instance state.
        /// </summary>
        public async Task<string> FUNGetTktWebOrder(string wtYear, string wtOrdr, string idno, string cultureID)
        {
            StreamReader reader = null;
            string getTktWebOrderURL = GetTktWebOrderURL;
            // The four values are serialized in this order into the jsonString query value.
            TktWebOrderParams<string, string, string, string> c = new TktWebOrderParams<string, string, string, string>(wtYear, wtOrdr, idno, cultureID);
            getTktWebOrderURL += JsonConvert.SerializeObject(c);
            HttpClient httpClient = new HttpClient();
            var response = await httpClient.GetAsync(getTktWebOrderURL);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        using (reader = new StreamReader(responseStream))
                        {
                            return await reader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Uses the same GET-and-read pattern as FUNGetTicketRule, returning the mail endpoint's
        /// body, or null on a non-success status or a read failure.
        /// </summary>
        public static async Task<string> FUNSendemail(string wtYear, string wtOrdr, string cultureID, string webcurr, string webCode)
        {
            StreamReader reader = null;
            string sendmailURL = SendmailURL;
            // SendmailParams receives webcurr before cultureID, the reverse of this method's
            // parameter order, so the positions here set the JSON layout.
            SendmailParams<string, string, string, string, string> d = new SendmailParams<string, string, string, string, string>(wtYear, wtOrdr, webcurr, cultureID, webCode);
            sendmailURL += JsonConvert.SerializeObject(d);
            HttpClient httpClient = new HttpClient();
            var response = await httpClient.GetAsync(sendmailURL);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        using (reader = new StreamReader(responseStream))
                        {
                            return await reader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }        
        /// <summary>
        /// Builds a plain query string by concatenation. prof and idno are inserted without
        /// escaping, so a value containing &amp; or = changes the query that is sent.
        /// </summary>
        public static async Task<string> FUNGetAppOrderSales(string prof, string idno)
        {
            StreamReader reader = null;
            // For example, prof "X" and idno "1" give GetAppOrderSalesURL followed by
            // "?prof=X&idno=1".
            string getAppOrderSalesURL = GetAppOrderSalesURL + "?prof=" + prof + "&idno=" + idno;
            HttpClient httpClient = new HttpClient();
            var response = await httpClient.GetAsync(getAppOrderSalesURL);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                    {
                        using (reader = new StreamReader(responseStream))
                        {
                            return await reader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Follows the same POST pattern as FUNsetTktWebOrderLog, sending a PreOrder to the
        /// add-amount endpoint. It returns that endpoint's body without a status check, and
        /// exceptions reach the caller.
        /// </summary>
        public static async Task<string> FUNGetAddAmt(PreOrder preoder)
        {
            StreamReader reader = null;
            string getAddAmtURL = GetAddAmtURL;
            HttpClient httpClient = new HttpClient();
            HttpRequestMessage requestMessage = new HttpRequestMessage();
            requestMessage.Content = new StringContent(JsonConvert.SerializeObject(preoder),Encoding.UTF8, "application/json");
            var response = await httpClient.PostAsync(getAddAmtURL,requestMessage.Content);
            using (Stream responseStream = await response.Content.ReadAsStreamAsync())
            {
                using (reader = new StreamReader(responseStream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
