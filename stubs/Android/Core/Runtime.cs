// Stand-in for Xamarin's Android.Runtime (ResourceIdManager, ResourceDesignerAttribute, GeneratedEnumAttribute,
// JniHandleOwnership) and the framework's empty Android.Resource class.
using System;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
	// Marks the assembly's generated Resource class; the application's has IsApplication = true.
	[AttributeUsage (AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute (string fullName) { FullName = fullName; }
		public string FullName { get; set; }
		public bool IsApplication { get; set; }
	}

	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}

	public static class ResourceIdManager
	{
		static bool updated;
		static readonly object gate = new object ();

		// Called by the libraries' Resource static constructors: runs the application's
		// Resource.UpdateIdValues() once, which copies the app's ids into the libraries' Resource classes.
		public static void UpdateIdValues ()
		{
			lock (gate) {
				if (updated)
					return;
				var designer = FindApplicationDesigner ();
				if (designer == null)
					return;
				updated = true;
				var m = designer.GetMethod ("UpdateIdValues", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
				m?.Invoke (null, null);
			}
		}

		// The application's generated Resource class, found through its ResourceDesignerAttribute among loaded assemblies.
		internal static Type FindApplicationDesigner ()
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ()) {
				if (asm.IsDynamic)
					continue;
				foreach (var a in asm.GetCustomAttributes<ResourceDesignerAttribute> ()) {
					if (!a.IsApplication)
						continue;
					var t = asm.GetType (a.FullName);
					if (t != null)
						return t;
				}
			}
			return null;
		}
	}
}

namespace Android
{
	// The framework's resource ids (android.R); the code only imports it.
	public partial class Resource
	{
	}
}
