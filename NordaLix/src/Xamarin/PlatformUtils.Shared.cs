/*
 * Provides platform-neutral helpers and the base behaviour that the concrete PlatformUtils, built
 * on PlatformUtilsAndroid, extends. Instance lazily creates one PlatformUtils that every caller
 * then shares. Init, DialNumberImp, OpenFile and GetDocumentsFolder throw until overridden, and
 * DialNumber and GetLibraryFolder are built on top of them. The static OnPlatform overloads choose
 * a value by Device.RuntimePlatform. The Is* methods test either the runtime platform or the
 * device idiom.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using NordaLix.Utils;
using Xamarin.Forms;

namespace NordaLix.Xamarin {
    public class PlatformUtilsInterface {
        public const string TEL = "tel:";

        /// <summary>
        /// Public and writable, so assigning it directly replaces what Instance returns from then
        /// on.
        /// </summary>
        public static PlatformUtils instance = null;

        public static PlatformUtils Instance {
            get {
                if (instance == null)
                    instance = new PlatformUtils();
                return instance;
            }
        }

        public virtual void Init() { throw new NotImplementedException(); }

        public virtual void GlobalStyles(System.Collections.Generic.Dictionary<string, object> styles) {
            foreach (var s in styles) { }
        }

        public virtual bool DialNumber(string number) {
            // The number must not be null. As a trace, "(555) 123 4567" first becomes " 555) 123
            // 4567" and then "-555)-123-4567"; the closing bracket is kept. Lower-casing comes
            // before the prefix test, so "TEL:" is stripped as well as "tel:".
            number = number.Replace('(', ' ').Replace(' ', '-').ToLower();
            number = number.StartsWith(TEL) ? number.Substring(TEL.Length) : number;
            return DialNumberImp(number);
        }

        protected virtual bool DialNumberImp(string number) { throw new NotImplementedException(); }

        public virtual async Task<Stream> OpenFile(string filename) { throw new NotImplementedException(); }

        public virtual string GetDocumentsFolder() { throw new NotImplementedException(); }

        public virtual string GetLibraryFolder() {
            // Depends on GetDocumentsFolder, so this throws unless a subclass overrides that
            // method. The Library subfolder is created on first use and reused afterwards.
            var dir = System.IO.Path.Combine(GetDocumentsFolder(), "Library");
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return dir;
        }

        public virtual void StatusBar(bool show) { }
        public virtual void StatusBarColor(Color color, bool light) { }

        public virtual string GetFont(string file) {
            return GetFont(file, Path.GetFileNameWithoutExtension(file));
        }

        /// <summary>
        /// With only a file given, the name is the file name without its extension, and the path
        /// defaults to "/Assets".
        /// </summary>
        public virtual string GetFont(string file, string name) {
            return GetFont(file, name, "/Assets");
        }

        public virtual string GetFont(string file, string name, string path) {
            // Builds the font reference each platform expects. Apple platforms get the name alone,
            // Android gets "file#name", and UWP gets "path/file#name". For example,
            // GetFont("Body.ttf") gives "Body.ttf#Body" on Android and "/Assets/Body.ttf#Body" on
            // UWP. Any other platform gets the name.
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.macOS)
                return name;
            else if (Device.RuntimePlatform == Device.Android)
                return file + "#" + name;
            else if (Device.RuntimePlatform == Device.UWP)
                return path + "/" + file + "#" + name;
            return name;
        }

        /// <summary>
        /// The ad hooks default to showing nothing: false for the two show calls and null for the
        /// banner view.
        /// </summary>
        public virtual bool OpenAd() { return false; }
        public virtual bool IntAd() { return false; }

        public virtual View BannerAd() { return null; }

        /// <summary>
        /// Each shorter overload fills the remaining slots with its last argument. OnPlatform(1.0,
        /// 2.0) therefore gives 1 on Android and 2 on Windows, macOS, iOS and every other platform.
        /// </summary>
        public static double OnPlatform(double android, double other)
        {
            return OnPlatform(android, other, other);
        }

        public static double OnPlatform(double android, double windows, double apple)
        {
            return OnPlatform(android, windows, apple, apple);
        }

        public static double OnPlatform(double android, double windows, double mac, double ios)
        {
            // The object overload returns the argument as it was boxed, so the cast back to double
            // always matches the boxed type.
            return (double)OnPlatform(android, windows, mac, ios, ios);
        }

        public static int OnPlatform(int android, int other) {
            return OnPlatform(android, other, other);
        }

        public static int OnPlatform(int android, int windows, int apple) {
            return OnPlatform(android, windows, apple, apple);
        }

        public static int OnPlatform(int android, int windows, int mac, int ios) {
            return (int)OnPlatform(android, windows, mac, ios, ios);
        }

        public static string OnPlatform(string android, string other) {
            return OnPlatform(android, other, other);
        }

        public static string OnPlatform(string android, string windows, string apple) {
            return OnPlatform(android, windows, apple, apple);
        }

        public static string OnPlatform(string android, string windows, string mac, string ios) {
            return (string)OnPlatform(android, windows, mac, ios, ios);
        }
        
        /// <summary>
        /// Platforms are tested in the order Android, UWP, macOS, iOS, and other is returned when
        /// none of them matches.
        /// </summary>
        public static object OnPlatform(object android, object windows, object mac, object ios, object other) {
            if (IsAndroid())
                return android;
            if (IsWindows())
                return windows;
            if (IsMac())
                return mac;
            if (IsiOS())
                return ios;
            return other;
        }

        public static void OpenUrl(string link) {
            try {
                // new Uri throws on a null or malformed link. The exception is caught and logged
                // here, so the caller gets no sign of failure.
                Device.OpenUri(new System.Uri(link));
            } catch (Exception e) {
                System.Console.WriteLine(e.Message);
                System.Console.WriteLine(e.StackTrace);
            }
        }

        public static bool IsAndroid() { return Device.RuntimePlatform == Device.Android; }
        public static bool IsWindows() { return Device.RuntimePlatform == Device.UWP; }
        public static bool IsMac() { return Device.RuntimePlatform == Device.macOS; }
        public static bool IsiOS() { return Device.RuntimePlatform == Device.iOS; }
        public static bool IsApple() { return IsMac() || IsiOS(); }
        public static bool IsTablet() { return Device.Idiom == TargetIdiom.Tablet; }
        public static bool IsDesktop() { return Device.Idiom == TargetIdiom.Desktop; }
        public static bool IsTV() { return Device.Idiom == TargetIdiom.TV; }
        /// <summary>
        /// The idiom groups overlap: a tablet counts as both large and a device, and a phone counts
        /// as both small and a device.
        /// </summary>
        public static bool IsLarge() { return IsTablet() || IsDesktop() || IsTV(); }
        public static bool IsDevice() { return IsPhone() || IsTablet(); }
        public static bool IsSmall() { return IsWatch() || IsPhone(); }
        public static bool IsPhone() { return Device.Idiom == TargetIdiom.Phone; }
        public static bool IsWatch() { return Device.Idiom == TargetIdiom.Watch; }
    }

    /// <summary>
    /// The concrete type that Instance creates; all of its behaviour comes from
    /// PlatformUtilsAndroid.
    /// </summary>
    public class PlatformUtils : PlatformUtilsAndroid {
        public PlatformUtils() { }
    }
}
