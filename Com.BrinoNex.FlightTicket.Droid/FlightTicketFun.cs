/*
 * Static helpers shared by the Android screens: dialing a phone number, building airline logo
 * URLs, turning Arabic digits into Chinese numerals, sorting a passenger into an age band and
 * showing a network or server error. They keep no state of their own. ErrorMsg reads and rewrites
 * the static BaseActivity.IsBackGroudWork flag, and GetLogoUrl depends on
 * BaseActivity.ThisFlightLogoUrl being set.
 */
using System;
using System.Text.RegularExpressions;
using BelneTec.Components.DroidUtil;
using BelneTec.Components.Util;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.Droid
{
	public class FlightTicketFun
	{
		public static void CallBrinonexPhone(Android.App.Activity pAct)
		{
			OpenUri.CallPhone (pAct, "+886200000000,,");
		}

		public static void CallPhone(Android.App.Activity pAct, string pPhoneNumber)
		{
			// Two commas are added to the caller's number before it is passed to
			// OpenUri.CallPhone, the same suffix used by CallBrinonexPhone.
			OpenUri.CallPhone (pAct, pPhoneNumber + ",,");
		}

		public static string GetLogoUrl(string pCarr)
		{
			return BaseActivity.ThisFlightLogoUrl + pCarr + ".png";
		}

		/// <summary>
		/// 數字轉中文數字
		/// </summary>
		public static string GetIntToString(string sInput)
		{
			// Each character indexes the numeral table by its offset from '0', so input must hold
			// only ASCII digits; for example "12" gives "一二" and "10" gives "一０".
			return Regex.Replace (sInput, ".", (Match m) => "０一二三四五六七八九"[m.Value[0] - '0'].ToString());
		}

		/// <summary>
		/// 傳回 成人 或 孩童 或 嬰兒
		/// </summary>
		public static EnumAgeType GetAdultChild(DateTime pDtB, DateTime pDtN)
		{
			// Age is measured at pDtN, not today; for example 11 gives Child, 12 gives Adult and 1
			// gives Infant.
			int cAge = ValueTransform.GetAge (pDtB, pDtN);
			if (cAge >= 12)
				return EnumAgeType.Adult;
			else if (cAge >= 2 && cAge < 12)
				return EnumAgeType.Child;
			else if (cAge < 2)
				return EnumAgeType.Infant;
			else
				return EnumAgeType.Not;
		}

		/// <summary>
		/// 處理網路錯誤訊息
		/// </summary>
		public static void ErrorMsg(Android.App.Activity pAct)
		{
			// The connection check gets the previous flag value and its result is stored back into
			// the shared static. When it is false, a no-network alert is shown; otherwise the
			// network is up and a server-error alert is shown.
			BaseActivity.IsBackGroudWork = MyConnectionCheck.CheckConnection (pAct.BaseContext, BaseActivity.IsBackGroudWork);
			if (!BaseActivity.IsBackGroudWork)
				AlertEmploy.AlertMeg (pAct, pAct.Resources.GetString (Resource.String.MyNetWorkNo), pAct.Resources.GetString (Resource.String.NetWorkity), "確認");
			else
			{
				AlertEmploy cAlert = new AlertEmploy (pAct);
				cAlert.AlertMegEven (pAct.Resources.GetString (Resource.String.WorkError), pAct.Resources.GetString (Resource.String.ServerError), pAct.Resources.GetString (Resource.String.AlertClose), "");
			}
		}
	}
}
