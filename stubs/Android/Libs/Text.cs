// Stand-in for Android's android.text (input filters, input types, spannable strings, text-change event args)
// and android.text.style spans: plain values; the spans are kept but nothing is drawn.
using System;
using System.Collections.Generic;

namespace Android.Text
{
	public interface IInputFilter
	{
	}

	// Limits a field's text to Max characters (TextView applies it when text is set).
	public partial class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		public InputFilterLengthFilter (int max) { Max = max; }
		public int Max { get; }
	}

	[Flags]
	public enum InputTypes
	{
		Null = 0,
		ClassText = 1,
		ClassNumber = 2,
		ClassPhone = 3,
		TextVariationEmailAddress = 0x20,
		TextVariationPassword = 0x80,
		TextVariationWebEditText = 0xa0,
	}

	[Flags]
	public enum SpanTypes
	{
		ExclusiveExclusive = 0x21,
	}

	public partial class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
	{
		readonly string text;
		public SpannableString (string source) { text = source ?? ""; }

		// Each span with its range, as set.
		public List<(Java.Lang.Object What, int Start, int End)> Spans { get; } = new List<(Java.Lang.Object, int, int)> ();

		public void SetSpan (Java.Lang.Object what, int start, int end, SpanTypes flags)
		{
			Spans.Add ((what, start, end));
		}

		public override string ToString () => text;
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs (IEnumerable<char> text, int start, int beforeCount, int afterCount)
		{
			Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount;
		}
		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}
}

namespace Android.Text.Style
{
	public partial class ForegroundColorSpan : Java.Lang.Object
	{
		public ForegroundColorSpan (Android.Graphics.Color color) { Color = color; }
		public Android.Graphics.Color Color { get; }
	}

	public partial class UnderlineSpan : Java.Lang.Object
	{
		public UnderlineSpan () { }
	}
}
