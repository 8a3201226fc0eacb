// Stand-in for Android's android.widget.TextView, EditText, Button, CompoundButton, CheckBox, RadioButton: keep
// their text, hint, colour, input type and checked state, and raise TextChanged when the text changes; no rendering.
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public partial class TextView : View
	{
		string text = "";
		IInputFilter[] filters = new IInputFilter[0];

		public TextView (Context context) : base (context) { }

		public TextView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			text = attrs?.GetAttributeValue (AndroidNs, "text") ?? "";
			Hint = attrs?.GetAttributeValue (AndroidNs, "hint");
		}

		public event EventHandler<TextChangedEventArgs> TextChanged;

		public string Text {
			get { return text; }
			set {
				string old = text;
				text = Filter (value ?? "");
				// Only an actual change raises TextChanged here; Android's TextView notifies its
				// watchers on each setText, even with the same text.
				if (old != text)
					TextChanged?.Invoke (this, new TextChangedEventArgs (text, 0, old.Length, text.Length));
			}
		}

		public string Hint { get; set; }
		public InputTypes InputType { get; set; }
		public Color CurrentTextColor { get; private set; }
		public float TextSize { get; private set; }

		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

		public void SetText (string text, BufferType type) { Text = text; }
		public void SetText (Java.Lang.ICharSequence text, BufferType type) { Text = text?.ToString (); }
		public void SetTextColor (Color color) { CurrentTextColor = color; }
		/// <summary>
		/// The unit is ignored: TextSize holds the number as given, while Android converts it to
		/// pixels.
		/// </summary>
		public void SetTextSize (ComplexUnitType unit, float size) { TextSize = size; }
		/// <summary>
		/// The typeface and the width setters below do nothing in this stub, unlike Android, which
		/// applies them.
		/// </summary>
		public void SetTypeface (Typeface tf, TypefaceStyle style) { }
		public void SetFilters (IInputFilter[] filters) { this.filters = filters ?? new IInputFilter[0]; }
		public void SetRawInputType (InputTypes type) { InputType = type; }
		public void SetWidth (int pixels) { }
		public void SetMinWidth (int minPixels) { }

		string Filter (string value)
		{
			foreach (var f in filters.OfType<InputFilterLengthFilter> ())
				if (value.Length > f.Max)
					value = value.Substring (0, f.Max);
			return value;
		}
	}

	public partial class EditText : TextView
	{
		public EditText (Context context) : base (context) { }
		public EditText (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public partial class Button : TextView
	{
		public Button (Context context) : base (context) { }
		public Button (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public partial class CompoundButton : Button
	{
		public CompoundButton (Context context) : base (context) { }
		public CompoundButton (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Checked = attrs?.GetAttributeValue (AndroidNs, "checked") == "true";
		}

		public bool Checked { get; set; }

		// A tap toggles the state before the click handlers run, as on Android.
		public override bool PerformClick ()
		{
			Toggle ();
			return base.PerformClick ();
		}

		public virtual void Toggle () { Checked = !Checked; }
	}

	public partial class CheckBox : CompoundButton
	{
		public CheckBox (Context context) : base (context) { }
		public CheckBox (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public partial class RadioButton : CompoundButton
	{
		public RadioButton (Context context) : base (context) { }
		public RadioButton (Context context, IAttributeSet attrs) : base (context, attrs) { }

		// A checked radio button stays checked when tapped again.
		public override void Toggle () { Checked = true; }
	}
}
