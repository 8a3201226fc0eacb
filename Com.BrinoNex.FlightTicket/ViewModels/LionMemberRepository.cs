/*
 * Wraps the member and contact services: each async method awaits a JSON string from LionMemberAPI
 * or LionContactAPI, deserializes it with Newtonsoft.Json into a result envelope and hands back
 * the payload. The member calls copy the envelope's result code into ErrCode, and a few write
 * ErrMsg, so these fields describe the last call that wrote them rather than a particular request;
 * read them right after the call you care about. Login also strips symbols from the English name
 * fields and may request a verification mail. CheckAddMemberVerification validates sign-up input
 * locally, using isIdentificationId, ToNarrow and ConvertStringToDateTime, without calling any
 * service.
 */
using Com.BrinoNex.FlightTicket.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    /// <summary>
    /// 燈塔專案
    /// </summary>
    public class LionMemberRepository
    {
        public int TotleCount;
        /// <summary>
        /// Overwritten by GetLogin, GetMemberDetail, GetNewCustPassword, UpdatePassword, AddMember
        /// and SendAddMemberEmailValidate; FunGetGetInfo and the two contact methods never touch
        /// it.
        /// </summary>
        public string ErrCode = "";
        /// <summary>
        /// Written only by GetNewCustPassword and by the exception paths of FunSetInsertContact and
        /// GetInquiryType, so other calls leave earlier text in place.
        /// </summary>
        public string ErrMsg = "";

        #region 會員登入+登入錯誤■
        /// <summary>
        /// 燈塔專案一API 會員登入
        /// </summary>
        /// <param name="encryptAccount">雙hash的會員帳號</param>
        /// <param name="encrypt_shaPassword">單hash的密碼</param>
        /// <param name="IsSendEmail">是否發送信件</param>
        /// <returns></returns>
        public async Task<Member> GetLogin(string encryptAccount, string encrypt_shaPassword, bool IsSendEmail = true)
        {
            var str = await LionMemberAPI.GetLogin(encryptAccount, encrypt_shaPassword);
            // The envelope carries rCode beside the payload d; ErrCode is set before any payload
            // check, so it is available even when d comes back null.
            var result = JsonConvert.DeserializeObject<ResultForB2C<Member>>(str);
            //紀錄錯誤代碼 (0000 代表正確)
            this.ErrCode = result.rCode;
            if (result.d != null && result.d.MemberData != null)
            {

                // Name fields are cleaned on every successful login before the member is returned,
                // so callers always see letters and digits only.
                result.d.MemberData.ELastName = ReplaceSpecialSymbol(result.d.MemberData.ELastName);
                result.d.MemberData.EFirstName = ReplaceSpecialSymbol(result.d.MemberData.EFirstName);
            }
            // Status 4 marks a member who still needs a verification mail. Passing IsSendEmail =
            // false lets a caller log in without sending another mail; without member data there is
            // no address to send it to.
            if (result.d != null && result.d.MemberData != null && result.d.Status == 4 && IsSendEmail)
            {
                //需要發送驗證信
                await LionMemberAPI.postEmailValidate(encryptAccount, result.d.MemberData.EMail);
            }
            // May be null when the service returns no payload; ErrCode then holds the reason.
            return result.d;
        }

        public string ReplaceSpecialSymbol(string replacestring)
        {
            // \W together with _ matches every run of non-word characters and underscores, and
            // each matched run is removed, e.g. "O'Neil-Smith_Jr" becomes "ONeilSmithJr". \W is
            // Unicode-aware, so CJK characters are kept.
            MatchCollection mc = Regex.Matches(replacestring, @"[\W_]+");
            foreach (Match match in mc)
            {
                replacestring = replacestring.Replace(match.Value, "");
            }
            return replacestring;
        }
        #endregion

        #region 讀取會員登入資料■
        /// <summary>
        /// 燈塔專案一API 讀取會員登入資料
        /// </summary>
        /// <param name="encryptAccount">雙hash的會員帳號</param>
        /// <returns></returns>
        public async Task<MemberDetail> GetMemberDetail(string encryptAccount)
        {
            var str = await LionMemberAPI.GetMemberDetail(encryptAccount);
            var result = JsonConvert.DeserializeObject<ResultForB2C<MemberDetail>>(str);
            //紀錄錯誤代碼 (0000 代表正確)
            this.ErrCode = result.rCode;
            return result.d;
        }
        #endregion

        #region 產生新的隨機密碼，需要搭配寄發EMail■
        /// <summary>
        /// 燈塔專案一API 產生新的隨機密碼，需要搭配寄發EMail
        /// </summary>
        /// <param name="encryptAccount"></param>
        /// <param name="encryptEmail"></param>
        /// <returns></returns>
        public async Task<bool> GetNewCustPassword(string encryptAccount, string encryptEmail)
        {
            var str = await LionMemberAPI.GetNewCustPassword(encryptAccount, encryptEmail);
            // This endpoint answers with a different envelope whose RCode and RMsg are copied into
            // both error fields.
            var result = JsonConvert.DeserializeObject<ResultForMemeberPsd>(str);
            //紀錄錯誤代碼 (0000 代表正確)
            this.ErrCode = result.RCode;
            this.ErrMsg = result.RMsg;
            // Success is decided by the code alone, and only the exact string "0000" counts.
            if (result.RCode == "0000")
            { return true; }
            return false;
        }
        #endregion

        #region 直接修改密碼■
        /// <summary>
        /// 燈塔專案一API 直接修改密碼
        /// </summary>
        /// <param name="encryptAccount"></param>
        /// <param name="encryptPassword"></param>
        /// <param name="encryptPassword_new"></param>
        /// <returns></returns>
        public async Task<bool> UpdatePassword(string encryptAccount, string encryptPassword, string encryptPassword_new)
        {
            var str = await LionMemberAPI.UpdatePassword(encryptAccount, encryptPassword, encryptPassword_new);
            // The returned boolean is the payload d, not a test of rCode, so check ErrCode as well
            // when the two may disagree.
            var result = JsonConvert.DeserializeObject<ResultForB2C<bool>>(str);
            //紀錄錯誤代碼 (0000 代表正確)
            this.ErrCode = result.rCode;
            return result.d;
        }
        #endregion

        #region 新增會員■
        /// <summary>
        /// 燈塔專案一API 新增會員
        /// </summary>
        /// <param name="encryptAccount"></param>
        /// <param name="encryptPassword"></param>
        /// <param name="encryptEMail"></param>
        /// <param name="CName"></param>
        /// <param name="EFirstName"></param>
        /// <param name="ELastName"></param>
        /// <param name="Country"></param>
        /// <param name="Birthday"></param>
        /// <param name="Sex"></param>
        /// <param name="Mtel"></param>
        /// <returns></returns>
        public async Task<bool> AddMember(string encryptAccount, string encryptPassword, string encryptEMail, string CName, string EFirstName, string ELastName, string Country, string Birthday, string Sex, string Mtel)
        {
            var str = await LionMemberAPI.AddMember(encryptAccount, encryptPassword, encryptEMail, CName, EFirstName, ELastName, Country, Birthday, Sex, Mtel);
            var result = JsonConvert.DeserializeObject<ResultForB2C<bool>>(str);
            //紀錄錯誤代碼 (0000 代表正確)
            this.ErrCode = result.rCode;
            return result.d;
        }
        #endregion

        #region 申請Email驗證信件■
        /// <summary>
        /// 燈塔專案一API 申請email驗證信件
        /// </summary>
        /// <param name="encryptAccount"></param>
        /// <param name="encryptEmail"></param>
        /// <returns></returns>
        public async Task<bool> SendAddMemberEmailValidate(string encryptAccount, string encryptEmail)
        {
            // Same endpoint GetLogin uses for status-4 members; here the result is parsed and
            // reported instead of ignored.
            var str = await LionMemberAPI.postEmailValidate(encryptAccount, encryptEmail);
            var result = JsonConvert.DeserializeObject<ResultForB2C<bool>>(str);
            //紀錄錯誤代碼 (0000 代表正確)
            this.ErrCode = result.rCode;
            return result.d;
        }
        #endregion

        #region 檢查會員資料是否填寫正確(bool?日期，null為正確)■
        /// <summary>
        /// 檢查會員資料是否填寫正確
        /// </summary>
        /// <param name="Account">帳號：會員帳號，需為身分證號或護照號碼</param>
        /// <param name="Password">密碼：長度為4~10個英數字</param>
        /// <param name="CheckPassword">確認密碼：必需與密碼相同</param>
        /// <param name="EMail">Email：需為正確之email格式</param>
        /// <param name="CName">中文姓名：限填繁體中文，最多20字</param>
        /// <param name="EFirstName">英文名：最多30字</param>
        /// <param name="ELastName">英文姓：最多20字</param>
        /// <param name="Country">國籍</param>
        /// <param name="Birthday">出生年月日：格式為YYYYMMDD</param>
        /// <param name="Sex">性別：M為男生／F為女生</param>
        /// <param name="Mtel">聯絡電話(手機)：需為正確之手機格式</param>
        /// <returns></returns>
        public string CheckAddMemberVerification(string Account, string Password, string CheckPassword, string EMail, string CName, 
            string EFirstName, string ELastName, string Country, string Birthday, string Sex, string Mtel)
        {
            #region ◆帳號：會員帳號，需為身分證號或護照號碼
            // Checks run in a fixed order and the first failure's message is returned, so a form
            // with several errors reports only the earliest one. A null result means every check
            // passed.
            if (string.IsNullOrWhiteSpace(Account)) { return "會員帳號未輸入"; }
            // Only the exact, case-sensitive code "TW" takes the stricter national-ID path; every
            // other value, including null, is treated as a passport number.
            if (Country == "TW")
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(Account, "^[A-Za-z0-9]+$")) { return "會員帳號只能包括英文字母和數字"; }
                if (Account.Length > 20 || Account.Length < 6) { return "會員帳號請輸入長度介於 6 和 20 之間的字串"; }
                if (!System.Text.RegularExpressions.Regex.IsMatch(Account.Substring(0, 1), "^[A-Za-z]+$")) { return "會員帳號請輸入正確的身分證號"; }
                // The length check above guarantees index 1 exists; the second character must be 1
                // or 2, which the sex check later relies on.
                if (Account.Substring(1, 1) != "1" && Account.Substring(1, 1) != "2") { return "會員帳號請輸入正確的身分證號"; }
                // Lowercase letters were accepted by the regex above; isIdentificationId
                // upper-cases before computing, and it demands exactly 10 characters, narrower
                // than the 6 to 20 just allowed.
                if (!isIdentificationId(Account)) { return "會員帳號請輸入正確的身分證號"; }
            }
            else
            {
                // Non-TW accounts only need to be 6 to 20 ASCII letters or digits.
                if (System.Text.RegularExpressions.Regex.IsMatch(Account, "^[A-Za-z0-9]+$"))
                {
                    if (Account.Length > 20 || Account.Length < 6) { return "會員帳號請輸入長度介於 6 和 20 之間的字串"; }
                }
                else
                {
                    return "會員帳號只能包括英文字母和數字";
                }
            }
            #endregion

            #region ◆密碼：長度為4~10個英數字、且必須介於0-9a-zA-Z而且不允許有底線
            if (string.IsNullOrWhiteSpace(Password)) { return "自訂密碼未輸入"; }
            // Length is checked before content, so "ab" reports the length message even though its
            // characters are valid.
            if (Password.Length > 10 || Password.Length < 4) { return "自訂密碼請輸入長度介於 4 和 10 之間的字串"; }
            if (!System.Text.RegularExpressions.Regex.IsMatch(Password, "^[A-Za-z0-9]+$") || !System.Text.RegularExpressions.Regex.IsMatch(Password, @"^\w+$")) { return "自訂密碼只能包括英文字母和數字"; }
            #endregion

            #region ◆確認密碼：必需與密碼相同
            if (string.IsNullOrWhiteSpace(CheckPassword)) { return "確認密碼未輸入"; }
            if (Password != CheckPassword) { return "自訂密碼與確認密碼不符"; }
            #endregion

            #region ◆中文姓名：台灣國籍、限填繁體中文，最多20字
            // Narrowing happens for every country, but the name is only checked for TW; full-width
            // Latin letters become ASCII here and then fail the CJK range below, e.g. "王ＡＢ"
            // becomes "王AB" and is rejected.
            CName = ToNarrow(CName);
            if (Country == "TW")
            {
                if (string.IsNullOrWhiteSpace(CName)) { return "中文姓名未輸入"; }
                if (CName.Length > 20) { return "中文姓名請輸入長度介於 1 和 20 之間的字串"; }
                if (!System.Text.RegularExpressions.Regex.IsMatch(CName, @"^[\u0391-\uFFE5]+$")) { return "中文姓名僅可輸入中文"; }
            }
            #endregion

            #region ◆英文姓：最多20字
            if (string.IsNullOrWhiteSpace(ELastName)) { return "英文姓未輸入"; }
            if (ELastName.Length > 20) { return "英文姓請輸入長度介於 1 和 20 之間的字串"; }
            // English surname and given name must be pure ASCII letters, so spaces, hyphens and
            // apostrophes are all rejected.
            if (!System.Text.RegularExpressions.Regex.IsMatch(ELastName, @"^[A-Za-z]+$")) { return "英文姓僅可輸入字母"; }
            #endregion

            #region ◆英文名：最多30字
            if (string.IsNullOrWhiteSpace(EFirstName)) { return "英文名未輸入"; }
            if (EFirstName.Length > 30) { return "英文名請輸入長度介於 1 和 30 之間的字串"; }
            if (!System.Text.RegularExpressions.Regex.IsMatch(EFirstName, @"^[A-Za-z]+$")) { return "英文名僅可輸入字母"; }
            #endregion

            #region ◆出生年月日：格式為YYYYMMDD
            if (string.IsNullOrWhiteSpace(Birthday)) { return "出生日期未輸入"; }
            // Birthday must be exactly eight characters here, so the slashed form "1990/01/02"
            // that ConvertStringToDateTime would accept is rejected before reaching it.
            if (Birthday.Length != 8) { return "出生日期請輸入正確的日期"; }
            if (!ConvertStringToDateTime(Birthday).HasValue) { return "出生日期請輸入正確的日期"; }
            #endregion

            #region ◆性別：M為男生／F為女生(需判斷身分證)
            // A blank or multi-character Sex returns an empty string rather than null, so a caller
            // testing for null sees a non-passing result with no message text.
            if (string.IsNullOrWhiteSpace(Sex)) { return ""; }
            if (Sex.Length != 1) { return ""; }
            // The pattern is unanchored, but with the length already fixed at 1 it accepts exactly
            // M or F.
            if (!System.Text.RegularExpressions.Regex.IsMatch(Sex, "[MF]")) { return "性別輸入錯誤，請檢核！"; }
            if (Country == "TW")
            {
                // For TW the ID's second character was already limited to 1 or 2, so 1 implies M
                // and anything else F.
                string checkSex = Account.Substring(1, 1) == "1" ? "M" : "F";
                if (Sex != checkSex) { return "性別輸入錯誤，請檢核！"; }
            }
            #endregion

            #region ◆Email：需為正確之email格式
            if (string.IsNullOrWhiteSpace(EMail)) { return "E-mail未輸入"; }
            if (EMail.Length > 40) { return "E-mail請輸入長度介於 1 和 40 之間的字串"; }
            if (!System.Text.RegularExpressions.Regex.IsMatch(EMail, @"^[\w-]+(\.[\w-]+)*@[\w-]+(\.[\w-]+)+$")) { return "E-mail請輸入正確的電子信箱"; }
            #endregion

            #region ◆聯絡電話(手機)：需為正確之手機格式
            if (string.IsNullOrWhiteSpace(Mtel)) { return "聯絡手機未輸入"; }
            if (Mtel.Length > 20) { return "聯絡手機請輸入正確的手機號碼"; }
            if (!System.Text.RegularExpressions.Regex.IsMatch(Mtel, "^[0-9]+$")) { return "聯絡手機請輸入正確的手機號碼"; }
            // Ordinal comparison keeps the "09" prefix check independent of culture; TW mobiles
            // must be exactly ten digits starting with 09, while other countries accept any digits
            // up to 20.
            if (Country == "TW" && !Mtel.StartsWith("09", StringComparison.Ordinal)) { return "聯絡手機請輸入正確的手機號碼"; }
            if (Country == "TW" && Mtel.Length != 10) { return "聯絡手機請輸入正確的手機號碼"; }
            #endregion

            return null;
        }

        /// <summary>
        /// 驗證身分證字號
        /// </summary>
        /// <param name="arg_Identify">身分證字號</param>
        /// <returns></returns>
        public static bool isIdentificationId(string arg_Identify)
        {
            bool pass = false;
            // Any length other than 10 leaves pass false, as does a first character outside A to Z
            // after upper-casing.
            if (arg_Identify.Length == 10)
            {
                int i;
                // Indexed by the letter's offset from 'A', so it holds one two-digit entry per
                // letter A to Z.
                int[] intTpAsc_ID = { 10, 11, 12, 13, 14, 15, 16, 17, 34, 18,
                19, 20, 21, 22, 35, 23, 24, 25, 26, 27, 28, 29, 32, 30, 31, 33 };
                int[] intID_Code = new int[11];　//10碼長度 + 驗算碼
                int intiTotal;
                arg_Identify = arg_Identify.ToUpper();
                if (arg_Identify[0] >= 'A' && arg_Identify[0] <= 'Z')
                {
                    // The letter's entry is split into two digits: the tens goes to slot 0 with
                    // weight 1 and the ones to slot 1, so an entry of 34 contributes 3 plus 4×9 to
                    // the sum.
                    intID_Code[1] = intTpAsc_ID[(arg_Identify[0] - 'A')] % 10;
                    intiTotal = intID_Code[0] = intTpAsc_ID[(arg_Identify[0] - 'A')] / 10;
                    for (i = 1; i < 10; ++i)
                    {
                        // Each character is stored one slot ahead, while the running sum reads
                        // slot i. Weights therefore run 9 for the letter's ones digit, then 8 down
                        // to 1 for the next eight digits. The final digit (slot 10) is the check
                        // digit. Anything but a digit after the letter fails.
                        if (arg_Identify[i] < '0' || arg_Identify[i] > '9') { return false; }
                        intID_Code[i + 1] = arg_Identify[i] - '0';　//儲存10碼號碼
                        intiTotal += intID_Code[i] * (10 - i);
                    }
                    // The check digit must bring the sum's last digit to a multiple of ten, e.g. a
                    // weighted total of 123 needs a final digit of 7.
                    if ((intiTotal % 10 + intID_Code[10]) % 10 == 0)
                    {
                        pass = true;
                    }
                }
            }
            return pass;
        }
        /// <summary>
        /// 全型轉半型文字方法
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private static string ToNarrow(string input)
        {
            // Each character is mapped independently and the length never changes.
            char[] array = input.ToCharArray();
            for (int i = 0; i < array.Length; i++)
            {
                // 12288 is U+3000, the ideographic space, which becomes an ordinary space (32).
                if (array[i] == 12288)
                {
                    array[i] = (char)32;
                    continue;
                }

                // Code points 65281 to 65374 (U+FF01 to U+FF5E) shift down by 65248 onto ASCII 33
                // to 126, e.g. '１' (65297) becomes '1' (49).
                if (array[i] > 65280 && array[i] < 65375)
                    array[i] = (char)(array[i] - 65248);
            }
            return new string(array);
        }

        #region 轉換字串為日期型別
        /// <summary>
        /// 轉換字串為日期型別
        /// </summary>
        /// <param name="strDate">時間格式的字串</param>
        /// <returns></returns>
        public static DateTime? ConvertStringToDateTime(string strDate)
        {
            // Slashes are removed first, so "1990/01/02" and "19900102" both reach the
            // eight-character check.
            strDate = strDate.Replace("/", "");
            if (strDate.Length != 8)
            {
                return null;
            }
            int intYear = 0;
            if (!int.TryParse(strDate.Substring(0, 4), out intYear))
            {
                return null;
            }
            // Only years starting with 19 or 20 are accepted, i.e. 1900 to 2099.
            if (strDate.Substring(0, 2) != "19" && strDate.Substring(0, 2) != "20")
            {
                return null;
            }
            int intMonth = 0;
            if (!int.TryParse(strDate.Substring(4, 2), out intMonth))
            {
                return null;
            }
            int intDay = 0;
            if (!int.TryParse(strDate.Substring(6, 2), out intDay))
            {
                return null;
            }
            // The DateTime constructor throws for impossible dates, which turns into null here,
            // e.g. "20230230" or month "13".
            try
            {
                return new DateTime(intYear, intMonth, intDay);
            }
            catch (Exception)
            {

                return null;
            }
        }
        #endregion
        #endregion

        #region 取得國籍下拉清單■
        /// <summary>
        /// 燈塔專案一API 取得國籍下拉清單
        /// </summary>
        /// <returns></returns>
        public async Task<List<GeoInfo>> FunGetGetInfo()
        {
            var str = await LionMemberAPI.FunGetGetInfo();
            // Unlike the member calls, no envelope is used and nothing is caught, so a service or
            // parsing failure propagates to the caller.
            return JsonConvert.DeserializeObject<List<GeoInfo>>(str);
        }
        #endregion

        #region 執行客戶意見回饋的資料新增■
        /// <summary>
        /// 燈塔專案一API：執行客戶意見回饋的資料新增
        /// </summary>
        /// <param name="pName">姓名</param>
        /// <param name="pTel">電話</param>
        /// <param name="pEmail">信箱</param>
        /// <param name="pLoc">縣市</param>
        /// <param name="pCkind1">問答類型</param>
        /// <param name="pCkind2">聯絡方式</param>
        /// <param name="pDesc">描述內容</param>
        /// <returns></returns>
        public async Task<bool> FunSetInsertContact(string pName, string pTel, string pEmail, string pLoc, string pCkind1, string pCkind2, string pDesc)
        {
            try
            {
                var str = await LionContactAPI.InsertContact(pName, pTel, pEmail, pLoc, pCkind1, pCkind2, pDesc);
                var result = JsonConvert.DeserializeObject<ResultForB2C<bool>>(str);
                // A payload is returned only with code "0000"; any other code gives false and
                // leaves ErrMsg unchanged.
                if (result.rCode.Equals("0000"))
                {
                    return result.d;
                }
            }
            catch (Exception Ex)
            {
                // Exceptions from the call or from parsing are swallowed and reported through
                // ErrMsg and a false return.
                this.ErrMsg = Ex.Message;
            }
          
            return false;
        }
        #endregion

        #region 幫您服務問答類型■
        /// <summary>
        /// 燈塔專案一API：幫您服務問答類型
        /// </summary>
        /// <returns></returns>
        public async Task<List<InquiryType>> GetInquiryType()
        {
            try
            {
                var str = await LionContactAPI.GetInquiryType();
                return JsonConvert.DeserializeObject<List<InquiryType>>(str);
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
            }
            // On failure the caller gets an empty list, not null, so it can bind the result
            // directly.
            return new List<InquiryType>();
        }
         #endregion       
    }
}
