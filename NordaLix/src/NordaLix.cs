/*
 * Acts as the static hub for a Xamarin.Forms app. It holds global settings and themes, plus three
 * renderer registries that pick how an item's page, header content and list cells are drawn. It
 * routes an item to a web view, the system browser, a modal sheet or a parent container, depending
 * on link-handling modes set on the item, its parent or globally. It runs startup and login by
 * swapping the application's main page, keeps a count of the modals it pushed, and persists
 * settings and an in-app purchase under prefixed keys. Init must run first, because SetMainPage,
 * Start and ShowModal do nothing while App is null.
 */
using Newtonsoft.Json.Linq;
using NordaLix.Api;
using NordaLix.UI;
using NordaLix.UI.Theme;
using NordaLix.Utils;
using NordaLix.Xamarin;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Application = Xamarin.Forms.Application;
using Page = Xamarin.Forms.Page;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace NordaLix {
    public static class NordaLix {
        /// <summary>
        /// Global link-handling fallback, checked in Open together with the item's and the parent's
        /// values. With the default Native, none of Open's explicit branches match unless the item
        /// or parent asks for one, so the item opens in its parent.
        /// </summary>
        public static long HandleLinks { get; set; } = (long)HandleType.Native;
        /// <summary>
        /// Read only by Open(string, ...) after the parent and global link checks and CanOpen have
        /// not handled the URL: WebView sends the URL to a web view, and any other value sends it
        /// to the browser.
        /// </summary>
        public static long HandleOpen { get; set; } = (long)HandleType.Browser;
        public static bool ShareButton { get; set; } = true;

        /// <summary>
        /// Init overwrites this with the main assembly's name.
        /// </summary>
        public static string Name { get; set; } = Options.NAME;
        public static string Analytics { get; set; } = null;
        public static bool EnableAnalytics { get; set; } = true;
        public static bool LogPrefix { get; set; } = true;
        public static bool FullLink { get; set; } = true;
        public static bool Debug { get; set; } = false;

        /// <summary>
        /// SettingsKey prepends this prefix, so the key "purchase" is stored as
        /// "_nordalix.purchase".
        /// </summary>
        public const string SETTINGS_PREFIX = "_nordalix.";
        public const string VIEW = "View";

        /// <summary>
        /// Default theme used by every overload that takes no explicit Design. ContrastDesign is
        /// read only by ContrastNavigator.
        /// </summary>
        public static Design Design { get; set; } = new LightTheme();
        public static Design ContrastDesign { get; set; } = new DarkTheme();

        public static string WebViewSuffix = "";
        /// <summary>
        /// Appended as-is to every URL in LoadBrowser, so any separator it needs, such as "?", must
        /// be part of the suffix itself.
        /// </summary>
        public static string BrowserSuffix = "";
        public static string UserAgent = "";

        /// <summary>
        /// Number of days for URL image caching in GetImage. Zero or less turns caching off, and
        /// the default of 7 gives a validity of seven days.
        /// </summary>
        public static int ImageCache { get; set; } = 7;
        public static Dictionary<string, ApiImageLoader> ImageLoaders = new Dictionary<string, ApiImageLoader>();
        /// <summary>
        /// Filled by LoadImage, mapping each original URL to the string its loader returned.
        /// </summary>
        public static Dictionary<string, string> CachedImages = new Dictionary<string, string>();

        public static string AndroidBanner = "";
        public static string iOSBanner = "";
        public static string AndroidInt = "";
        public static string iOSInt = "";
        public static string AndroidOpen = "";
        public static string iOSOpen = "";

        public static bool Toggle = false;
        public static string PrivacyUrl = "";
        public static string TermsUrl = "";
        public static string HelpUrl = "";
        public static string WebsiteUrl = "";
        public static string SignupUrl = "";
        public static string Logo = "";
        /// <summary>
        /// Any entry makes HasSubscriptions true, which on Android sends ShowSignup to SignupUrl
        /// instead of the in-app signup page.
        /// </summary>
        public static Dictionary<string, string> Subscriptions = new Dictionary<string, string>();


        /// <summary>
        /// When null, Start shows the parent page without a login check and Logout takes its
        /// purchase-clearing branch. DoLogin calls it without a null check, so it needs a value
        /// before DoLogin runs.
        /// </summary>
        public static Authentication Auth = null;

        /// <summary>
        /// Both the flag and a non-blank Analytics value are required.
        /// </summary>
        public static bool AnalyticsEnabled => EnableAnalytics && !StringUtils.Blank(Analytics);

        public static Application App = null;
        public static Parent Parent = null;
        public static User User = null;

        /// <summary>
        /// Target of PauseMedia and ResumeMedia. When it is null, both do nothing.
        /// </summary>
        public static AdvancedWebView CurrentWebView = null;

        /// <summary>
        /// In Start, lets a stored purchase stand in for a logged-in user.
        /// </summary>
        public static bool PurchaseOnly = false;

        private static LoginView login = null;
        public static LoginView Login {
            // Created on first read. Assigning null makes the next read build a fresh view.
            get { login = (login == null) ? new LoginView() : login; return login; }
            set { login = value; }
        }

        private static SignupView signup = null;
        public static SignupView Signup {
            get { signup = (signup == null) ? new SignupView() : signup; return signup; }
            set { signup = value; }
        }

        /// <summary>
        /// Sets the theme before the two-argument Init runs, so the placeholder page already takes
        /// this theme's NavBackgroundColor.
        /// </summary>
        public static void Init(Application app, Assembly main, Design theme) {
            Console.WriteLine(1);
            Design = theme;
            Init(app, main);
        }

        /// <summary>
        /// App must be assigned before SetMainPage, which ignores calls while App is null. The
        /// plain ContentPage stays as the main page until Start installs the real one.
        /// </summary>
        public static void Init(Application app, Assembly main) {
            App = app;
            var main_page = new ContentPage();
            main_page.BackgroundColor = Design.NavBackgroundColor;
            SetMainPage(main_page);
            Options.Main = main;
            Name = main.GetName().Name;
            PlatformUtilsInterface.Instance.Init();

            if (AnalyticsEnabled) {
            }
        }

        public static void AddAssembly(Assembly assembly) {
            Options.AddAssembly(assembly);
        }

        /// <summary>
        /// Overrides keyed by an item's exact runtime type. GetRenderer consults these before
        /// scoring the list, and subclasses of a key do not match.
        /// </summary>
        private static Dictionary<Type, Renderer> SpecificPageRenderers = new Dictionary<Type, Renderer>();
        /// <summary>
        /// Renderers scored by CanRender. Because only a strictly higher score replaces the current
        /// best, a renderer earlier in this list wins ties.
        /// </summary>
        private static List<Renderer> PageRenderers = new List<Renderer>() {
            new ViewRenderer(),
            new TableListRenderer(),
            new ScrollListRenderer(),
            new WebViewRenderer()
        };

        public static void AddPageRenderer(PageRenderer renderer) {
            // Appended at the end, so it loses any tie with the built-in renderers.
            PageRenderers.Add(renderer);
        }

        public static void AddPageRenderer(Api.Item item, PageRenderer renderer) {
            AddPageRenderer(item.GetType(), renderer);
        }

        public static void AddPageRenderer(Type type, PageRenderer renderer) {
            // Dictionary.Add throws if the type already has an override, so call
            // RemoveSpecificPageRenderer first to replace one.
            SpecificPageRenderers.Add(type, renderer);
        }

        /// <summary>
        /// Finds a registered renderer by its own exact class, not by item type, and returns null
        /// when none matches.
        /// </summary>
        public static PageRenderer GetPageRenderer(Type type) {
            return (PageRenderer)GetRenderer(type, PageRenderers);
        }

        public static PageRenderer GetPageRenderer(Api.Item item) {
            // Passes -1 as the index because a page has no list position.
            return (PageRenderer)GetRenderer(item, PageRenderers, SpecificPageRenderers, -1);
        }

        /// <summary>
        /// Removes only the first renderer whose class exactly matches.
        /// </summary>
        public static void RemovePageRenderer(Type type) {
            RemoveRenderer(type, PageRenderers);
        }

        public static void RemoveSpecificPageRenderer(Type type) {
            SpecificPageRenderers.Remove(type);
        }

        private static Dictionary<Type, Renderer> SpecificContentRenderers = new Dictionary<Type, Renderer>();
        /// <summary>
        /// Built-in header renderers, scored in the same way as page renderers.
        /// </summary>
        private static List<Renderer> ContentRenderers = new List<Renderer>() {
            new PublisherHeaderRenderer(),
            new ImageSwipeHeaderRenderer(),
            new SimpleHeaderRenderer()
        };

        public static void AddContentRenderer(ContentRenderer renderer) {
            ContentRenderers.Add(renderer);
        }

        public static void AddContentRenderer(Api.Item item, ContentRenderer renderer) {
            AddContentRenderer(item.GetType(), renderer);
        }

        public static void AddContentRenderer(Type type, ContentRenderer renderer) {
            SpecificContentRenderers.Add(type, renderer);
        }

        public static ContentRenderer GetContentRenderer(Type type) {
            return (ContentRenderer)GetRenderer(type, ContentRenderers);
        }

        public static ContentRenderer GetContentRenderer(Api.Item item) {
            return (ContentRenderer)GetRenderer(item, ContentRenderers, SpecificContentRenderers, -1);
        }

        public static void RemoveContentRenderer(Type type) {
            RemoveRenderer(type, ContentRenderers);
        }

        public static void RemoveSpecificContentRenderer(Type type) {
            SpecificContentRenderers.Remove(type);
        }

        private static Dictionary<Type, Renderer> SpecificCellRenderers = new Dictionary<Type, Renderer>();
        /// <summary>
        /// Built-in cell renderers, scored per item and list position. On equal scores, the one
        /// listed first wins.
        /// </summary>
        private static List<Renderer> CellRenderers = new List<Renderer>() {
            new AppCellRenderer(),
            new PublishCellRenderer(),
            new MenuCellRenderer(),
            new SquareIconCellRenderer(),
            new IconCellRenderer(),
            new ThumbnailCellRenderer(),
            new SimpleCellRenderer(),
            new TextCellRenderer(),
            new ViewCellRenderer()
        };

        public static void AddCellRenderer(CellRenderer renderer) {
            CellRenderers.Add(renderer);
        }

        public static void AddCellRenderer(Api.Item item, CellRenderer renderer) {
            AddCellRenderer(item.GetType(), renderer);
        }

        public static void AddCellRenderer(Type type, CellRenderer renderer) {
            SpecificCellRenderers.Add(type, renderer);
        }

        public static CellRenderer GetCellRenderer(Type type) {
            return (CellRenderer)GetRenderer(type, CellRenderers);
        }

        /// <summary>
        /// The index is handed to CanRender, so a cell renderer can score the same item differently
        /// depending on where it sits in a list.
        /// </summary>
        public static CellRenderer GetCellRenderer(Api.Item item, long index) {
            return (CellRenderer)GetRenderer(item, CellRenderers, SpecificCellRenderers, index);
        }

        public static void RemoveCellRenderer(Type type) {
            RemoveRenderer(type, CellRenderers);
        }

        public static void RemoveSpecificCellRenderer(Type type) {
            SpecificCellRenderers.Remove(type);
        }

        public static void Log(string message) {
            Log(message, null);
        }

        /// <summary>
        /// Writes only while Debug is true, appending ": " and the object's text when an object is
        /// given.
        /// </summary>
        public static void Log(string message, object obj) {
            if(Debug) {
                Console.WriteLine(message + ((obj != null) ? ": " + obj.ToString() : ""));
            }
        }

        /// <summary>
        /// For example, Prefix "news" and Suffix "list" give "news.list".
        /// </summary>
        public static string GetItemCode(Api.Item item) {
            return item.Prefix + "." + item.Suffix;
        }

        /// <summary>
        /// An exact-type override returns immediately. Otherwise the highest CanRender score wins,
        /// for example scores 0, 5 and 5 pick the second renderer. An empty list returns null.
        /// </summary>
        private static Renderer GetRenderer(Api.Item item, List<Renderer> renderers, Dictionary<Type, Renderer> specific, long index) {
            if(specific.ContainsKey(item.GetType())) {
                var ren = specific[item.GetType()];
                Log("GetRenderer", ren);
                return ren;
            }
            Renderer maxRen = null;
            foreach(var rend in renderers) {
                if(maxRen == null || (rend.CanRender(item, index) > maxRen.CanRender(item, index))) {
                    maxRen = rend;
                }
            }
            Log("GetRenderer", maxRen);
            return maxRen;
        }

        /// <summary>
        /// Compares with ==, so a subclass of the requested type is not returned.
        /// </summary>
        private static Renderer GetRenderer(Type type, List<Renderer> renderers) {
            foreach(var rend in renderers) {
                if(rend.GetType() == type) {
                    Log("GetRenderer", type);
                    return rend;
                }
            }
            return null;
        }

        private static void RemoveRenderer(Type type, List<Renderer> renderers) {
            foreach(var rend in renderers) {
                if(rend.GetType() == type) {
                    // Returning right after Remove stops the foreach, which would otherwise throw
                    // for iterating a list that has just changed.
                    renderers.Remove(rend);
                    return;
                }
            }
        }

        /// <summary>
        /// The modal overload always takes its bar colors from the global Design and its title and
        /// icon from the item.
        /// </summary>
        public static NavParent Manual(Api.Item item, bool modal) {
            return Manual(item, item.Title, item.Icon, Design.BarColor, Design.BarTextColor, modal);
        }
        
        public static NavParent Manual(Api.Item item) {
            return Manual(item, item.Title);
        }

        public static NavParent Manual(Api.Item item, string title) {
            return Manual(item, title, item.Icon);
        }

        public static NavParent Manual(Api.Item item, string title, string icon) {
            return Manual(item, title, icon, Design);
        }

        public static NavParent Manual(Api.Item item, string title, string icon, Design design) {
            return Manual(item, title, icon, design.BarColor, design.BarTextColor);
        }

        public static NavParent Manual(Api.Item item, string title, string icon, Color barcolor, Color textcolor) {
            return Manual(item, title, icon, barcolor, textcolor, false);
        }

        /// <summary>
        /// Opens the item into a new NavParent, then styles its Navigator. Unlike Navigator, it
        /// does not call Start, so the main page is left alone.
        /// </summary>
        public static NavParent Manual(Api.Item item, string title, string icon, Color barcolor, Color textcolor, bool modal) {
            var parent = new NavParent() { IsModal = modal };
            parent.Open(item);
            parent.Navigator.BarBackgroundColor = barcolor;
            parent.Navigator.BarTextColor = textcolor;
            parent.Navigator.Title = title;
            parent.Navigator.IconImageSource = icon;
            return parent;
        }

        public static async Task<bool> Open(Api.Item item, Parent parent) {
            return await NordaLix.Open(item, parent, Design);
        }

        /// <summary>
        /// Branch order sets precedence. For items with a link, WebView is checked before Browser,
        /// then WebViewLoad, BrowserLoad and InApp, and otherwise OpenParent. Each check ORs the
        /// item, parent and global values, so for example a linked item marked Browser still opens
        /// in a web view if the global value is WebView.
        /// </summary>
        public static async Task<bool> Open(Api.Item item, Parent parent, Design design) {
            if(!StringUtils.Blank(item.Link)) {
                if(item.HandleLinks == (long)Api.HandleType.WebView || parent.HandleLinks == (long)Api.HandleType.WebView || HandleLinks == (long)HandleType.WebView) {
                    return await LoadWebView(item, parent, design);
                }
            }
            if(!StringUtils.Blank(item.Link)) {
                if(item.HandleLinks == (long)Api.HandleType.Browser || parent.HandleLinks == (long)Api.HandleType.Browser || HandleLinks == (long)HandleType.Browser) {
                    return await LoadBrowser(item.Link);
                }
            }
            // The Load variants do not require a link. Load runs first so the item's data, and for
            // BrowserLoad its Link, are filled before showing, and Load's result is not checked.
            if(item.HandleLinks == (long)Api.HandleType.WebViewLoad || parent.HandleLinks == (long)Api.HandleType.WebViewLoad || HandleLinks == (long)HandleType.WebViewLoad) {
                await Load(item);
                return await LoadWebView(item, parent, design);
            }
            if(item.HandleLinks == (long)Api.HandleType.BrowserLoad || parent.HandleLinks == (long)Api.HandleType.BrowserLoad || HandleLinks == (long)HandleType.BrowserLoad) {
                await Load(item);
                return await LoadBrowser(item.Link);
            }
            if(item.HandleLinks == (long)Api.HandleType.InApp || parent.HandleLinks == (long)Api.HandleType.InApp || HandleLinks == (long)HandleType.InApp) {
                var parentm = Manual(item, true);
                // This presentation style is an iOS-specific setting, and other platforms ignore
                // it.
                parentm.Navigator.On<iOS>().SetModalPresentationStyle(UIModalPresentationStyle.FormSheet);
                await ShowModal(parentm.Navigator);
                return true;
            }
            return await OpenParent(item, parent, design);
        }

        public static async Task<bool> OpenParent(Api.Item item, Parent parent) {
            return await OpenParent(item, parent, Design);
        }

        public static async Task<bool> OpenParent(Api.Item item, Parent parent, Design design) {
            return await OpenParent(item, parent, design, null);
        }

        /// <summary>
        /// When analytics is on, builds a page code and name inside a try, so any exception there
        /// is only printed and the open continues. For example, with LogPrefix the code is
        /// "news.list", and the name is the Id if there is no link, else the full link or
        /// NetUtils.GetPage's result. A null renderer lets the parent choose its own.
        /// </summary>
        public static async Task<bool> OpenParent(Api.Item item, Parent parent, Design design, Renderer renderer) {
            if(AnalyticsEnabled) {
                try {
                    string prefix = (LogPrefix ? item.Prefix + "." : "") + item.Suffix;
                    string page = StringUtils.Blank(item.Link) ? item.Id : (FullLink ? item.Link : NetUtils.GetPage(item.Link));
                } catch(Exception e) { Console.WriteLine("Analytics Error: " + e.Message); }
            }
            if(renderer == null) {
                return await parent.Open(item, design);
            } else {
                return await parent.Open(item, design, renderer);
            }
        }

        public static Api.Item CanOpen(string url) {
            return null;
        }

        /// <summary>
        /// Wraps the URL in a StaticItem, then checks only the parent and global link modes,
        /// WebView before Browser. If CanOpen returns an item, that item opens in the parent;
        /// otherwise HandleOpen decides between web view and browser.
        /// </summary>
        public static async Task<bool> Open(string url, Parent parent, Design design) {
            var item = new Api.StaticItem();
            item.Link = url;
            if(parent.HandleLinks == (long)Api.HandleType.WebView || HandleLinks == (long)HandleType.WebView) {
                return await LoadWebView(item, parent, design);
            }
            if(parent.HandleLinks == (long)Api.HandleType.Browser || HandleLinks == (long)HandleType.Browser) {
                return await LoadBrowser(url);
            }
            Api.Item found;
            if((found = CanOpen(url)) != null) {
                return await OpenParent(found, parent, design);
            } else {
                if (HandleOpen == (long)HandleType.WebView) {
                    return await LoadWebView(item, parent, design);
                }
                return await LoadBrowser(url);
            }
        }

        /// <summary>
        /// Forces a new WebViewRenderer, which bypasses the scored page-renderer lookup.
        /// </summary>
        public static async Task<bool> LoadWebView(Api.Item item, Parent parent, Design design) {
            return await OpenParent(item, parent, design, new WebViewRenderer());
        }

        /// <summary>
        /// Returns true once the URL and BrowserSuffix are handed to the platform.
        /// </summary>
        public static async Task<bool> LoadBrowser(string url) {
            PlatformUtilsInterface.OpenUrl(url + BrowserSuffix);
            return true;
        }

        /// <summary>
        /// Search items return false without loading.
        /// </summary>
        public static async Task<bool> Load(Api.Item item) {
            if(item.IsSearch) {
                return false;
            }
            return await item.LoadData();
        }

        public static View Render(Api.Item item, Parent parent, Page page, Design design) {
            return Render(item, parent, page, design, null);
        }

        public static View Render(Api.Item item, Parent parent, Page page, Design design, Renderer renderer) {
            // With no explicit renderer this falls back to the best-scoring page renderer, so at
            // least one must be registered.
            renderer = (renderer != null) ? renderer : GetPageRenderer(item);
            return renderer.Render(item, parent, page, design);
        }

        public static ImageSource GetPixel() {
            // An embedded resource name with no "://", so it goes through GetImage's resource
            // branch.
            return GetImage("NordaLix.pixel.png");
        }

        public static ImageSource GetImage(string url) {
            if(!StringUtils.Blank(url)) {
                string lower = url.ToLower();
                if(lower.StartsWith("http://") || lower.StartsWith("https://")) {
                    return new UriImageSource {
                        Uri = new Uri(url),
                        CachingEnabled = ImageCache > 0,
                        CacheValidity = new TimeSpan(ImageCache, 0, 0, 0)
                    };
                }
                if(lower.StartsWith("file:///")) {
                    return ImageSource.FromFile(url.Substring("file://".Length));
                }
                if(url.Contains("://")) {
                    // An unregistered scheme drops through to FromFile with the whole URL.
                    string prefix = url.Substring(0, url.IndexOf("://"));
                    if(ImageLoaders.ContainsKey(prefix)) {
                        return new ApiImageSource() { ApiUrl = url };
                    }
                } else {
                    var assembly = FileUtils.GetAssembly(url);
                    if(assembly != null) {
                        return ImageSource.FromResource(url, assembly);
                    }
                }
                return ImageSource.FromFile(url);
            }
            return Resources.GetPixel();
        }

        public static void AddImageLoader(string prefix, ApiImageLoader loader) {
            ImageLoaders.Add(prefix, loader);
        }

        /// <summary>
        /// The cache is checked before the loader, so each URL reaches its loader once its first
        /// load has completed. URLs without "://" or with an unregistered scheme return null and
        /// are not cached.
        /// </summary>
        public static async Task<string> LoadImage(string url) {
            if(url.Contains("://")) {
                if(CachedImages.ContainsKey(url)) {
                    return CachedImages[url];
                }
                string prefix = url.Substring(0, url.IndexOf("://"));
                if(ImageLoaders.ContainsKey(prefix)) {
                    string newUrl = await ImageLoaders[prefix].LoadImage(url);
                    // The loader's result is stored even if it is null.
                    CachedImages[url] = newUrl;
                    return newUrl;
                }
            }
            return null;
        }

        public static void SetMainPage(Page page) {
            if(App != null) {
                App.MainPage = page;
            }
        }

        /// <summary>
        /// Remembers the parent for later Start() calls. Without Auth the parent page shows at
        /// once. With Auth, a logged-in user, or a stored purchase while PurchaseOnly is set, shows
        /// the parent page, and anything else replaces the main page with the login view. Nothing
        /// happens before Init sets App.
        /// </summary>
        public static async Task Start(Parent parent) {
            Parent = parent;
            if(App != null) {
                if(Auth != null) {
                    User = await Auth.IsLoggedIn();
                    if(User == null) {
                        if (PurchaseOnly && HasPurchased()) {
                            SetMainPage(parent.Page);
                        } else {
                            ShowLogin();
                        }
                    }
                    else {
                        SetMainPage(parent.Page);
                    }
                } else {
                    SetMainPage(parent.Page);
                }
            }
        }

        /// <summary>
        /// Reuses the parent from the last Start(parent), as after login or a purchase.
        /// </summary>
        public static async Task Start() {
            await Start(Parent);
        }

        /// <summary>
        /// With Auth and a user, a failed Auth.Logout leaves the session in place and returns
        /// false. Otherwise, meaning no Auth or no user, any stored purchase is cleared and the
        /// login view is shown.
        /// </summary>
        public static async Task<bool> Logout() {
            if(Auth != null && User != null) {
                if(await Auth.Logout()) {
                    User = null;
                    ShowLogin();
                    return true;
                }
                return false;
            } else {
                if(HasPurchased()) {
                    ClearPurchase();
                }
                ShowLogin();
                return true;
            }
        }

        /// <summary>
        /// On success, Start re-runs, asks Auth.IsLoggedIn again, and shows the stored parent's
        /// page.
        /// </summary>
        public static async Task<User> DoLogin(string username, string password) {
            User = await Auth.Login(username, password);
            if(User != null) {
                await Start();
            }
            return User;
        }

        public static void ShowLogin() {
            // Replaces the main page rather than pushing a modal, so there is no page underneath
            // to return to.
            SetMainPage(Login);
        }

        public static async Task ShowSignup() {
            // On Android with subscriptions configured, signup goes to the external SignupUrl.
            // Everywhere else, the signup view opens as a modal.
            if(HasSubscriptions() && PlatformUtilsInterface.IsAndroid()) {
                PlatformUtilsInterface.OpenUrl(SignupUrl);
            } else {
                await ShowModal(Signup);
            }
        }

        public static bool HasSubscriptions() {
            return Subscriptions != null && Subscriptions.Count > 0;
        }

        public static Parent Start(Api.Item item) {
            return Start(item, false);
        }

        public static Parent Start(Api.Item item, bool phonetabs) {
            return Start(item, phonetabs, false);
        }

        /// <summary>
        /// No children opens the item itself, and one child opens that child alone. More than five
        /// children on a phone without phonetabs, or any count above one on a large device without
        /// tabletabs, gives a drawer, and anything else gives tabs. For example, seven children on
        /// a phone give a drawer, or tabs with a More tab when phonetabs is true. Each builder
        /// calls Start(parent) itself.
        /// </summary>
        public static Parent Start(Api.Item item, bool phonetabs, bool tabletabs) {
            Parent parent;
            if(item.Children.Count == 0) {
                parent = Navigator(item);
            } else if(item.Children.Count == 1) {
                parent = Navigator(item.Children[0]);
            } else if((item.Children.Count > 5 && !phonetabs && PlatformUtilsInterface.IsPhone()) || (!tabletabs && PlatformUtilsInterface.IsLarge())) {
                parent = Drawer(item);
            } else {
                parent = Tabs(item);
            }
            PlatformUtilsInterface.Instance.OpenAd();
            return parent;
        }

        /// <summary>
        /// Like NormalNavigator, but colored from ContrastDesign, and it does not call Start.
        /// </summary>
        public static NavParent ContrastNavigator(Api.Item item) {
            var navp = new NavParent();
            var navi = navp.Navigator;
            if(item.Icon != null) {
                navi.Icon = item.Icon;
            }
            navi.Title = item.Title;
            navi.BarTextColor = ContrastDesign.BarTextColor;
            navi.BarBackgroundColor = ContrastDesign.BarColor;
            navi.BackgroundColor = ContrastDesign.NavBackgroundColor;
            OpenParent(item, navp);
            return navp;
        }

        /// <summary>
        /// Sets the icon only when the item has one, then opens the item as the navigator's root
        /// without touching the main page, which lets Tabs build its children with it.
        /// </summary>
        public static NavParent NormalNavigator(Api.Item item) {
            var navp = new NavParent();
            var navi = navp.Navigator;
            if(item.Icon != null) {
                navi.Icon = item.Icon;
            }
            navi.Title = item.Title;
            OpenParent(item, navp);
            return navp;
        }

        /// <summary>
        /// NormalNavigator followed by Start, so this navigator becomes the main page, subject to
        /// the login check.
        /// </summary>
        public static NavParent Navigator(Api.Item item) {
            var navp = NormalNavigator(item);
            Start(navp);
            return navp;
        }

        public static DrawerParent Drawer(Api.Item item) {
            DrawerParent drap = new DrawerParent();
            OpenParent(item, drap);
            Start(drap);
            return drap;
        }

        public static TabParent Tabs(Api.Item item) {
            return Tabs(item.Children);
        }

        /// <summary>
        /// The More tab appears only on phones with more than five items. Items from index 4 on are
        /// moved into it, so seven items give four tabs plus More holding three. Each visible tab's
        /// navigator takes its link mode from the item's HandleChildren.
        /// </summary>
        public static TabParent Tabs(List<Api.Item> items) {
            var tabp = new TabParent();
            var tabi = tabp.Tabs;
            int count = 0;
            bool ismore = PlatformUtilsInterface.IsPhone() && items.Count > 5;
            var moreitem = new Api.StaticItem("more", "nordalix", "more") { Title = "More", IsSingle = false, Icon = Design.MoreImage };
            foreach(var item in items) {
                if(ismore && ((count >= 4 && PlatformUtilsInterface.IsPhone()) || (count >= 6 && PlatformUtilsInterface.IsLarge()))) {
                    moreitem.Children.Add(item);
                } else {
                    var navp = NormalNavigator(item);
                    navp.HandleLinks = item.HandleChildren;
                    tabi.Children.Add(navp.Navigator);
                }
                count++;
            }
            if(ismore) {
                tabi.Children.Add(NormalNavigator(moreitem).Navigator);
            }
            Start(tabp);
            return tabp;
        }

        /// <summary>
        /// Uses already-built navigators as tabs, with no More grouping.
        /// </summary>
        public static TabParent Tabs(List<NavParent> parents) {
            var tabp = new TabParent();
            var tabi = tabp.Tabs;
            foreach(var t in parents) {
                tabi.Children.Add(t.Navigator);
            }
            Start(tabp);
            return tabp;
        }

        /// <summary>
        /// Counts only modals pushed through ShowModal. CloseModal pops only while this is
        /// positive, so a modal pushed some other way is not popped by it.
        /// </summary>
        public static int ModalCount = 0;
        public static bool ShowingModal => ModalCount > 0;

        public static async Task ShowModal(Page page) {
            await ShowModal(page, null);
        }

        /// <summary>
        /// A page that is not a NavigationPage is wrapped and colored from the global Design, while
        /// a NavigationPage passed in keeps its own colors. The Close item is added only when the
        /// toolbar is empty, so showing the same page again does not duplicate it. The count rises
        /// only after the push completes, and nothing happens before Init.
        /// </summary>
        public static async Task ShowModal(Page page, string title) {
            NavigationPage navp;
            if(page is NavigationPage) {
                navp = (NavigationPage)page;
            } else {
                navp = new NavigationPage(page);
                navp.BarBackgroundColor = Design.BarColor;
                navp.BarTextColor = Design.BarTextColor;
            }
            if(!StringUtils.Blank(title)) {
                navp.Title = title;
            }
            if(App != null) {
                if(navp.ToolbarItems.Count == 0) {
                    navp.ToolbarItems.Add(new ToolbarItem {
                        Text = "Close",
                        Command = new Command(async () => {
                            await CloseModal();
                        })
                    });
                }
                await App.MainPage.Navigation.PushModalAsync(navp);
                ModalCount++;
            }
        }

        /// <summary>
        /// Decrements only after the pop completes.
        /// </summary>
        public static async Task CloseModal() {
            if(App != null) {
                if(ShowingModal) {
                    await App.MainPage.Navigation.PopModalAsync();
                    ModalCount--;
                }
            }
        }

        public static void DisplayAlert(string message) {
            // The one-argument form always uses the title "Error" and an "OK" button.
            DisplayAlert("Error", message);
        }

        public static void DisplayAlert(string title, string message) {
            DisplayAlert(title, message, "OK");
        }

        public static void DisplayAlert(string title, string message, string button) {
            // Needs App and its main page, and the alert is not awaited.
            App.MainPage.DisplayAlert(title, message, button);
        }

        public static void ResumeMedia() {
            // Exceptions are swallowed, so a failing web view cannot break the caller.
            try {
                if(CurrentWebView != null) {
                    CurrentWebView.Resume();
                }
            }catch(Exception) { }
        }
        public static void PauseMedia() {
            try {
                if(CurrentWebView != null) {
                    CurrentWebView.Pause();
                }
            } catch(Exception) { }
        }

        public static string SettingsKey(string key) {
            return SETTINGS_PREFIX + key;
        }

        public static string GetSetting(string key) {
            // Reads and writes go through the same prefixed key as SettingsKey.
            return Settings.GetString(SettingsKey(key));
        }

        public static void SetSetting(string key, string value) {
            Settings.Set(SettingsKey(key), value);
        }

        public static JObject GetObject(string key) {
            return Settings.GetObject(SettingsKey(key));
        }

        public static void SetObject(string key, JObject value) {
            Settings.Set(SettingsKey(key), value);
        }

        /// <summary>
        /// Stores id, token and product as one JSON object under the prefixed "purchase" key.
        /// HasPurchased only tests that this key exists.
        /// </summary>
        public static void Purchase(InAppBillingPurchase purchase) {
            JObject obj = new JObject();
            obj.Add("id", purchase.Id);
            obj.Add("token", purchase.PurchaseToken);
            obj.Add("product", purchase.ProductId);
            Settings.Set(SettingsKey("purchase"), obj);
        }

        public static JObject GetPurchase() {
            return GetObject("purchase");
        }

        public static void ClearPurchase() {
            Settings.Remove(SettingsKey("purchase"));
        }

        public static bool HasPurchased() {
            return GetPurchase() != null;
        }

        /// <summary>
        /// Connects, fetches subscription purchases and returns the first one. An empty list, a
        /// failed connect or an exception each show an alert and return null. The finally block
        /// disconnects on every path, including the early return.
        /// </summary>
        public static async Task<InAppBillingPurchase> CheckPurchases() {
            try {
                if (await CrossInAppBilling.Current.ConnectAsync(true)) {
                    IEnumerable<InAppBillingPurchase> purchases = null;
                    purchases = await CrossInAppBilling.Current.GetPurchasesAsync(ItemType.Subscription);
                    foreach(var t in purchases) {
                        return t;
                    }
                    DisplayAlert("You have not purchased");
                } else {
                    DisplayAlert("Could not connect to app store.");
                }
            } catch (Exception e) {
                DisplayAlert(e.Message);
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
            } finally {
                await CrossInAppBilling.Current.DisconnectAsync();
            }
            return null;
        }

        /// <summary>
        /// Stores the purchase, then re-runs Start, which with PurchaseOnly set lets the parent
        /// page show without a login.
        /// </summary>
        public static async Task<bool> PurchaseStart(InAppBillingPurchase purchase) {
            Purchase(purchase);
            await Start();
            return true;
        }

        /// <summary>
        /// Returns false when CheckPurchases finds nothing, after CheckPurchases has already shown
        /// its alert.
        /// </summary>
        public static async Task<bool> RestoreStart() {
            var found = await CheckPurchases();
            if(found != null) {
                await PurchaseStart(found);
                return true;
            }
            return false;
        }
    }
}
