// Stand-in for Android's android.view.LayoutInflater: reads a layout XML file of the app
// (<AppContext.BaseDirectory>/Resources/layout/<name>.xml) and creates its views by reflection (see the contract at
// the top of View.cs); supports nested elements, <include layout="@layout/x"/> and <merge>.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
	public partial class LayoutInflater : Java.Lang.Object
	{
		static readonly string [] frameworkNamespaces = { "Android.Widget.", "Android.Views.", "Android.Webkit." };
		static readonly ConcurrentDictionary<string, Type> types = new ConcurrentDictionary<string, Type> ();

		readonly Context context;

		internal LayoutInflater (Context context) { this.context = context; }

		public View Inflate (int resource, ViewGroup root)
		{
			return Inflate (resource, root, root != null);
		}

		// Returns root when the views were attached to it, else the layout's top view.
		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			var path = ResourceTable.LayoutPath (resource);
			var top = XDocument.Load (path).Root;
			if (top.Name.LocalName == "merge") {
				if (root == null || !attachToRoot)
					throw new InvalidOperationException ("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				AddChildren (top, root);
				return root;
			}
			var view = CreateTree (top);
			if (root != null && view.LayoutParameters == null)
				view.LayoutParameters = LayoutParamsOf (top);
			if (root != null && attachToRoot) {
				root.AddView (view);
				return root;
			}
			return view;
		}

		View CreateTree (XElement element)
		{
			if (element.Name.LocalName == "include") {
				var layout = (string) element.Attribute ("layout");
				var id = ResourceTable.IdOf ("layout", ResourceTable.ParseReference (layout).name);
				// Only the include's android:id is applied, while Android also applies its
				// layout_width, layout_height and visibility; an included <merge> layout, which
				// Android allows, throws here because Inflate is called with no root.
				var included = Inflate (id, null, false);
				var attrs = new XmlAttributeSet (element);
				int includeId = attrs.GetAttributeResourceValue (View.AndroidNs, "id", 0);
				if (includeId != 0)
					included.Id = includeId;
				return included;
			}
			var view = CreateView (element);
			if (view is ViewGroup group)
				AddChildren (element, group);
			view.FinishInflate ();
			return view;
		}

		void AddChildren (XElement parent, ViewGroup group)
		{
			foreach (var child in parent.Elements ()) {
				// Android's inflater gives the parent focus for <requestFocus/>; here the tag is
				// dropped and nothing is focused.
				if (child.Name.LocalName == "requestFocus")
					continue;
				// A nested <merge> is skipped, whereas Android throws an InflateException because
				// <merge> may only be a layout's root.
				if (child.Name.LocalName == "merge")
					continue;
				var v = CreateTree (child);
				if (v.LayoutParameters == null)
					v.LayoutParameters = LayoutParamsOf (child);
				group.AddView (v);
			}
		}

		static ViewGroup.LayoutParams LayoutParamsOf (XElement element)
		{
			return new ViewGroup.LayoutParams (Size ((string) element.Attribute (XName.Get ("layout_width", View.AndroidNs))),
				Size ((string) element.Attribute (XName.Get ("layout_height", View.AndroidNs))));
		}

		static int Size (string value)
		{
			// A missing layout_width or layout_height gives wrap_content here, where Android
			// throws; a size such as "16dp" keeps only its number, taken as pixels with no density
			// scaling.
			if (value == null || value == "wrap_content")
				return ViewGroup.LayoutParams.WrapContent;
			if (value == "match_parent" || value == "fill_parent")
				return ViewGroup.LayoutParams.MatchParent;
			var digits = new string (value.TakeWhile (c => char.IsDigit (c) || c == '.').ToArray ());
			return double.TryParse (digits, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? (int) d : ViewGroup.LayoutParams.WrapContent;
		}

		View CreateView (XElement element)
		{
			var tag = element.Name.LocalName == "view" ? (string) element.Attribute ("class") : element.Name.LocalName;
			var type = FindType (tag);
			if (type == null)
				throw new InvalidOperationException ($"Binary XML: Error inflating class {tag}: no such view class");
			var attrs = new XmlAttributeSet (element);
			var ctor = type.GetConstructor (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new [] { typeof (Context), typeof (IAttributeSet) }, null);
			if (ctor == null)
				throw new InvalidOperationException ($"Binary XML: Error inflating class {tag}: {type.FullName} has no (Context, IAttributeSet) constructor");
			View view;
			try {
				view = (View) ctor.Invoke (new object [] { context, attrs });
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				throw;
			}
			// Views whose constructor passed only the Context to their base.
			view.ApplyViewAttributes (attrs);
			return view;
		}

		static Type FindType (string tag)
		{
			return types.GetOrAdd (tag, t => {
				if (t.Contains ('.'))
					return FindTypeByFullName (t);
				var own = typeof (View).Assembly;
				foreach (var ns in frameworkNamespaces) {
					var type = own.GetType (ns + t);
					if (type != null && typeof (View).IsAssignableFrom (type))
						return type;
				}
				return null;
			});
		}

		static Type FindTypeByFullName (string name)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ()) {
				if (asm.IsDynamic)
					continue;
				var type = asm.GetType (name);
				if (type != null && typeof (View).IsAssignableFrom (type))
					return type;
			}
			return null;
		}
	}

	// The attributes of one layout element (see the contract at the top of View.cs).
	internal sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		readonly XElement element;

		internal XmlAttributeSet (XElement element) { this.element = element; }

		string Raw (string namespaceURI, string name)
		{
			var a = string.IsNullOrEmpty (namespaceURI) ? element.Attribute (name) : element.Attribute (XName.Get (name, namespaceURI));
			return a?.Value;
		}

		public string GetAttributeValue (string namespaceURI, string name)
		{
			var v = Raw (namespaceURI, name);
			if (v != null && v.StartsWith ("@string/"))
				return ResourceTable.Value ("string", v.Substring ("@string/".Length));
			return v;
		}

		public int GetAttributeResourceValue (string namespaceURI, string attribute, int defaultValue)
		{
			var v = Raw (namespaceURI, attribute);
			if (v == null || !v.StartsWith ("@") || v.IndexOf ('/') < 0)
				return defaultValue;
			var r = ResourceTable.ParseReference (v);
			int id = ResourceTable.IdOf (r.kind, r.name);
			return id != 0 ? id : defaultValue;
		}
	}
}
