// Stand-in for the phone: runs the app on the Android stand-in and reads the user's commands from standard input.
//   dotnet run --project stubs/Device -- [--api URL] [--activity NAME] [--location LAT,LON] [--data DIR]
// The app's files (SpecialFolder.Personal) are kept in DIR, by default the folder appdata beside the program.
// Commands: show | tap ID|TEXT | type ID TEXT | type date yyyy-MM-dd | pick ID N | scroll ID | button TEXT | back | quit
using System;
using System.Globalization;
using System.Text;

namespace Device
{
	static class Program
	{
		static int Main (string [] args)
		{
			string api = "http://127.0.0.1:5080/", activity = null, app = Session.AppAssembly;
			string data = System.IO.Path.Combine (AppContext.BaseDirectory, "appdata");
			double [] location = null;
			for (int i = 0; i < args.Length; i += 2) {
				switch (i + 1 < args.Length ? args [i] : "") {
				case "--api": api = args [i + 1]; break;
				case "--activity": activity = args [i + 1]; break;
				case "--app": app = args [i + 1]; break;
				case "--data": data = args [i + 1]; break;
				case "--location":
					var p = args [i + 1].Split (',');
					location = new [] { double.Parse (p [0], CultureInfo.InvariantCulture), double.Parse (p [1], CultureInfo.InvariantCulture) };
					break;
				default:
					Console.Error.WriteLine ("usage: Device [--api URL] [--activity NAME] [--location LAT,LON] [--data DIR]");
					return 2;
				}
			}
			Console.OutputEncoding = Encoding.UTF8;
			Session.ConfigureApi (api);
			Session.UseDataFolder (data);
			var session = new Session (activity, location, app);
			Console.Write (session.Screen ());
			string line;
			while ((line = Console.ReadLine ()) != null) {
				if (line.Trim () == "quit")
					break;
				if (line.Trim ().Length == 0)
					continue;
				Console.WriteLine ("> " + line.Trim ());
				Console.Write (session.Run (line));
			}
			// Leaving the phone ends the app's process, with whatever threads the app still runs.
			Environment.Exit (0);
			return 0;
		}
	}
}
