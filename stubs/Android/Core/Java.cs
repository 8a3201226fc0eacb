// Stand-in for Xamarin's Java.Lang / Java.IO bindings (Java.Lang.Object, Throwable, ICharSequence, Java.IO.File):
// plain .NET objects; Java.Lang.Object boxes the int/string values the code converts to and from it.

namespace Java.Lang
{
	public partial class Object : System.IDisposable
	{
		// The boxed value of an Object made by the implicit conversions (int, string, ...).
		internal object Value;

		public Object () { }
		public Object (System.IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

		public virtual void Dispose () { }

		public override string ToString () { return Value != null ? Value.ToString () : base.ToString (); }

		public static implicit operator Object (int value) { return new Object { Value = value }; }
		public static implicit operator Object (string value) { return value == null ? null : new Object { Value = value }; }
		public static explicit operator int (Object value) { return System.Convert.ToInt32 (value.Value); }
	}

	public interface ICharSequence
	{
	}

	public partial class Throwable : System.Exception
	{
		public Throwable () { }
		public Throwable (string message) : base (message) { }
		public void PrintStackTrace () { System.Console.Error.WriteLine (this); }
	}

	public partial class InterruptedException : Throwable
	{
		public InterruptedException () { }
	}
}

namespace Java.IO
{
	public partial class File : Java.Lang.Object
	{
		public File (string path) { Path = path; }
		internal string Path { get; }
	}
}
