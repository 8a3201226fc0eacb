/*
 * Asks a remote endpoint for the caller's IP address and returns it as a string. GetIP sends a GET
 * to the getRemoteIP path under Domain.OldLionDomain, reads the body as text, deserializes it into
 * a LionIpAPI instance and returns its ip property. A non-success status or any error while
 * reading or parsing gives null.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using System.IO;
using System.Threading.Tasks;

namespace Com.BrinoNex.FlightTicket.Model
{
    public class LionIpAPI
    {
        public string ip { get; set; }
        private static string GetRemoteIPURL = Domain.OldLionDomain + "api/getRemoteIP";
        public async static Task<string> GetIP()
        {
            var Path = GetRemoteIPURL;
            var httpClient = new HttpClient();
            // An exception from sending the request is thrown here, before the try block, so it
            // reaches the awaiting caller instead of becoming null.
            var response = await httpClient.GetAsync(Path);
            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            string Result = await reader.ReadToEndAsync();
                            LionIpAPI content;
                            content = JsonConvert.DeserializeObject<LionIpAPI>(Result);
                            // A body of literal null deserializes to null, so this dereference
                            // throws and the empty catch turns that into a null result.
                            return content.ip;
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }


    }
}
