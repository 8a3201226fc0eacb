namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// Outcome of a member check or creation, with the member data it concerns.
    /// </summary>
    public class Member
    {
        /// <summary>
        /// 是否會員
        /// </summary>
        public bool IsMember { set; get; }
        /// <summary>
        /// 檢查建立會員代碼
        /// </summary>
        public int Status { set; get; }
        /// <summary>
        /// 建立會員資訊
        /// </summary>
        public MemberDetail MemberData { set; get; }
    }

    public class MemberDetail
    {
        /// <summary>
        /// 會員帳號
        /// </summary>
        public string Account { set; get; }
        /// <summary>
        /// 會員密碼
        /// </summary>
        public string Password { set; get; }
        /// <summary>
        /// 國籍
        /// </summary>
        public string Country { set; get; }
        /// <summary>
        /// 中文姓名
        /// </summary>
        public string CName { set; get; }
        /// <summary>
        /// 英文姓
        /// </summary>
        public string ELastName { set; get; }
        /// <summary>
        /// 英文名
        /// </summary>
        public string EFirstName { set; get; }
        /// <summary>
        /// 生日
        /// </summary>
        public string Birthday { set; get; }
        /// <summary>
        /// 性別
        /// </summary>
        public string Sex { set; get; }
        /// <summary>
        /// 電子信箱
        /// </summary>
        public string EMail { set; get; }
        /// <summary>
        /// 電話
        /// </summary>
        public string Phone { set; get; }
        /// <summary>
        /// 來源網站代碼
        /// </summary>
        public int WebCode { set; get; }
        /// <summary>
        /// Client IP
        /// </summary>
        public string IP { set; get; }
        /// <summary>
        /// No description is given for Agent; it is sent and kept as the raw value.
        /// </summary>
        public string Agent { set; get; }
        /// <summary>
        /// 手機驗證碼
        /// </summary>
        public string Eman { set; get; }
        /// <summary>
        /// 空白
        /// </summary>

        private string _WebConn = string.Empty;
        /// <summary>
        /// The getter never returns null: a null assigned here reads back as an empty string, so
        /// callers can concatenate or compare without a null check.
        /// </summary>
        public string WebConn { get { return _WebConn ?? string.Empty; } set { _WebConn = value; } }
    }
}
