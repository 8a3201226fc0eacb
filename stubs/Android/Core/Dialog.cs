// Stand-in for Android's android.app.Dialog, AlertDialog (+Builder) and DatePickerDialog: a shown dialog is listed by
// the host (AndroidHost.Dialogs) with its title, message, buttons and content; tapping a button runs its handler
// (looked up at tap time) and then closes the dialog; the back key goes to KeyPress, then cancels a cancelable dialog.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.App
{
	public partial class Dialog : Java.Lang.Object, IDialogInterface
	{
		readonly Context context;
		Window window;

		public Dialog (Context context) { this.context = context; }
		public Dialog (Context context, int theme) : this (context) { }

		public Context Context { get { return context; } }
		public Window Window { get { return window ?? (window = new Window (context)); } }
		public bool IsShowing { get; private set; }
		internal bool Cancelable { get; private set; } = true;

		// The activity the dialog's window belongs to (null for a non-activity context).
		internal Activity Owner { get { return context as Activity; } }

		public event EventHandler<DialogKeyEventArgs> KeyPress;

		public void SetCancelable (bool flag) { Cancelable = flag; }

		public void SetContentView (View view) { Window.SetContent (view); }

		public void AddContentView (View view, ViewGroup.LayoutParams @params)
		{
			view.LayoutParameters = @params;
			Window.Decor.AddView (view);
		}

		public T FindViewById<T> (int id) where T : View { return Window.DecorView.FindViewById<T> (id); }

		public virtual void Show ()
		{
			if (IsShowing)
				return;
			IsShowing = true;
			Window.Decor.DispatchAttached (true);
			AndroidHost.DialogShown (this);
		}

		public virtual void Hide ()
		{
			if (!IsShowing)
				return;
			IsShowing = false;
			AndroidHost.DialogClosed (this);
		}

		public virtual void Dismiss ()
		{
			Hide ();
			if (window != null)
				window.Decor.DispatchAttached (false);
		}

		public virtual void Cancel () { Dismiss (); }

		// Android's dialog key handling: the key listener first, then back cancels a cancelable dialog.
		internal void DispatchKey (Keycode key)
		{
			foreach (var action in new [] { KeyEventActions.Down, KeyEventActions.Up }) {
				var handler = KeyPress;
				if (handler != null) {
					var args = new DialogKeyEventArgs (key, new KeyEvent (action, key));
					handler (this, args);
					if (args.Handled)
						return;
				}
			}
			if (key == Keycode.Back && Cancelable)
				Cancel ();
		}

		// The title, message and buttons the device shows; AlertDialog and DatePickerDialog fill them.
		internal virtual string TitleText { get { return null; } }
		internal virtual string MessageText { get { return null; } }
		internal virtual IReadOnlyList<string> ButtonTexts { get { return Array.Empty<string> (); } }
		internal virtual void ClickButton (string text) { throw new InvalidOperationException ("The dialog has no button " + text); }
	}

	public partial class AlertDialog : Dialog
	{
		public const int ThemeHoloLight = 3;

		// Which values of DialogInterface.BUTTON_POSITIVE, _NEGATIVE, _NEUTRAL.
		internal const int ButtonPositive = -1, ButtonNegative = -2, ButtonNeutral = -3;

		readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> ();
		string title, message;

		protected AlertDialog (Context context) : base (context) { }
		protected AlertDialog (Context context, int theme) : base (context, theme) { }

		public void SetTitle (string title) { this.title = title; }
		public void SetMessage (string message) { this.message = message; }
		public void SetButton (string text, EventHandler<DialogClickEventArgs> handler) { buttons [ButtonPositive] = (text, handler); }
		public void SetButton2 (string text, EventHandler<DialogClickEventArgs> handler) { buttons [ButtonNegative] = (text, handler); }
		public void SetButton3 (string text, EventHandler<DialogClickEventArgs> handler) { buttons [ButtonNeutral] = (text, handler); }

		internal override string TitleText { get { return title; } }
		internal override string MessageText { get { return message; } }

		// In the order they stand on screen: negative, neutral, positive.
		int [] Order { get { return new [] { ButtonNegative, ButtonNeutral, ButtonPositive }.Where (w => buttons.ContainsKey (w) && !string.IsNullOrEmpty (buttons [w].text)).ToArray (); } }

		internal override IReadOnlyList<string> ButtonTexts { get { return Order.Select (w => buttons [w].text).ToArray (); } }

		internal override void ClickButton (string text)
		{
			foreach (var which in Order) {
				if (buttons [which].text != text)
					continue;
				buttons [which].handler?.Invoke (this, new DialogClickEventArgs (which));
				Dismiss ();
				return;
			}
			base.ClickButton (text);
		}

		public partial class Builder : Java.Lang.Object
		{
			readonly Context context;
			readonly int theme;

			public Builder (Context context) { this.context = context; }
			public Builder (Context context, int theme) { this.context = context; this.theme = theme; }

			public AlertDialog Create () { return new AlertDialog (context, theme); }
		}
	}

	public partial class DatePickerDialog : AlertDialog
	{
		readonly EventHandler<DateSetEventArgs> callBack;

		// monthOfYear is zero-based, as in Android.
		public DatePickerDialog (Context context, int theme, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
			: base (context, theme)
		{
			this.callBack = callBack;
			Date = new DateTime (year, monthOfYear + 1, dayOfMonth);
			SetButton ("OK", (s, e) => callBack?.Invoke (this, new DateSetEventArgs (Date)));
			SetButton2 ("Cancel", null);
		}

		// The date on the picker (the device's "type date YYYY-MM-DD" sets it).
		internal DateTime Date { get; set; }

		internal override string TitleText { get { return Date.ToString ("yyyy-MM-dd"); } }

		public partial class DateSetEventArgs : EventArgs
		{
			public DateSetEventArgs (DateTime date) { Date = date; }
			public DateTime Date { get; }
		}
	}
}
