// Stand-in for Android's android.util (AttributeSet, DisplayMetrics, TypedValue units) and android.os (Bundle, IBinder):
// plain values; the attribute set is what the layout inflater read from one XML element.
using System;
using System.Collections.Generic;

namespace Android.Util
{
	// The attributes of one layout element. Values are the XML strings, except "@string/x" which is given as the string.
	public interface IAttributeSet
	{
		string GetAttributeValue (string namespaceURI, string name);
		int GetAttributeResourceValue (string namespaceURI, string attribute, int defaultValue);
	}

	public partial class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; }
		public int WidthPixels { get; set; }
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2,
	}
}

namespace Android.OS
{
	public partial class Bundle : Java.Lang.Object
	{
	}

	public interface IBinder
	{
	}

	internal sealed class Binder : Java.Lang.Object, IBinder
	{
	}
}
