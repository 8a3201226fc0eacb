// Stand-in for Android's resource system (android.content.res.Resources and the packaged resource table):
// resource ids are mapped to names through the generated Resource classes (the application's, found through its
// ResourceDesignerAttribute, else every loaded library's), and values are read from the XML files copied to
// <AppContext.BaseDirectory>/Resources (layout/*.xml, values/*.xml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Content.Res
{
	public partial class Resources : Java.Lang.Object
	{
		internal Resources () { }

		public string GetString (int id)
		{
			var name = ResourceTable.NameOf (id, "string");
			return ResourceTable.Value ("string", name);
		}

		public Color GetColor (int id)
		{
			var name = ResourceTable.NameOf (id, "color");
			return Color.ParseColor (ResourceTable.Value ("color", name));
		}

		public Drawable GetDrawable (int id)
		{
			return new Drawable (ResourceTable.NameOf (id, "drawable"));
		}
	}

	internal static class ResourceTable
	{
		static readonly object gate = new object ();
		static Dictionary<int, (string kind, string name)> byId;
		static Dictionary<(string kind, string name), int> byName;
		static Dictionary<(string kind, string name), string> values;

		internal static string Folder { get { return Path.Combine (AppContext.BaseDirectory, "Resources"); } }

		// Forgets what was read (the host calls it when an application is started).
		internal static void Reset ()
		{
			lock (gate) { byId = null; byName = null; values = null; }
		}

		static string KindOf (string nestedClass)
		{
			switch (nestedClass) {
			case "Dimension": return "dimen";
			case "Attribute": return "attr";
			default: return nestedClass.ToLowerInvariant ();
			}
		}

		static void EnsureLoaded ()
		{
			lock (gate) {
				if (byId != null)
					return;
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
				var ids = new Dictionary<int, (string, string)> ();
				var names = new Dictionary<(string, string), int> ();
				var designers = new List<Type> ();
				var app = Android.Runtime.ResourceIdManager.FindApplicationDesigner ();
				if (app != null)
					designers.Add (app);
				foreach (var asm in AppDomain.CurrentDomain.GetAssemblies ()) {
					if (asm.IsDynamic)
						continue;
					foreach (var a in asm.GetCustomAttributes<Android.Runtime.ResourceDesignerAttribute> ()) {
						var t = asm.GetType (a.FullName);
						if (t != null && !designers.Contains (t))
							designers.Add (t);
					}
				}
				foreach (var designer in designers) {
					foreach (var nested in designer.GetNestedTypes ()) {
						var kind = KindOf (nested.Name);
						foreach (var f in nested.GetFields (BindingFlags.Public | BindingFlags.Static)) {
							if (f.FieldType != typeof (int))
								continue;
							int id = (int) f.GetValue (null);
							if (!ids.ContainsKey (id))
								ids [id] = (kind, f.Name);
							if (!names.ContainsKey ((kind, f.Name)))
								names [(kind, f.Name)] = id;
						}
					}
				}
				var vals = new Dictionary<(string, string), string> ();
				var valuesDir = Path.Combine (Folder, "values");
				if (Directory.Exists (valuesDir)) {
					foreach (var file in Directory.GetFiles (valuesDir, "*.xml")) {
						foreach (var e in XDocument.Load (file).Root.Elements ()) {
							var name = (string) e.Attribute ("name");
							if (name == null)
								continue;
							var kind = e.Name.LocalName == "item" ? (string) e.Attribute ("type") : e.Name.LocalName;
							if (kind != null)
								vals [(kind, name)] = Unescape (e.Value);
						}
					}
				}
				byId = ids;
				byName = names;
				values = vals;
			}
		}

		// aapt's string escapes: \' \" \n \t and \uXXXX; surrounding double quotes keep the text as it is.
		static string Unescape (string s)
		{
			// Only the ends are trimmed, whereas aapt also collapses runs of whitespace in
			// unquoted text into one space.
			s = s.Trim ();
			if (s.Length >= 2 && s [0] == '"' && s [s.Length - 1] == '"')
				s = s.Substring (1, s.Length - 2);
			if (s.IndexOf ('\\') < 0)
				return s;
			var sb = new System.Text.StringBuilder ();
			for (int i = 0; i < s.Length; i++) {
				if (s [i] != '\\' || i + 1 >= s.Length) {
					sb.Append (s [i]);
					continue;
				}
				char c = s [++i];
				if (c == 'n') sb.Append ('\n');
				else if (c == 't') sb.Append ('\t');
				else if (c == 'u' && i + 4 < s.Length) { sb.Append ((char) Convert.ToInt32 (s.Substring (i + 1, 4), 16)); i += 4; }
				else sb.Append (c);
			}
			return sb.ToString ();
		}

		// The name of a resource id; throws Resources.NotFoundException's stand-in when unknown.
		internal static string NameOf (int id, string kind = null)
		{
			EnsureLoaded ();
			if (!byId.TryGetValue (id, out var entry) || (kind != null && entry.kind != kind))
				throw new InvalidOperationException ($"Resource ID #0x{id:x} ({kind ?? "any"}) not found in the Resource classes");
			return entry.name;
		}

		internal static bool TryNameOf (int id, out string kind, out string name)
		{
			EnsureLoaded ();
			kind = name = null;
			if (!byId.TryGetValue (id, out var entry))
				return false;
			kind = entry.kind;
			name = entry.name;
			return true;
		}

		internal static int IdOf (string kind, string name)
		{
			EnsureLoaded ();
			return byName.TryGetValue ((kind, name), out var id) ? id : 0;
		}

		// A value from values/*.xml; a "@kind/name" value is followed.
		internal static string Value (string kind, string name)
		{
			EnsureLoaded ();
			for (int hops = 0; hops < 10; hops++) {
				if (!values.TryGetValue ((kind, name), out var v))
					throw new InvalidOperationException ($"Resource {kind}/{name} not found in {Path.Combine (Folder, "values")}");
				if (!v.StartsWith ("@") || v.IndexOf ('/') < 0)
					return v;
				var r = ParseReference (v);
				kind = r.kind;
				name = r.name;
			}
			throw new InvalidOperationException ($"Resource {kind}/{name}: reference loop");
		}

		// "@+id/x", "@id/x", "@string/x", "@android:id/x" -> (kind, name).
		internal static (string kind, string name) ParseReference (string reference)
		{
			var s = reference.TrimStart ('@', '+');
			// The package prefix is dropped, so "@android:id/x" is looked up among the app's and
			// libraries' Resource classes rather than the framework's, unlike Android.
			int colon = s.IndexOf (':');
			if (colon >= 0)
				s = s.Substring (colon + 1);
			int slash = s.IndexOf ('/');
			return (s.Substring (0, slash), s.Substring (slash + 1));
		}

		internal static string LayoutPath (int layoutId)
		{
			return Path.Combine (Folder, "layout", NameOf (layoutId, "layout") + ".xml");
		}
	}
}
