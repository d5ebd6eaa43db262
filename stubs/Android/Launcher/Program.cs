// Stand-in for the Android launcher: starts the activity marked [Activity(MainLauncher = true)], as tapping the app's icon would, on the text device.
//
//   dotnet run --project CalleBex.Droid -- [--tablet] [--server URL]
//
//   --tablet      the device is a tablet (default: a phone)
//   --server URL  the app's servers (the film-review WordPress site and the app-list API) are at
//                 URL, e.g. http://127.0.0.1:5080 (see stubs/Server); default: their real addresses
//
// The screen is printed as text; type one command a line:
//   tab N, menu, tap N, tool N, back, search TEXT, scroll, refresh, choose N, quit
using System;
using AndroidDevice;

namespace AndroidLauncher
{
	static class Program
	{
		static int Main (string[] args)
		{
			bool tablet = false;
			string server = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args [i] == "--tablet")
					tablet = true;
				else if (args [i] == "--server" && i + 1 < args.Length)
					server = args [++i];
				else
				{
					Console.Error.WriteLine ("usage: [--tablet] [--server URL]");
					return 2;
				}
			}
			if (server != null)
				TextDevice.AfterFormsInit = () => PointServersAt (server);
			TextDevice.RunConsole (TextDevice.FindLauncherActivity (), tablet, Console.In, Console.Out);
			return 0;
		}

		/// <summary>
		/// Keeps each server's path and query, replacing its scheme and host with the given address.
		/// </summary>
		static void PointServersAt (string server)
		{
			string root = server.TrimEnd ('/');
			global::Pritario.Pritario.Site.Url = root;
			var api = new Uri (global::NordaLix.Api.Android.Android.url);
			global::NordaLix.Api.Android.Android.Url = root + api.PathAndQuery;
		}
	}
}
