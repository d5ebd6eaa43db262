// Stand-in for Xamarin.Forms.Platform.Android's platform services (AndroidPlatformServices, its ticker, isolated store, device info and system styles).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AndroidDevice
{
	sealed class PlatformServices : IPlatformServices
	{
		static readonly HttpClient http = new HttpClient ();
		readonly MainLoop loop;
		readonly List<Timer> timers = new List<Timer> ();

		public PlatformServices (MainLoop loop)
		{
			this.loop = loop;
		}

		public bool IsInvokeRequired
		{
			get { return !loop.IsCurrent; }
		}

		public OSAppTheme RequestedTheme
		{
			// Android's platform services follow the system's night mode and report Dark when it
			// is on; this stub always reports Light.
			get { return OSAppTheme.Light; }
		}

		public string RuntimePlatform
		{
			get { return Device.Android; }
		}

		public void BeginInvokeOnMainThread (Action action)
		{
			loop.Enqueue (action);
		}

		public Ticker CreateTicker ()
		{
			return new LoopTicker (loop);
		}

		public Assembly[] GetAssemblies ()
		{
			return AppDomain.CurrentDomain.GetAssemblies ();
		}

		public string GetHash (string input)
		{
			return GetMD5Hash (input);
		}

		public string GetMD5Hash (string input)
		{
			byte[] hash = MD5.HashData (Encoding.UTF8.GetBytes (input));
			return Convert.ToHexString (hash).ToLowerInvariant ();
		}

		/// <summary>
		/// Android's sizes, in scaled pixels.
		/// </summary>
		public double GetNamedSize (NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
				case NamedSize.Micro: return 10;
				case NamedSize.Small: return 14;
				case NamedSize.Medium: return 17;
				case NamedSize.Large: return 22;
				case NamedSize.Body: return 16;
				case NamedSize.Caption: return 12;
				case NamedSize.Header: return 96;
				case NamedSize.Title: return 24;
				case NamedSize.Subtitle: return 16;
				default: return 14;
			}
		}

		public Color GetNamedColor (string name)
		{
			// Android's platform services map Android's named platform colors to their values;
			// this stub gives Color.Default for every name.
			return Color.Default;
		}

		public async Task<Stream> GetStreamAsync (Uri uri, CancellationToken cancellationToken)
		{
			HttpResponseMessage response = await http.GetAsync (uri, cancellationToken);
			if (!response.IsSuccessStatusCode)
				return null;
			return await response.Content.ReadAsStreamAsync ();
		}

		public IIsolatedStorageFile GetUserStoreForApplication ()
		{
			string folder = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "TextDevice", "IsolatedStore");
			return new FolderStore (folder);
		}

		public void OpenUriAction (Uri uri)
		{
			// Android's platform services open the address with a view intent; this stub only
			// prints it.
			Console.WriteLine ("open: " + uri);
		}

		public void StartTimer (TimeSpan interval, Func<bool> callback)
		{
			Timer timer = null;
			timer = new Timer (_ => loop.Enqueue (() => {
				if (callback ())
				{
					timer.Change (interval, Timeout.InfiniteTimeSpan);
				}
				else
				{
					timer.Dispose ();
					lock (timers) timers.Remove (timer);
				}
			}), null, Timeout.Infinite, Timeout.Infinite);
			lock (timers) timers.Add (timer);
			timer.Change (interval, Timeout.InfiniteTimeSpan);
		}

		public void QuitApplication ()
		{
			Console.WriteLine ("quit: the app closes itself");
			TextDevice.Quit = true;
		}

		/// <summary>
		/// Nothing is measured here; every native view asks for the same small size.
		/// </summary>
		public SizeRequest GetNativeSize (VisualElement view, double widthConstraint, double heightConstraint)
		{
			// Android's platform services measure the native view through its renderer; this stub
			// always gives 100 by 40, whatever the constraints.
			return new SizeRequest (new Size (100, 40));
		}
	}

	/// <summary>
	/// Animation frames, about 60 a second, run on the main thread.
	/// </summary>
	sealed class LoopTicker : Ticker
	{
		readonly MainLoop loop;
		Timer timer;

		public LoopTicker (MainLoop loop)
		{
			this.loop = loop;
		}

		protected override void EnableTimer ()
		{
			timer = new Timer (_ => loop.Enqueue (() => SendSignals ()), null, 16, 16);
		}

		protected override void DisableTimer ()
		{
			timer?.Dispose ();
			timer = null;
		}
	}

	/// <summary>
	/// The app's isolated storage: a folder on this machine.
	/// </summary>
	sealed class FolderStore : IIsolatedStorageFile
	{
		readonly string root;

		public FolderStore (string root)
		{
			this.root = root;
			Directory.CreateDirectory (root);
		}

		string Full (string path)
		{
			return Path.Combine (root, path.TrimStart ('/', '\\'));
		}

		public Task CreateDirectoryAsync (string path)
		{
			Directory.CreateDirectory (Full (path));
			return Task.CompletedTask;
		}

		public Task<bool> GetDirectoryExistsAsync (string path)
		{
			return Task.FromResult (Directory.Exists (Full (path)));
		}

		public Task<bool> GetFileExistsAsync (string path)
		{
			return Task.FromResult (File.Exists (Full (path)));
		}

		public Task<DateTimeOffset> GetLastWriteTimeAsync (string path)
		{
			return Task.FromResult (new DateTimeOffset (File.GetLastWriteTimeUtc (Full (path))));
		}

		public Task<Stream> OpenFileAsync (string path, FileMode mode, FileAccess access)
		{
			return OpenFileAsync (path, mode, access, FileShare.Read);
		}

		public Task<Stream> OpenFileAsync (string path, FileMode mode, FileAccess access, FileShare share)
		{
			return Task.FromResult<Stream> (new FileStream (Full (path), mode, access, share));
		}
	}

	/// <summary>
	/// The screen: a common phone (411 x 731 dp) or tablet (800 x 1280 dp).
	/// </summary>
	sealed class ScreenInfo : DeviceInfo
	{
		readonly bool tablet;

		public ScreenInfo (bool tablet)
		{
			this.tablet = tablet;
		}

		public override Size PixelScreenSize
		{
			// Android's device info reads the display's real metrics; here the pixel size, scaled
			// size and scaling factor are fixed for each idiom, with 1080 / 2.625 ≈ 411 and 1600 /
			// 2 = 800.
			get { return tablet ? new Size (1600, 2560) : new Size (1080, 1920); }
		}

		public override Size ScaledScreenSize
		{
			get { return tablet ? new Size (800, 1280) : new Size (411, 731); }
		}

		public override double ScalingFactor
		{
			get { return tablet ? 2.0 : 2.625; }
		}
	}

	/// <summary>
	/// The system styles behind Device.Styles (Application's constructor asks for them).
	/// </summary>
	sealed class SystemResources : ISystemResourcesProvider
	{
		public IResourceDictionary GetSystemResources ()
		{
			var resources = new ResourceDictionary ();
			resources [Device.Styles.TitleStyleKey] = LabelStyle (24);
			resources [Device.Styles.SubtitleStyleKey] = LabelStyle (16);
			resources [Device.Styles.BodyStyleKey] = LabelStyle (14);
			resources [Device.Styles.CaptionStyleKey] = LabelStyle (12);
			resources [Device.Styles.ListItemTextStyleKey] = LabelStyle (16);
			resources [Device.Styles.ListItemDetailTextStyleKey] = LabelStyle (14);
			return resources;
		}

		static Style LabelStyle (double size)
		{
			var style = new Style (typeof (Label));
			style.Setters.Add (new Setter { Property = Label.FontSizeProperty, Value = size });
			return style;
		}
	}
}
