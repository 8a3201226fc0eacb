using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;

namespace BelneTec.Components.Util
{
    /// <summary>
    /// 數值轉換的統一工具。
    /// </summary>
    public class ValueTransform
    {
        /// <summary>
        /// 將數字字串轉為日期，若格式不符則傳回NULL。
        /// </summary>
        public static DateTime? ConvertStringToDateTime(string strDate)
        {
            // Slashes are dropped first, so both 2024/03/05 and 20240305 reach the eight-digit
            // check.
            strDate = strDate.Replace("/", "");

            if (strDate.Length != 8) return null;

            int y, m, d;

            if (!int.TryParse(strDate.Substring(0, 4), out y))
                return null;

            if (!int.TryParse(strDate.Substring(4, 2), out m))
                return null;

            if (!int.TryParse(strDate.Substring(6, 2), out d))
                return null;
            // Digits can still form an impossible date such as month 13 or February 30; the
            // constructor throws and null is returned.
            try
            {
                return new DateTime(y, m, d);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 取得星期的顯示文字。
        /// </summary>
        public static string GetWeekShortString(DateTime date)
        {
            // Takes only the second character of the zh-cn short weekday name, so the result is
            // always one character.
            return date.ToString("ddd", new CultureInfo("zh-cn")).Substring(1, 1);
        }

        /// <summary>
        /// 取得格式化的日期與星期。
        /// </summary>
        public static string GetWeekToDate(string pDate)
        {
            try
            {
                DateTime dt = new DateTime();
                if (pDate.Length == 8)
                {
                    dt = DateTime.ParseExact(pDate, "yyyyMMdd", null, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                }
                else
                {

                    dt = DateTime.Parse(pDate);
                }

                // With zh-TW the short weekday name has its 週 prefix removed, giving for example
                // 2024/03/05(二).
                return dt.ToString("yyyy/MM/dd") + "(" + dt.ToString("ddd", new CultureInfo("zh-TW")).Replace("週", "") + ")";
            }catch(Exception)
            {
                // Unparseable input comes back unchanged, not as an error.
                return pDate;
            }
        }

        /// <summary>
        /// 取得時間長度
        /// </summary>
        /// <param name="DtStart">開始時間</param>
        /// <param name="DtEnd">結束時間</param>
        /// <param name="pDecimal">取到第幾位小數點(以四捨五入取)</param>
        public static string GetDateTimeSpan(DateTime DtStart, DateTime DtEnd, int pDecimal = 1)
        {
            try
            {
                // A start later than the end gives negative hours.
                TimeSpan Result = new TimeSpan(DtEnd.Ticks - DtStart.Ticks);//相減
                double Hours = ValueTransform.RoundUp(Result.TotalHours, pDecimal);
                return Hours.ToString();
            }
            catch (Exception)
            {
            }

            // Reached only when an exception was caught.
            return "0";
        }

        /// <summary>
        /// 小數點進位
        /// </summary>
        /// <param name="input">要進位的數字</param>
        /// <param name="num">小數點左右為數字位數位置</param>
        public static double RoundUp(double input, int num)
        {

            double floor_input = Math.Floor(input);    //取整數部分

            // Values already whole or already holding at most num decimals are returned unchanged.
            if (input - floor_input > 0 && (input - Math.Round(input, num) != 0))
            {
                // Where rounding went down, one unit of the last kept place is added; 2.13 with
                // num 1 gives 2.1 + 0.1 = 2.2, 2.16 rounds to 2.2.
                if (Math.Round(input, num, MidpointRounding.AwayFromZero) < input)
                    return Math.Round(Math.Round(input, num, MidpointRounding.AwayFromZero) + Math.Pow(0.1, num), num);
                else
                    return Math.Round(input, num, MidpointRounding.AwayFromZero);
 
            }
            else
                return input;
        }

        /// <summary>
        /// 根據出生年月日及現在時間，決定年齡
        /// </summary>
        /// <param name="pDtB">出生年月日</param>
        /// <param name="pDtN">現在時間(要計算年齡的時間)</param>
        public static int GetAge(DateTime pDtB, DateTime pDtN)
        {
            int ADD = 0;
            // Before the birthday in the current year one year is subtracted; born 2000-05-10, on
            // 2024-05-09 this gives 23.
            if (pDtN.Month < pDtB.Month || (pDtN.Month == pDtB.Month && pDtN.Day < pDtB.Day))//表示生日還沒過要扣一歲
                ADD = 1;

            return (pDtN.Year - pDtB.Year - ADD);
        }

        /// <summary>
        /// Strip all tags of the source string.
        /// </summary>
        /// <param name="reservedTagPool">It will preserve the specific tags before.</param>
        public static string StripTags(string src,string[] reservedTagPool)
        {
            // Reserved names go into a negative lookahead, so a tag starting with one of them,
            // such as br for both br and bra, is kept with its closing tag. With no names every
            // tag is stripped.
            return Regex.Replace(src, reservedTagPool.Length == 0 ? "<.*?>" : string.Format("<(?!/?(?:{0})).*?>", string.Join("|", reservedTagPool)), string.Empty);
        }
    }
}
