// Stand-in for an Android phone or tablet running the app: it starts the launcher activity, shows each screen as text and takes commands (taps, tabs, back, ...) as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace AndroidDevice
{
	/// <summary>
	/// The device. Start shows the first screen, Run takes one command and returns what the step
	/// printed: what the app wrote to the console (including "open:", "alert:", "crash:" lines)
	/// followed by the screen. RunConsole reads commands from a reader and writes the same text.
	/// </summary>
	public static class TextDevice
	{
		public const string Commands = "tab N, menu, tap N, tool N, back, search TEXT, scroll, refresh, choose N, quit";

		static readonly object runGate = new object ();
		static TextWriter console;
		static StepWriter output;
		static Screen screen;

		/// <summary>
		/// Started as a tablet (Device.Idiom Tablet, drawer beside the page) rather than a phone.
		/// </summary>
		public static bool Tablet { get; set; }

		/// <summary>
		/// Set by `quit`, the end of input or the app closing itself.
		/// </summary>
		public static bool Quit { get; internal set; }

		/// <summary>
		/// Runs inside Forms.Init once the platform is installed, before the activity makes the
		/// app: where a launcher or test points the app's servers elsewhere.
		/// </summary>
		public static Action AfterFormsInit { get; set; }

		internal static MainLoop Loop { get; private set; }

		/// <summary>
		/// The activity marked [Activity(MainLauncher = true)], looked for in the entry assembly,
		/// the assemblies it references and those already loaded.
		/// </summary>
		public static Type FindLauncherActivity ()
		{
			var assemblies = new List<Assembly> ();
			Assembly entry = Assembly.GetEntryAssembly ();
			if (entry != null)
				assemblies.Add (entry);
			LoadReferences (entry, assemblies);
			assemblies.AddRange (AppDomain.CurrentDomain.GetAssemblies ());
			foreach (Assembly assembly in assemblies.Distinct ())
			{
				Type[] types;
				try { types = assembly.GetTypes (); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where (t => t != null).ToArray (); }
				foreach (Type type in types)
				{
					var attribute = type.GetCustomAttribute<ActivityAttribute> ();
					if (attribute != null && attribute.MainLauncher)
						return type;
				}
			}
			throw new InvalidOperationException ("no activity is marked [Activity(MainLauncher = true)]");
		}

		public static string Start (bool tablet)
		{
			return Start (FindLauncherActivity (), tablet);
		}

		/// <summary>
		/// Starts the activity as Android does (create it, OnCreate, then the app's start) and
		/// returns the first screen.
		/// </summary>
		public static string Start (Type activityType, bool tablet)
		{
			lock (runGate)
			{
				Stop ();
				Tablet = tablet;
				Quit = false;
				screen = null;
				if (console == null)
					console = Console.Out;
				output = new StepWriter ();
				Console.SetOut (output);
				HttpWatch.Install ();
				// Waits (the device's, a test runner's) hold pool threads. With the few threads a
				// small machine starts with, the app's requests would queue for a new one while the
				// device already counts the app as settled.
				ThreadPool.GetMinThreads (out int workers, out int ports);
				ThreadPool.SetMinThreads (Math.Max (workers, 32), ports);
				Loop = new MainLoop { Crashed = Report };
				try
				{
					Loop.Invoke (() => {
						var activity = (Activity) Activator.CreateInstance (activityType);
						MethodInfo onCreate = activityType.GetMethod ("OnCreate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						onCreate.Invoke (activity, new object[] { null });
						screen?.App.SendStart ();
						screen?.UpdateShown ();
						return true;
					});
				}
				catch (Exception e)
				{
					Report (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				}
				ShowScreen ();
				return output.Take ();
			}
		}

		/// <summary>
		/// Runs one command on the main thread, waits for the app to settle and returns what was
		/// printed, ending with the screen.
		/// </summary>
		public static string Run (string command)
		{
			lock (runGate)
			{
				if (Loop == null)
					return "no app is running\n";
				if (!Quit)
				{
					Loop.Invoke (() => {
						try
						{
							Execute ((command ?? "").Trim ());
							screen?.UpdateShown ();
						}
						catch (Exception e)
						{
							Report (e);
						}
						return true;
					});
				}
				if (!Quit)
					ShowScreen ();
				return output.Take ();
			}
		}

		/// <summary>
		/// The console device: the first screen, then one command a line until `quit` or the end
		/// of input. Piped commands are echoed as "> command".
		/// </summary>
		public static void RunConsole (Type activityType, bool tablet, TextReader input, TextWriter writer)
		{
			writer.Write (Start (activityType, tablet));
			writer.Flush ();
			string line;
			while (!Quit && (line = input.ReadLine ()) != null)
			{
				if (Console.IsInputRedirected)
					writer.WriteLine ("> " + line);
				writer.Write (Run (line));
				writer.Flush ();
			}
			Stop ();
		}

		/// <summary>
		/// Ends the main thread and gives the console back.
		/// </summary>
		public static void Stop ()
		{
			Loop?.Stop ();
			Loop = null;
			if (console != null)
				Console.SetOut (console);
		}

		static void ShowScreen ()
		{
			if (screen == null)
			{
				Loop.WaitSettled (400, 30000);
				Console.WriteLine ("(no app is shown)");
				return;
			}
			// Pages that appear may start loads of their own, so settle again after they appear.
			for (int i = 0; i < 5; i++)
			{
				Loop.WaitSettled (400, 30000);
				if (!Loop.Invoke (() => screen.UpdateShown ()))
					break;
			}
			string text = Loop.Invoke (() => screen.Render ());
			Console.Write (text);
		}

		static void Execute (string command)
		{
			if (command.Length == 0)
				return;
			string verb = command.Split (' ') [0].ToLowerInvariant ();
			string rest = command.Substring (verb.Length).Trim ();
			if (verb == "quit")
			{
				Quit = true;
				Console.WriteLine ("bye");
				return;
			}
			if (screen == null)
			{
				Console.WriteLine ("no app is shown");
				return;
			}
			if (verb == "search")
			{
				screen.Search (rest);
				return;
			}
			int n = 0;
			bool numbered = verb == "tab" || verb == "tap" || verb == "tool" || verb == "choose";
			if (numbered && !int.TryParse (rest, out n))
			{
				Console.WriteLine (verb + ": give a number, e.g. `" + verb + " 1`");
				return;
			}
			switch (verb)
			{
				case "tab": screen.Tab (n); break;
				case "tap": screen.Tap (n); break;
				case "tool": screen.Tool (n); break;
				case "choose": screen.Choose (n); break;
				case "menu": screen.Menu (); break;
				case "back": screen.Back (); break;
				case "scroll": screen.Scroll (); break;
				case "refresh": screen.Refresh (); break;
				default: Console.WriteLine ("unknown command; commands: " + Commands); break;
			}
		}

		/// <summary>
		/// Called from Forms.Init: installs the platform services, the idiom, the system styles,
		/// the dialogs and loads the app's assemblies so the Registrar finds their renderers.
		/// </summary>
		internal static void InitPlatform (global::Android.Content.Context activity)
		{
			if (Loop == null)
				Loop = new MainLoop { Crashed = Report };
			Device.PlatformServices = new PlatformServices (Loop);
			Device.Info = new ScreenInfo (Tablet);
			Device.SetIdiom (Tablet ? TargetIdiom.Tablet : TargetIdiom.Phone);
			DependencyService.Register<ISystemResourcesProvider, SystemResources> ();
			Dialogs.Install ();

			var assemblies = new List<Assembly> ();
			LoadReferences (Assembly.GetEntryAssembly (), assemblies);
			LoadReferences (activity.GetType ().Assembly, assemblies);

			AfterFormsInit?.Invoke ();
		}

		/// <summary>
		/// Called from LoadApplication: the app is what the screen shows from now on.
		/// </summary>
		internal static void Show (FormsAppCompatActivity activity, Xamarin.Forms.Application app)
		{
			screen = new Screen (activity, app);
		}

		/// <summary>
		/// An exception nobody caught: on Android the app would stop here.
		/// </summary>
		internal static void Report (Exception e)
		{
			var lines = e.ToString ().Split ('\n').Select (l => l.TrimEnd ()).Where (l => l.Length > 0).Take (12);
			Console.WriteLine ("crash: " + string.Join ("\n  ", lines));
		}

		static void LoadReferences (Assembly assembly, List<Assembly> loaded)
		{
			if (assembly == null)
				return;
			foreach (AssemblyName name in assembly.GetReferencedAssemblies ())
			{
				if (name.Name.StartsWith ("System") || name.Name.StartsWith ("Microsoft") || name.Name == "netstandard" || name.Name == "mscorlib")
					continue;
				if (loaded.Any (a => a.GetName ().Name == name.Name))
					continue;
				try
				{
					Assembly referenced = Assembly.Load (name);
					loaded.Add (referenced);
					LoadReferences (referenced, loaded);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// The console while the device runs: it keeps what is written until the step ends.
		/// </summary>
		sealed class StepWriter : TextWriter
		{
			readonly StringBuilder text = new StringBuilder ();

			public override Encoding Encoding
			{
				get { return Encoding.UTF8; }
			}

			public override void Write (char value)
			{
				lock (text) text.Append (value);
			}

			public override void Write (string value)
			{
				lock (text) text.Append (value);
			}

			public override void Write (char[] buffer, int index, int count)
			{
				lock (text) text.Append (buffer, index, count);
			}

			public string Take ()
			{
				lock (text)
				{
					string taken = text.ToString ();
					text.Clear ();
					return taken;
				}
			}
		}
	}

	/// <summary>
	/// Stand-in for the platform's alert dialogs and action sheets: alerts are printed and answered
	/// with their accept button; an action sheet waits for `choose N` (or `back`).
	/// </summary>
	static class Dialogs
	{
		static readonly object subscriber = new object ();
		static bool installed;

		internal static ActionSheetArguments Sheet;

		internal static void Install ()
		{
			if (installed)
				return;
			installed = true;
			MessagingCenter.Subscribe<Page, AlertArguments> (subscriber, Page.AlertSignalName, (page, alert) => {
				string buttons = alert.Accept + (alert.Cancel != null && alert.Accept != null ? "/" : "") + alert.Cancel;
				Console.WriteLine ("alert: " + (alert.Title ?? "") + ": " + (alert.Message ?? "") + " [" + buttons + "]");
				alert.SetResult (alert.Accept != null || alert.Cancel == null);
			});
			MessagingCenter.Subscribe<Page, ActionSheetArguments> (subscriber, Page.ActionSheetSignalName, (page, sheet) => {
				Sheet = sheet;
			});
		}

		internal static List<string> Options (ActionSheetArguments sheet)
		{
			var options = new List<string> ();
			if (sheet.Destruction != null)
				options.Add (sheet.Destruction);
			if (sheet.Buttons != null)
				options.AddRange (sheet.Buttons.Where (b => b != null));
			if (sheet.Cancel != null)
				options.Add (sheet.Cancel);
			return options;
		}
	}
}
