// Stand-in for Android and library namespaces the code only imports (no type of theirs is used): each gets
// an internal marker so the namespace exists. Also android.view.animation.Interpolator, only passed along.
namespace Android.Media { internal static class NamespaceMarker { } }
namespace Android.Telephony { internal static class NamespaceMarker { } }
namespace Android.Preferences { internal static class NamespaceMarker { } }
namespace Android.Hardware { internal static class NamespaceMarker { } }
namespace Android.Animation { internal static class NamespaceMarker { } }
namespace Android.App.Admin { internal static class NamespaceMarker { } }
namespace Java.Net { internal static class NamespaceMarker { } }
namespace Java.Nio { internal static class NamespaceMarker { } }
namespace Java.Security { internal static class NamespaceMarker { } }
namespace Javax.Crypto { internal static class NamespaceMarker { } }
namespace Javax.Crypto.Spec { internal static class NamespaceMarker { } }
namespace Org.Json { internal static class NamespaceMarker { } }
namespace Com.Nostra13.Universalimageloader.Core.Assist { internal static class NamespaceMarker { } }
namespace Com.Nostra13.Universalimageloader.Core.Listener { internal static class NamespaceMarker { } }
namespace Com.Nostra13.Universalimageloader.Cache { internal static class NamespaceMarker { } }

namespace Android.Views.Animations
{
	public interface IInterpolator
	{
	}
}
