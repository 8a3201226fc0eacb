/*
 * Seven plain holders, one per request, each storing its constructor's arguments in same-named
 * public properties. Every property has its own type parameter, so the caller chooses each value's
 * type. Because C# does not infer a class's type arguments from a constructor call, all of them
 * must be written out, as in new EmailValidateParams<string, string>(account, email). No
 * constructor checks or converts anything, so null, empty or out-of-range values are stored as
 * given, and the public setters let any value be replaced later.
 */
namespace Com.BrinoNex.FlightTicket.Model
{
    // 查詢與送出資料的參數組：依建構子的順序保存呼叫端傳入的值，序列化後的欄位名稱即為屬性名稱。

    /// <summary>getTicketRule 的查詢參數。</summary>
    public class TicketRuleParams<T1, T2, T3, T4, T5>
    {
        public T1 webcurr { get; set; }
        public T2 cultureID { get; set; }
        public T3 prodno { get; set; }
        public T4 prcno { get; set; }
        public T5 webCode { get; set; }

        /// <summary>
        /// Arguments go to properties by position. If several type arguments are the same, for
        /// example all string, swapping two arguments still compiles and silently fills the wrong
        /// properties.
        /// </summary>
        public TicketRuleParams(T1 webcurr, T2 cultureID, T3 prodno, T4 prcno, T5 webCode)
        {
            this.webcurr = webcurr;
            this.cultureID = cultureID;
            this.prodno = prodno;
            this.prcno = prcno;
            this.webCode = webCode;
        }
    }

    /// <summary>getTktWebOrderList 的查詢參數。</summary>
    public class TktWebOrderListParams<T1, T2, T3, T4, T5, T6>
    {
        public T1 idno { get; set; }
        public T2 page { get; set; }
        public T3 pageCap { get; set; }
        public T4 fdate { get; set; }
        public T5 tdate { get; set; }
        public T6 ordrin2 { get; set; }

        /// <summary>
        /// page, pageCap, fdate and tdate are stored unchecked, so a zero or negative page, or an
        /// fdate later than tdate, reaches the properties exactly as passed.
        /// </summary>
        public TktWebOrderListParams(T1 idno, T2 page, T3 pageCap, T4 fdate, T5 tdate, T6 ordrin2)
        {
            this.idno = idno;
            this.page = page;
            this.pageCap = pageCap;
            this.fdate = fdate;
            this.tdate = tdate;
            this.ordrin2 = ordrin2;
        }
    }

    /// <summary>getTktWebOrder 的查詢參數。</summary>
    public class TktWebOrderParams<T1, T2, T3, T4>
    {
        public T1 wtYear { get; set; }
        public T2 wtOrdr { get; set; }
        public T3 idno { get; set; }
        public T4 cultureID { get; set; }

        /// <summary>
        /// This class and SendmailParams both begin with wtYear and wtOrdr but declare separate
        /// type parameters, so keeping those two types the same across both classes is up to the
        /// caller.
        /// </summary>
        public TktWebOrderParams(T1 wtYear, T2 wtOrdr, T3 idno, T4 cultureID)
        {
            this.wtYear = wtYear;
            this.wtOrdr = wtOrdr;
            this.idno = idno;
            this.cultureID = cultureID;
        }
    }

    /// <summary>sendmail 的查詢參數。</summary>
    public class SendmailParams<T1, T2, T3, T4, T5>
    {
        public T1 wtYear { get; set; }
        public T2 wtOrdr { get; set; }
        public T3 webcurr { get; set; }
        public T4 cultureID { get; set; }
        public T5 webCode { get; set; }

        public SendmailParams(T1 wtYear, T2 wtOrdr, T3 webcurr, T4 cultureID, T5 webCode)
        {
            this.wtYear = wtYear;
            this.wtOrdr = wtOrdr;
            this.webcurr = webcurr;
            this.cultureID = cultureID;
            this.webCode = webCode;
        }
    }

    /// <summary>GetNewCustPswd 的內容。</summary>
    public class NewCustPswdParams<T1, T2, T3, T4, T5, T6>
    {
        public T1 encryptAccount { get; set; }
        public T2 encryptEmail { get; set; }
        public T3 mobile { get; set; }
        public T4 country { get; set; }
        public T5 webCode { get; set; }
        public T6 isApp { get; set; }

        public NewCustPswdParams(T1 encryptAccount, T2 encryptEmail, T3 mobile, T4 country, T5 webCode, T6 isApp)
        {
            this.encryptAccount = encryptAccount;
            this.encryptEmail = encryptEmail;
            this.mobile = mobile;
            this.country = country;
            this.webCode = webCode;
            this.isApp = isApp;
        }
    }

    /// <summary>postEditPassword 的內容。</summary>
    public class EditPasswordParams<T1, T2, T3>
    {
        public T1 encryptAccount { get; set; }
        public T2 encryptPassword { get; set; }
        public T3 encryptPassword_new { get; set; }

        /// <summary>
        /// encryptPassword and encryptPassword_new sit next to each other in the argument list.
        /// With equal type arguments, the compiler cannot catch the two being passed in the wrong
        /// order.
        /// </summary>
        public EditPasswordParams(T1 encryptAccount, T2 encryptPassword, T3 encryptPassword_new)
        {
            this.encryptAccount = encryptAccount;
            this.encryptPassword = encryptPassword;
            this.encryptPassword_new = encryptPassword_new;
        }
    }

    /// <summary>postEmailValidate 的內容。</summary>
    public class EmailValidateParams<T1, T2>
    {
        public T1 encryptAccount { get; set; }
        public T2 encryptEMail { get; set; }

        public EmailValidateParams(T1 encryptAccount, T2 encryptEMail)
        {
            this.encryptAccount = encryptAccount;
            this.encryptEMail = encryptEMail;
        }
    }
}
