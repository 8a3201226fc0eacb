/*
 * Wraps the flight-order web service calls. Each public method awaits a FlightOrderAPI call,
 * parses the JSON reply with Json.NET into a result envelope, copies an error field into ErrMsg
 * and returns the payload. FUNGetTicketRule also turns the ticket rule into an HTML fragment
 * separated by <br> tags, using private helpers to render the rule groups. FUNsetTktWebOrder fills
 * fixed order fields before posting, and on success it calls FUNSendemail. ErrMsg, ErrTitle and
 * TotleCount are instance state that later calls overwrite, so read them right after the call that
 * set them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Com.BrinoNex.FlightTicket.Model;
using BelneTec.Components.Util;
using Newtonsoft.Json;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class FlightOrderRepository
    {
        /// <summary>
        /// Set only by FUNGetTktWebOrderList, from the reply's totalCount.
        /// </summary>
        public int TotleCount;
        /// <summary>
        /// Written only by the failure branch of FUNsetTktWebOrder and never cleared, so it can
        /// still hold a title from an earlier failed call.
        /// </summary>
        public string ErrTitle = "";
        /// <summary>
        /// Most methods fill this from errorDesc. FUNsetTktWebOrderLog stores errorCode,
        /// FUNGetAppOrderSales stores rCode and FUNsetAddSendMsg stores an exception message.
        /// </summary>
        public string ErrMsg = "";
        /// <summary>
        /// 取得票價規定
        /// </summary>
        /// <param name="prodno"></param>
        /// <param name="prcno"></param>
        /// <param name="IsALL"></param>
        /// <returns></returns>
        public async Task<string> FUNGetTicketRule(string prodno, string prcno, bool IsALL)
        {
            // Currency, culture and site origin are fixed here, so only the product and price
            // numbers vary between calls.
            string jsonStr = await FlightOrderAPI.FUNGetTicketRule("NTD", "ZH_TW", prodno, prcno, "B2C");
            Result<TicketRule> result = JsonConvert.DeserializeObject<Result<TicketRule>>(jsonStr);
            this.ErrMsg = result.errorDesc;
            TicketRule tktRule = result.result;
            // A reply with no rule gives back its error text.
            if (tktRule == null) { return this.ErrMsg; }
            // Each section is a heading, <br>, the value, then <br><br> as a blank-line separator.
            string content = "";
            // With IsALL false the result is a short summary: dates, booking-day notes, the
            // open-return note and the B, F, C, D and A rule groups.
            if (IsALL)
            {
                content = content + "票價編號<br>" + prcno + "-" + prodno + "<br><br>";
                content = content + "票源航空<br>" + tktRule.carr_name + "(" + tktRule.pr00_carr +")<br><br>";
                content = content + "機票種類<br>" + tktRule.tktype2Name + "<br><br>";
                content = content + "票源艙等<br>" + tktRule.tb90_name + "<br><br>";
                content = content + "身份<br>" + tktRule.tktype3Name + "<br><br>";
                // A true pr00_tkpriod_kind means months, otherwise days. For example, 3 with true
                // renders as "3個月" and 3 with false as "3天".
                content = content + "票期<br>" + tktRule.pr00_tkpriod + (tktRule.pr00_tkpriod_kind ? "個月" : "天") + "<br><br>";
                // When pd00_days is 0 the heading and value are dropped, but the trailing <br><br>
                // is still appended.
                content = content + (tktRule.pd00_days != 0 ? "最少停留天數<br>" + tktRule.pd00_days.ToString() : "") + "<br><br>";
                
                string person = "";                       
                switch (tktRule.pd00_act_kind)
                {
                    case "0":
                        person = tktRule.pd00_act + "人";
                        break;
                    case "1":
                        person = tktRule.pd00_act + "倍數";
                        break;
                    case "2":
                        person = tktRule.pd00_act + "含以下";
                        break;
                    case "3":
                        person = "限" + tktRule.pd00_act + "人";
                        break;                    
                }
                content = content + (string.IsNullOrEmpty(person) ? "" : ("最少訂位人數<br>" + person + "<br><br>"));
            }
            // Each date string goes through ValueTransform.ConvertStringToDateTime, is formatted
            // as yyyy/MM/dd, and the two dates of a range are joined with " - ".
            content = content + "適用開票日期<br>" +
                ValueTransform.ConvertStringToDateTime(tktRule.pd00_ofdate).Value.ToString("yyyy/MM/dd") + " - " +
                ValueTransform.ConvertStringToDateTime(tktRule.pd00_otdate).Value.ToString("yyyy/MM/dd") + "<br><br>";
            content = content + "適用出發日期<br>" +
                ValueTransform.ConvertStringToDateTime(tktRule.pr00_fdate).Value.ToString("yyyy/MM/dd") + " - " +
                ValueTransform.ConvertStringToDateTime(tktRule.pr00_tdate).Value.ToString("yyyy/MM/dd") + "<br><br>";
            // A value of 0 omits the line. A value of 7 renders "需於出發前7日完成訂位".
            content = content + (tktRule.pd00_booking_days == 0 ? "" : ("需於出發前" + tktRule.pd00_booking_days + "日完成訂位<br><br>"));
            content = content + (tktRule.pd00_open_days == 0 ? "" : ("出發" + tktRule.pd00_open_days + "日內訂位請洽客服人員<br><br>"));
            // Compared without regard to case. Only "false" adds the note that the return date
            // must be fixed; "true" or any other text adds nothing.
            if (tktRule.pd00_open.ToLower() == "false")
            {
                content = content + "(回程日一定要確定)<br><br>";
            }
            if (IsALL)
            {
                // The booking window appears only when pd00_bfdate is not blank after trimming;
                // pd00_btdate then supplies the end of the range.
                content = content + (!string.IsNullOrEmpty(tktRule.pd00_bfdate.Trim()) ? ("開放訂位日期<br>" +
                    ValueTransform.ConvertStringToDateTime(tktRule.pd00_bfdate).Value.ToString("yyyy/MM/dd") + " - " +
                    ValueTransform.ConvertStringToDateTime(tktRule.pd00_btdate).Value.ToString("yyyy/MM/dd") + "<br><br>") : "");
                content = content + (tktRule.Tkpd40Desc.Count == 0 ? "" : "");
                // The helper returns an empty string when there are no transfer-point lines, but
                // the <br> here is appended either way.
                content = content + CovnertTkpd50DescToString(tktRule.Tkpd50Desc) + "<br>";
                // Only a group with code G produces the mixed-class section.
                content = content + (tktRule.Tkpd30Desc.Where(p => p.code == "G").FirstOrDefault() == null ? "" : ("混合艙等<br>" + CovnertTkpd30DescToString("G", tktRule.Tkpd30Desc) + "<br>"));
                content = content + (tktRule.Tkpd60Desc.Count == 0 ? "" : "");
                content = content + (tktRule.Tktb50Desc.Count == 0 ? "" : "專案<br>" + CovnertTktb50DescToString(tktRule.Tktb50Desc) + "<br><br>");
            }
            // Each rule group is found by its one-letter code, and its heading is printed only if
            // a group with that code exists. The order of sections is fixed by these lines, not by
            // the order of Tkpd30Desc.
            content = content + (tktRule.Tkpd30Desc.Where(p => p.code == "B").FirstOrDefault() == null ? "" : ("開票規定<br>" + CovnertTkpd30DescToString("B", tktRule.Tkpd30Desc) + "<br>"));
            content = content + (tktRule.Tkpd30Desc.Where(p => p.code == "F").FirstOrDefault() == null ? "" : ("航班規定<br>" + CovnertTkpd30DescToString("F", tktRule.Tkpd30Desc) + "<br>"));
            content = content + (tktRule.Tkpd30Desc.Where(p => p.code == "C").FirstOrDefault() == null ? "" : ("轉機規定<br>" + CovnertTkpd30DescToString("C", tktRule.Tkpd30Desc) + "<br>"));
            content = content + (tktRule.Tkpd30Desc.Where(p => p.code == "D").FirstOrDefault() == null ? "" : ("更改規定<br>" + CovnertTkpd30DescToString("D", tktRule.Tkpd30Desc) + "<br>"));
            if (IsALL)
            {
                // Group Z is shown only in the full view; groups E and Y further down are too.
                content = content + (tktRule.Tkpd30Desc.Where(p => p.code == "Z").FirstOrDefault() == null ? "" : ("其他規定<br>" + CovnertTkpd30DescToString("Z", tktRule.Tkpd30Desc) + "<br>"));
            }
            content = content + (tktRule.Tkpd30Desc.Where(p => p.code == "A").FirstOrDefault() == null ? "" : ("退票規定<br>" + CovnertTkpd30DescToString("A", tktRule.Tkpd30Desc) + "<br>"));
            if (IsALL)
            {
                content = content + (tktRule.Tkpd30Desc.Where(p => p.code == "E").FirstOrDefault() == null ? "" : ("行銷好康<br>" + CovnertTkpd30DescToString("E", tktRule.Tkpd30Desc) + "<br>"));
                content = content + (tktRule.Tkpd30Desc.Where(p => p.code == "Y").FirstOrDefault() == null ? "" : ("注意事項<br>" + CovnertTkpd30DescToString("Y", tktRule.Tkpd30Desc) + "<br>"));
                // Mileage lines are appended as given, one per <br>, with no tag stripping.
                if (tktRule.Optb90Desc.Count > 0)
                {
                    content += "<br>哩程辦法說明<br>";
                    foreach (string desc in tktRule.Optb90Desc)
                    {
                        content = content + desc + "<br>";
                    }
                }
            }
            return content;
        }

        /// <summary>
        /// Starts with a gift heading, then adds one line per item Name.
        /// </summary>
        private string CovnerTkpd60DescToString(List<Tkpd60Desc> tkpd60)
        {
            string content = "贈品<br>";
            for (int i = 0; i < tkpd60.Count;i++)
            {
                content = content + tkpd60[i].Name + "<br>";
            }
            return content;
        }

        /// <summary>
        /// Returns an empty string when desc is empty; otherwise a heading, then each item's
        /// ToString() on its own line.
        /// </summary>
        private string CovnertTkpd50DescToString(Tkpd50Desc tkpd50)
        {
            string content = string.Empty;
            if (tkpd50.desc.Count != 0)
            {
                content = "轉機點說明<br>";
                for (int i = 0; i < tkpd50.desc.Count; i++)
                {
                    content = content + (tkpd50.desc[i].ToString()) + "<br>";
                }
            }
            return content;
        }

        private string CovnertTkpd30DescToString(string code, List<Tkpd30Desc> Tkpd30DescList)
        {
            // Only the first group with the matching code is used, so later groups with the same
            // code are ignored.
            Tkpd30Desc d = Tkpd30DescList.Where(p => p.code == code).FirstOrDefault();
            string content = "";
            if (d != null)
            {
                for (int i = 0; i < d.TicketRuleDescs.Count; i++)
                {
                    // Items are numbered from 1, as "1.", "2.". A link item gets no trailing <br>,
                    // so the next number follows on the same line. An item with neither a
                    // qualifying Url nor a Desc leaves its number alone.
                    content += (i + 1) + ".";
                    string text;
                    if (!string.IsNullOrEmpty(d.TicketRuleDescs[i].Url) && d.TicketRuleDescs[i].Url.IndexOf("http://") > -1)
                    {
                        content = content + "<a href='" + d.TicketRuleDescs[i].Url + "'>" + d.TicketRuleDescs[i].Name + "</a>";
                    }
                    else if (d.TicketRuleDescs[i].Desc != null)
                    {
                        // Only the literal, upper-case "<B>" is removed; other tags in Desc are
                        // kept.
                        text = d.TicketRuleDescs[i].Desc.Replace("<B>", string.Empty);
                        content = content + text + "<br>";
                    }
                }
            }
            return content;
            
        }

        private string CovnertTktb50DescToString(List<Tktb50Desc> Tktb50DescList)
        {
            string content = "";
            foreach (Tktb50Desc d in Tktb50DescList)
            {
                if (!string.IsNullOrEmpty(d.Url) && d.Url.IndexOf("http://") > -1)
                {
                    content = content + "<a href='" + d.Url + "'>" + d.Desc + "</a>";
                }
                else
                {
                    // The pattern deletes everything from a "<" to the next ">", which removes all
                    // tags from the text.
                    string text = System.Text.RegularExpressions.Regex.Replace(d.Desc, "<[^>]*>", string.Empty);
                    content = content + text + "<br>";
                }
            }
            return content;
        }
          
        /// <summary>
        /// 取得機票訂單清單
        /// </summary>
        /// <param name="encrypt_idno">加密身分證號碼</param>
        /// <param name="page"></param>
        /// <param name="pageCap"></param>
        /// <param name="fdate"></param>
        /// <param name="tdate"></param>
        /// <returns></returns>
        public async Task<List<Order>> FUNGetTktWebOrderList(string encrypt_idno, int page, int pageCap, string fdate, string tdate)
        {
            // page and pageCap go straight to the service; the page total is kept in TotleCount.
            string jsonStr = await FlightOrderAPI.FUNGetTktWebOrderList(encrypt_idno, page, pageCap, fdate, tdate);
            ResultList<Order> result = JsonConvert.DeserializeObject<ResultList<Order>>(jsonStr);
            this.ErrMsg = result.errorDesc;
            this.TotleCount = result.totalCount;
            return result.result;
        }
        
        /// <summary>
        /// 取得機票訂單細項
        /// </summary>
        /// <param name="wtYear"></param>
        /// <param name="wtOrdr"></param>
        /// <param name="encrypt_idno">加密身分證號碼</param>
        /// <param name="cultureID"></param>
        /// <returns></returns>
        public async Task<Order> FUNGetTktWebOrder(string wtYear, string wtOrdr, string encrypt_idno, string cultureID)
        {
            // This call goes through a new FlightOrderAPI instance rather than a static method.
            FlightOrderAPI api = new FlightOrderAPI();
            string jsonStr = await api.FUNGetTktWebOrder(wtYear, wtOrdr, encrypt_idno, cultureID);
            // Only parsing sits inside the try. A parse failure returns null and leaves ErrMsg as
            // it was, while exceptions from the service call above propagate to the caller.
            try
            {
                Result<Order> result = JsonConvert.DeserializeObject<Result<Order>>(jsonStr);
                this.ErrMsg = result.errorDesc;
                return result.result;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// 機票-寄送通關/備註/重要資訊
        /// </summary>
        /// <param name="wtYear"></param>
        /// <param name="wtOrdr"></param>
        /// <returns></returns>
        public async Task<string> FUNSendemail(string wtYear, string wtOrdr)
        {
            // Culture, currency and origin are the same fixed values used by FUNGetTicketRule.
            string cultureID = "ZH_TW";
            string webcurr = "NTD";
            string weborign = "B2C";
            string jsonStr = await FlightOrderAPI.FUNSendemail(wtYear, wtOrdr, cultureID, webcurr, weborign);
            Result<string> result = JsonConvert.DeserializeObject<Result<string>>(jsonStr);
            this.ErrMsg = result.errorDesc;
            return result.result;
        }

        /// <summary>
        /// 取得加價購商品
        /// </summary>
        /// <param name="preoder"></param>
        /// <returns></returns>
        public async Task<AddAmt> FUNGetAddAmt(PreOrder preoder)
        {
            string jsonStr = await FlightOrderAPI.FUNGetAddAmt(preoder);
            Result<AddAmt> result = JsonConvert.DeserializeObject<Result<AddAmt>>(jsonStr);
            this.ErrMsg = result.errorDesc;
            return result.result;
        }

        /// <summary>
        /// 取得訂位業績
        /// </summary>
        /// <param name="idno"></param>
        /// <returns></returns>
        public async Task<string> FUNGetAppOrderSales(string idno)
        {
            string jsonStr = await FlightOrderAPI.FUNGetAppOrderSales("55",idno);
            // This reply has a different envelope: the payload is in d and the status is in rCode.
            ResultForB2C<string> result = JsonConvert.DeserializeObject<ResultForB2C<string>>(jsonStr);
            this.ErrMsg = result.rCode;
            return result.d;
        }
        
        /// <summary>
        /// log記錄
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public async Task<string> FUNsetTktWebOrderLog(PreOrder p)
        {
            string jsonStr = await FlightOrderAPI.FUNsetTktWebOrderLog(p);
            Result<string> result = JsonConvert.DeserializeObject<Result<string>>(jsonStr);
            // Unlike most methods, this stores errorCode rather than errorDesc in ErrMsg.
            this.ErrMsg = result.errorCode;
            return result.result;
        }


        /// <summary>
        /// 新增訂位記錄
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public async Task<PostOrderReturnData> FUNsetTktWebOrder(PostOrder p)
        {
            // Overwrites these fields on the caller's PostOrder object before sending, so any
            // values the caller set in them are replaced.
            p.agnt_stfn = "";
            p.B2BCAgent = "";
            p.B2bcAgent_eid = "";
            p.InDoor = "";
            p.log05SessionId = "";
            p.webcity = "city";
            p.webcountry = "TW";
            p.webcurr = "NTD";
            p.wor00agent = "U20083";
            p.wor00comp2 = "";
            p.wor00conFax = "";
            p.wor00conTel = "";
            p.wor00conTel1 = "";
            p.wor00conTel2 = "";
            p.wor00conTel21 = "";
            p.wor00conTel3 = "";
            p.wor00crs = "AB";
            p.wor00Fsts = "";
            p.wor00getTicket = "E";
            p.wor00ordrin2 = "A3";
            p.wor00pcc = "1C18";//信用卡使用
            p.wor00Update = "0";
            p.wor00Webcode = "B2C";
            p.wor01conAddr3 = "";
            p.wor01conPostcode = "";
            p.wor01conTel = "";
            p.wor01desc = ""; //因資料太長 改填P_MEMO曾送
            p.wor01DescZ = ""; //因資料太長 改填P_MEMO曾送
            p.wor01Invoice = "";
            p.wor01IoDesc = "";
            p.wor01IP = "";
            p.wor01title = "";
            p.wor01To = "";
            string jsonStr = await FlightOrderAPI.FUNsetTktWebOrder(p);
            Result<PostOrderReturnData> result = JsonConvert.DeserializeObject<Result<PostOrderReturnData>>(jsonStr);
            // An errorCode of "0" means success. The awaited FUNSendemail then replaces ErrMsg
            // with its own errorDesc, and its return value is discarded.
            if (result.errorCode == "0")
            {
                await FUNSendemail(result.result.sYear, result.result.sOrdr);
                return result.result;
            }
            else
            {
                // A null or empty code is turned into "" so that the Equals check cannot throw.
                string errCode = string.IsNullOrEmpty(result.errorCode) ? "" : result.errorCode;
                // Code 205 gets a message about the ticket-issuing deadline; every other failure
                // code gets the general booking-failure message.
                if (errCode.Equals("205"))
                {
                    this.ErrTitle = "訊息";
                    this.ErrMsg = "因開票期限之故\n目前無法提供訂位\n請重新搜尋，或電洽服務人員";
                }
                else
                {
                    this.ErrTitle = "訂位失敗";
                    this.ErrMsg = "您所選擇的航班因故無法訂購\n請修改條件重新搜尋，或電洽服務人員";
                }
                // On failure this returns a new, empty object rather than null, so callers must
                // tell failure apart by its empty fields or by ErrTitle and ErrMsg.
                return new PostOrderReturnData();
            }
        }


        /// <summary>
        /// 爬CRM，寄送簡訊
        /// </summary>
        /// <param name="pMsgYear"></param>
        /// <param name="pMsgOrder"></param>
        /// <param name="pMessage"></param>
        /// <param name="pIdno"></param>
        /// <returns></returns>
        public async Task<bool> FUNsetAddSendMsg(string pMsgYear, string pMsgOrder, string pMessage,string pIdno)
        {
            // Any exception, from the call or from parsing, is caught. Its message goes to ErrMsg
            // and the method returns false; on success it returns the reply's d flag.
            try
            {
                string jsonStr = await LionContactAPI.AddSendMsg(pMsgYear, pMsgOrder, pMessage, pIdno);

                ResultForB2C<bool> result = JsonConvert.DeserializeObject<ResultForB2C<bool>>(jsonStr);
                return result.d;
            }
            catch (Exception ex)
            {

                this.ErrMsg = ex.Message;
            }

            return false;
        }
    }
}
