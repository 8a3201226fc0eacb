/*
 * Wraps the member-service and geo-info HTTP endpoints as static async calls, each returning the
 * raw response body as a string. The GET calls (login, member detail, geo info) put their
 * arguments in the query string and read the body only on a success status. The POST calls
 * (forgotten password, password change, registration, e-mail validation) serialize a parameter
 * object to UTF-8 JSON and return whatever body comes back. Every call creates its own HttpClient,
 * and the only shared state is the set of static endpoint URLs. AddMember looks up the caller's IP
 * through LionIpAPI before it builds its request.
 */
using System;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

using System.IO;


namespace Com.BrinoNex.FlightTicket.Model
{
    public class LionMemberAPI
    {

        //登入
        public async static Task<string> GetLogin(string encryptAccount, string encrypt_shaPassword)
        {
            StringBuilder APIGetParam = new StringBuilder();
            // For account "A" and password "P" the query becomes
            // "sAccount=A&sPwd=P&sAgent=&sWebConn=", so the agent and web-connection fields are
            // sent empty.
            APIGetParam.Append("sAccount=" + encryptAccount);
            APIGetParam.Append("&sPwd=" + encrypt_shaPassword);
            APIGetParam.Append("&sAgent=");
            APIGetParam.Append("&sWebConn=");

            // The query already starts with "sAccount=", so TrimStart('&') leaves it unchanged.
            String result = Domain.MemberDomain + "api/getLoginMember?" + APIGetParam.ToString().TrimStart('&');
            System.Net.Http.HttpClient httpClient = new HttpClient();
            // The request is sent outside the try block, so connection or timeout exceptions reach
            // the caller; only errors while reading the body are caught.
            HttpResponseMessage r = await httpClient.GetAsync(result);
            try
            {
                if (r.IsSuccessStatusCode)
                {
                    using (var stream = await r.Content.ReadAsStreamAsync())
                    using (var reader = new StreamReader(stream))
                    {
                        return await reader.ReadToEndAsync();
                    }
                }
                else { return string.Empty; }
            }
            catch { }
            // Reached only when reading the body throws, so the caller sees the same empty string
            // as for a failed status.
            return string.Empty;
        }

        //會員驗證
        private static string GetLoginMemberURL = Domain.MemberDomain + "api/getLoginMember";
        /// <summary>
        /// These URLs are built once, when the class is first initialized, so later changes to the
        /// Domain values do not affect them.
        /// </summary>
        private static string GetMemberDetailURL = Domain.MemberDomain + "api/getMemberDetail";
        private static string GetNewCustPswdURL = Domain.MemberDomain + "api/GetNewCustPswd";
        private static string PostEditPasswordURL = Domain.MemberDomain + "api/postEditPassword";
        private static string PostAddMemberURL = Domain.MemberDomain + "api/postAddMember";
        private static string PostEmailValidateURL = Domain.MemberDomain + "api/postEmailValidate";
        private static string GeoInfoURL = Domain.InfoDomain + "api/GeoInfo";

        public async static Task<string> GetMemberDetail(string encryptAccount)
        {
            // The account is appended as the only query parameter, giving MemberDomain +
            // "api/getMemberDetail?sAccount=" + account.
            string apiurl = GetMemberDetailURL + "?sAccount=" + encryptAccount;
            System.Net.Http.HttpClient httpClient = new HttpClient();
            HttpResponseMessage response = await httpClient.GetAsync(apiurl);

            try
            {
                if (response.IsSuccessStatusCode)
                {
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    using (var reader = new StreamReader(stream))
                    {
                        return await reader.ReadToEndAsync();
                    }
                }
            }
            catch { }
            // Returns null for both a non-success status and a failed read, unlike GetLogin, which
            // returns an empty string in those cases.
            return null;
        }

        //忘記密碼
        public async static Task<string> GetNewCustPassword(string encryptAccount, string encryptEmail)
        {
            string apiurl = GetNewCustPswdURL;

            // The values are positional: account, e-mail, an empty field, "TW", "B2C" and true;
            // the JSON field names come from the NewCustPswdParams type, so their order must match
            // its constructor.
            NewCustPswdParams<string, string, string, string, string, Boolean> data = new
                NewCustPswdParams<string, string, string, string, string, bool>
                  (encryptAccount, encryptEmail, "", "TW", "B2C", true);

            // The POST methods share this pattern: serialize, post, then return the body without
            // checking the status code, so an error body is returned like a success.
            using (var httpClient = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Post, apiurl))
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
                // PostAsync is given only request.Content; the HttpRequestMessage itself is never
                // sent and serves here only to hold and dispose that content.
                var response = await httpClient.PostAsync(apiurl, request.Content);
                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    string strresult = null;

                    using (var reader = new StreamReader(stream))
                    {
                        // The body is read synchronously inside the async method, so the thread
                        // blocks until the stream ends.
                        strresult = reader.ReadToEnd();
                    }
                    return strresult;
                }

            }
        }

        //變更密碼
        public async static Task<string> UpdatePassword(string encryptAccount, string encryptPassword, string encryptPassword_new)
        {
            // The arguments go in positional order (account, current password, new password),
            // which must match the EditPasswordParams constructor for the JSON fields to line up.
            EditPasswordParams<string, string, string> data = new
                EditPasswordParams<string, string, string>
                  (encryptAccount, encryptPassword, encryptPassword_new);

            string apiurl = PostEditPasswordURL;

            using (var httpClient = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Post, apiurl))
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(apiurl, request.Content);

                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    string strresult = null;

                    using (var reader = new StreamReader(stream))
                    {
                        strresult = reader.ReadToEnd();
                    }
                    return strresult;
                }

            }
        }

        //新增會員
        public async static Task<string> AddMember(string encryptAccount, string encryptPassword, string encryptEMail, string CName, string EFirstName, string ELastName, string Country, string Birthday,
            string Sex, string Mtel)
        {
            // Only the fields set below are assigned; any other MemberDetail members keep their
            // defaults when serialized.
            MemberDetail data = new MemberDetail();
            data.Account = encryptAccount;
            data.Password = encryptPassword;
            data.EMail = encryptEMail;
            data.CName = CName;
            data.Birthday = Birthday;
            data.Sex = Sex;
            data.Phone = Mtel;
            data.EFirstName = EFirstName;
            data.ELastName = ELastName;
            data.Country = Country;
            // Agent and Eman are sent as empty strings and WebCode as 1 on every registration.
            data.Agent = "";

            data.Eman = string.Empty;
            // The IP lookup is awaited before the JSON is built, so registration does not start
            // until it completes.
            data.IP = await LionIpAPI.GetIP();
            data.WebCode = 1;

            string apiurl = PostAddMemberURL;

            using (var httpClient = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Post, apiurl))
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(apiurl, request.Content);

                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    string strresult = null;

                    using (var reader = new StreamReader(stream))
                    {
                        strresult = reader.ReadToEnd();
                    }
                    return strresult;
                }
            }
        }

        //email認證
        public async static Task<string> postEmailValidate(string encryptAccount, string encryptEMail)
        {

            // The account comes first and the e-mail second, matching the EmailValidateParams
            // constructor order.
            EmailValidateParams<string, string> data = new
                    EmailValidateParams<string, string>
                          (encryptAccount, encryptEMail);

            string apiurl = PostEmailValidateURL;
            using (var httpClient = new HttpClient())
            using (var request = new HttpRequestMessage(HttpMethod.Post, apiurl))
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(apiurl, request.Content);

                using (var stream = await response.Content.ReadAsStreamAsync())
                {
                    string strresult = null;

                    using (var reader = new StreamReader(stream))
                    {
                        strresult = reader.ReadToEnd();
                    }
                    return strresult;
                }

            }
        }


        /// <summary>
        /// Fetches geo information from the info domain with no parameters and returns the body, or
        /// null on a non-success status or a failed read.
        /// </summary>
        public async static Task<string> FunGetGetInfo()
        {
            String result = LionMemberAPI.GeoInfoURL;
            System.Net.Http.HttpClient httpClient = new HttpClient();
            // As in the other GET calls, exceptions from sending the request are not caught here.
            HttpResponseMessage r = await httpClient.GetAsync(result);

            try
            {
                if (r.IsSuccessStatusCode)
                {
                    using (var stream = await r.Content.ReadAsStreamAsync())
                    using (var reader = new StreamReader(stream))
                    {
                        return await reader.ReadToEndAsync();
                    }
                }
            }
            catch { }
            return null;
        }

    }
}
