/*
 * Shows modal Android alert dialogs with one to three buttons. Instance methods all reuse the one
 * dialog built in the constructor, so the title, message and handlers set by one call stay on it
 * for the next. The static AlertMeg builds a fresh dialog each time. Every dialog is set
 * non-cancelable, so a button must close it.
 */
using System;
using System.IO;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.Graphics;

namespace BelneTec.Components.DroidUtil
{
	public class AlertEmploy
	{
		/// <summary>
		/// Shared by every instance method. Later calls update and re-show this same object.
		/// </summary>
		private AlertDialog ad;
		private Activity _ThisAct;
		/// <summary>
		/// Handlers used by AlertMegEven. They stay null until the matching setter runs.
		/// </summary>
		private EventHandler<DialogClickEventArgs> EventL;
		private EventHandler<DialogClickEventArgs>  EventR;
		private EventHandler<DialogClickEventArgs>  EventM;
		/// <summary>
		/// Labels saved by AlertMegEven so the setters can re-register a button under the same
		/// text. They are empty until then.
		/// </summary>
		private string BtnLeft = string.Empty;
		private string BtnMid = string.Empty;
		private string BtnRigh = string.Empty;
		public AlertEmploy (Activity ThisAct)
		{
			_ThisAct = ThisAct;
			var builder = new AlertDialog.Builder(_ThisAct, AlertDialog.ThemeHoloLight);
			ad = builder.Create();
		}

		public void AlertGoOut(string pTitle, string pMsg, string pBtnLeft, string pBtnRigh)
		{
			ad.SetTitle (pTitle); 
			ad.SetMessage (pMsg);
			// SetButton fills the positive slot and SetButton2 the negative one. The left button
			// also sends the whole task to the background.
			ad.SetButton (pBtnRigh, (s, ee) => 
				{ 
					ad.Dismiss ();
				});
			ad.SetButton2 (pBtnLeft , (s,ee) => 
				{
					ad.Dismiss ();
					_ThisAct.MoveTaskToBack(true);
				});
			ad.SetCancelable (false);
			ad.Show ();
		}

		public static void AlertMeg (Activity ThisAct, string pTitle, string pMeg, string pBtn = "")
		{
			var builder = new AlertDialog.Builder(ThisAct, AlertDialog.ThemeHoloLight);
			var ad = builder.Create ();
			// A blank or whitespace label falls back to a fixed default.
			if (string.IsNullOrWhiteSpace (pBtn))
				pBtn = "確認";
			ad.SetTitle (pTitle);
			ad.SetMessage (pMeg);
			ad.SetButton (pBtn, (s, e) => 
				{
					ad.Dismiss ();
				});
			ad.SetCancelable (false); 
			ad.Show ();
		}

		public void AlertMegEven(string pTitle, string pMeg, string pBtnLeft, string pBtnRigh)
		{
			ad.SetTitle (pTitle); 
			ad.SetMessage (pMeg);
			ad.SetButton2 (pBtnLeft ,EventL);

			// The right button is added only for a non-blank label; the left button is always
			// added.
			if(!string.IsNullOrWhiteSpace(pBtnRigh))
				ad.SetButton (pBtnRigh, EventR);
			
			BtnLeft = pBtnLeft;
			BtnRigh = pBtnRigh;
			ad.SetCancelable (false);
			ad.Show ();
		}

		public void AlertMegEven(string pTitle, string pMeg, string pBtnLeft, string pBtnMid, string pBtnRigh)
		{
			ad.SetTitle (pTitle);
			ad.SetMessage (pMeg);
			ad.SetButton2 (pBtnLeft ,EventL);

			if(!string.IsNullOrWhiteSpace(pBtnRigh))
				ad.SetButton (pBtnRigh, EventR);
						
			// The middle button goes in the neutral slot.
			if(!string.IsNullOrWhiteSpace(pBtnMid))
				ad.SetButton3 (pBtnMid, EventM);
			
			BtnLeft = pBtnLeft;
			BtnMid = pBtnMid;
			BtnRigh = pBtnRigh;
			ad.SetCancelable (false);
			ad.Show ();
		}

		/// <summary>
		/// Fallback used when a setter gets null: it only closes the dialog.
		/// </summary>
		private EventHandler<DialogClickEventArgs> DefEvent()
		{
			return new EventHandler<DialogClickEventArgs>((sender,e) => { ad.Dismiss ();});
		}

		/// <summary>
		/// Re-registers the left button under BtnLeft, so call it after AlertMegEven to keep that
		/// label. If called earlier, the handler is stored and picked up by the next AlertMegEven.
		/// </summary>
		public void SetAlerBtnLeftCustomClick(EventHandler<DialogClickEventArgs> E)
		{
			if (E == null)
				E = DefEvent ();
			EventL = E;
			ad.SetButton2 (BtnLeft, EventL);
		}

		public void SetAlerBtnRighCustomClick(EventHandler<DialogClickEventArgs> E)
		{
			if (E == null)
				E = DefEvent ();
			EventR = E;
			ad.SetButton (BtnRigh, EventR);
		}

		public void SetAlerBtnMidCustomClick(EventHandler<DialogClickEventArgs> E)
		{
			if (E== null)
				E = DefEvent ();
			EventM = E;
			ad.SetButton3 (BtnMid, EventM);
		}
	}
}
