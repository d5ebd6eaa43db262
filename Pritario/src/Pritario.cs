/*
 * Holds the app's shared settings: category ids, meta keys, colours, rating tables and affiliate
 * ids, plus helpers that read a WordPress post's meta to build rating views and a rent/buy link.
 * Touching any member runs the static constructor, which registers this assembly and the app's
 * page, content and cell renderers with NordaLix. PritarioApp then sets global design options.
 * IsReview is the test the renderers use to split posts into reviews and articles. Category and
 * Streaming build post lists against the one shared Site client, each filtered by a category
 * query.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using NordaLix;
using NordaLix.UI;
using NordaLix.Api;
using NordaLix.Api.iTunes;
using NordaLix.Api.YouTube;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NordaLix.Api.Wordpress;
using NordaLix.Utils;

namespace Pritario
{
    public static class Pritario
    {

        /// <summary>
        /// Numeric WordPress category ids. IsReview and InTheaters compare them with a post's
        /// categories, and Category and Streaming send one as the categories query. These are
        /// mutable statics, and the lists below copy their values when built, so changing an id
        /// later does not update those lists.
        /// </summary>
        public static long REVIEWS = 21024;
        public static long MOVIES = 195;
        public static long INTHEATERS = 5;
        public static long TVMOVIES = 961;
        public static long SERIES = 21025;
        public static long NEWDVD = 7;
        public static long ARTICLES = 3;
        public static long POPULAR = 10778;
        public static long SAYWHAT = 938;
        public static long PODCASTS = 963;
        public static long TOP10CAT = 196;
        public static long TOP10GENRE = 1000;
        public static long TOP10YEAR = 1001;
        public static long TOP10THEME = 1002;
        public static long TOP10HOLIDAY = 1003;
        public static long WATCHREVIEWS = 17;
        public static long SPECIALS = 22;
        public static long INTERVIEW = 20;
        public static long REDCARPET = 21;
        public static long NOW_NEWS = 14305;

        /// <summary>
        /// TOP10 is compared case-sensitively with a post's PostType in IsTop10.
        /// </summary>
        public static string TV = "tv";
        public static string TOP10 = "top10";

        /// <summary>
        /// REVIEWCATEGORIES is the set IsReview checks: a post in any of these categories is a
        /// review. Static initializers run in textual order, so these lists must stay below the ids
        /// they copy.
        /// </summary>
        public static List<long> REVIEWCATEGORIES = new List<long>(new long[] { Pritario.REVIEWS, Pritario.MOVIES, Pritario.SERIES, Pritario.TVMOVIES });
        public static List<long> SEARCHCATEGORIES = new List<long>(new long[] { Pritario.REVIEWS, Pritario.MOVIES, Pritario.SERIES, Pritario.TVMOVIES, Pritario.ARTICLES });
        public static List<long> VIDEOCATEGORIES = new List<long>(new long[] { Pritario.WATCHREVIEWS, Pritario.INTERVIEW, Pritario.NOW_NEWS, Pritario.SPECIALS, Pritario.REDCARPET });
        public static List<long> FEEDCATEGORIES = new List<long>(new long[] { Pritario.POPULAR, Pritario.REVIEWS, Pritario.TOP10CAT, Pritario.WATCHREVIEWS, Pritario.INTERVIEW });


        public static Color LIGHT_BLUE = Color.FromHex("#3498db");
        public static Color DARK_BLUE = Color.FromHex("#174363");
        public static Color YELLOW = Color.FromHex("#ecb830");
        public static Color RED = Color.FromHex("#a11b0c");

        public static Color CONTENT_GREEN = Color.FromHex("#26A65B");
        public static Color CONTENT_YELLOW = Color.FromHex("#f1c40f");
        public static Color CONTENT_AMBER = Color.FromHex("#e67e22");
        public static Color CONTENT_RED = Color.FromHex("#c0392b");

        public static string HEADLINE = "Headline";
        public static string SUMMARY = "Summary";
        public static string CONTENT = "Content";
        public static string INBRIEF = "InBrief";
        public static string YOUTUBE = "youtube";
        public static string SOUNDCLOUD = "soundcloud";
        public static string FACEBOOK = "facebook";

        /// <summary>
        /// Meta keys. QUALITY holds a star string for StarImage. ACCEPTABILITY holds a signed score
        /// such as "+2" or "-3", read by GetAcceptability, GetColor and Acceptable.
        /// </summary>
        public static string QUALITY = "Quality";
        public static string ACCEPTABILITY = "Acceptability";
        public static string LANGUAGE = "Content_L";
        public static string VIOLENCE = "Content_V";
        public static string SEX = "Content_S";
        public static string NUDITY = "Content_N";

        /// <summary>
        /// Prefix shared by every rental meta key below. It must stay above them because static
        /// initializers run top to bottom and would otherwise see null.
        /// </summary>
        public static string RENTAL_PREFIX = "pritario_rentals_";

        /// <summary>
        /// Each rental meta key is RENTAL_PREFIX plus a service name, e.g.
        /// "pritario_rentals_fandango".
        /// </summary>
        public static string FANDANGO = Pritario.RENTAL_PREFIX + "fandango";
        public static string ITUNES = Pritario.RENTAL_PREFIX + "itunes";
        public static string PRIME = Pritario.RENTAL_PREFIX + "prime";
        public static string RENTAL_NETFLIX = Pritario.RENTAL_PREFIX + "netflix";
        public static string RENTAL_YOUTUBE = Pritario.RENTAL_PREFIX + "youtube";
        public static string PUREFLIX = Pritario.RENTAL_PREFIX + "pureflix";
        public static string DVD = Pritario.RENTAL_PREFIX + "dvd";
        public static string GOOGLE = Pritario.RENTAL_PREFIX + "google";
        public static string PREMIERE = Pritario.RENTAL_PREFIX + "premiere";
        /// <summary>
        /// The order here is RentBuy's priority once theaters and iTunes are ruled out: the first
        /// non-blank key wins, so PRIME beats RENTAL_NETFLIX, and so on. FANDANGO, ITUNES and
        /// PREMIERE are not in this list.
        /// </summary>
        public static string[] NONITUNES = new string[] { Pritario.PRIME, Pritario.RENTAL_NETFLIX, Pritario.RENTAL_YOUTUBE, Pritario.PUREFLIX, Pritario.DVD, Pritario.GOOGLE };
        public static string[] RENTALS = new string[] { "disney", "netflix", "prime", "hulu",
        "hbo", "paramount", "apple", "itunes", "instant", "google", "youtube", "kids", "premiere", "pureflix", "fandango", "dvd"
       };

        public static string NONE = "No";

        /// <summary>
        /// Parallel to CONTENT_TYPES by index: LANGUAGE pairs with CONTENT_GREEN, while VIOLENCE,
        /// SEX and NUDITY pair with CONTENT_RED.
        /// </summary>
        public static Color[] CONTENT_COLORS = new Color[] { CONTENT_GREEN, CONTENT_RED, CONTENT_RED, CONTENT_RED };
        public static string[] CONTENT_TYPES = new string[] { LANGUAGE, VIOLENCE, SEX, NUDITY };

        public static string CHANNEL = "YOUR_YOUTUBE_CHANNEL_ID";
        public static string VIDEOREVIEWS = "YOUR_VIDEO_REVIEWS_PLAYLIST_ID";
        public static string INTERVIEWS = "YOUR_INTERVIEWS_PLAYLIST_ID";
        public static string NOWNEWS = "YOUR_NOW_NEWS_PLAYLIST_ID";

        /// <summary>
        /// Width-to-height ratio of the star images as GetQuality draws them: an image 18 high is
        /// 72 wide.
        /// </summary>
        public static double STARRATIO = 4.0;

        /// <summary>
        /// Maps a star string, after StarImage strips its spaces, to an image file. The empty
        /// string maps to the zero-star image, and any other string, such as five stars, has no
        /// entry.
        /// </summary>
        public static Dictionary<string, string> STARS = new Dictionary<string, string>
      {
        {"****", "4stars.png"},
        {"***", "3stars.png"},
        {"**", "2stars.png"},
        {"*", "1stars.png"},
        {"", "0stars.png"}
      };

        /// <summary>
        /// ACCEPT_DESC and ACCEPT_COLOR share the same eight keys, +4 down to -4 with no zero. The
        /// plus sign is part of the key, so "4" finds nothing.
        /// </summary>
        public static Dictionary<string, string> ACCEPT_DESC = new Dictionary<string, string>
      {
        {"+4", "Biblical worldview, with no questionable elements whatsoever."},
        {"+3", "Some minor questionable elements."},
        {"+2", "Moderately questionable elements."},
        {"+1", "Discernment required for young children."},
        {"-1", "Discretion advised for older children."},
        {"-2", "Discretion advised for adults."},
        {"-3", "Excessive content and/or worldview problems."},
        {"-4", "Gross immorality, and/or worldview problems."}
      };

        public static Dictionary<string, Color> ACCEPT_COLOR = new Dictionary<string, Color>
      {
        {"+4", Color.FromHex("#2E7D32")},
        {"+3", Color.FromHex("#2E7D32")},
        {"+2", Color.FromHex("#4CAF50")},
        {"+1", Color.FromHex("#9CCC65")},
        {"-1", Color.FromHex("#FBC02D")},
        {"-2", Color.FromHex("#F57F17")},
        {"-3", Color.FromHex("#E65100")},
        {"-4", Color.FromHex("#BF360C")}
      };

        /// <summary>
        /// Each entry is a heading, sometimes followed by a shorter label; most entries have only
        /// the heading.
        /// </summary>
        public static List<List<string>> CONTENT_HEADINGS = new List<List<string>>
      {
        new List<string>{"Dominant Worldview and Other Worldview Content/Elements", "Worldview"},
        new List<string>{"Foul Language", "Language"},
        new List<string>{"Smoking and/or Drug Use and Abuse", "Drug Use"},
        new List<string>{"Violence"},
        new List<string>{"Sex"},
        new List<string>{"Nudity"},
        new List<string>{"Alcohol Use"},
        new List<string>{"Other Content"},
        new List<string>{"Miscellaneous Immoality"}
      };

        /// <summary>
        /// Base address for the shared Site client and for the DONATE and RATINGS links, which are
        /// built from it at initialization.
        /// </summary>
        public static string WEBSITE = "https://www.filmreviews.example";
        public static string DONATE = WEBSITE + "/donate#utm_source=app";
        public static string RATINGS = WEBSITE + "/ratings";
        /// <summary>
        /// Simple name of the assembly that holds this class. IMAGEPREFIX turns it into the
        /// "&lt;assembly&gt;.Images." prefix that Image puts in front of a file name.
        /// </summary>
        public static string ASSEMBLY = typeof(Pritario).GetTypeInfo().Assembly.GetName().Name;
        public static string IMAGEPREFIX = ASSEMBLY + ".Images.";
        /// <summary>
        /// Single WordPress client shared by every list that Category and Streaming create.
        /// </summary>
        public static Wordpress Site = new Wordpress(WEBSITE);



        /// <summary>
        /// GOOGLE_ANALYTICS is handed to NordaLix in PritarioApp, COMMISSION_JUNCTION goes into
        /// every CJ link, and AMAZON_AFFILIATE becomes the tag parameter that Amazon adds.
        /// </summary>
        public static string COMMISSION_JUNCTION = "YOUR_CJ_PUBLISHER_ID";
        public static string PERFORMANCE_HORIZON = "YOUR_PERFORMANCE_HORIZON_ID";
        public static string AMAZON_AFFILIATE = "YOUR_AMAZON_AFFILIATE_TAG";
        public static string GOOGLE_ANALYTICS = "YOUR_GOOGLE_ANALYTICS_ID";
        public static string SPEAKER_ID = "YOUR_SPEAKER_ID";
        public static string SOUNDCLOUD_USERNAME = "YOUR_SOUNDCLOUD_USERNAME";
        public static string SOUNDCLOUD_USERID = "YOUR_SOUNDCLOUD_USER_ID";

        /// <summary>
        /// Applies app-wide NordaLix settings with the given bar colour. Calling it also runs the
        /// static constructor if it has not run yet, so the renderers are registered by the time it
        /// returns.
        /// </summary>
        public static void PritarioApp(Color barcolor)
        {
            NordaLix.NordaLix.LogPrefix = false;
            NordaLix.NordaLix.Analytics = GOOGLE_ANALYTICS;
            NordaLix.NordaLix.Design.BarColor = barcolor;
            NordaLix.NordaLix.Design.BarTextColor = Color.White;
            // The |= adds the description flag to the cell and page display flags while keeping
            // any flags already set.
            NordaLix.NordaLix.Design.CellDisplay |= NordaLix.UI.Theme.Design.SHOW_DESCRIPTION;
            NordaLix.NordaLix.Design.PageDisplay |= NordaLix.UI.Theme.Design.SHOW_DESCRIPTION;
        }

        /// <summary>
        /// Registers this assembly and its renderers the first time any member of Pritario is
        /// touched, so the class has to be used before pages are rendered.
        /// </summary>
        static Pritario()
        {
            NordaLix.NordaLix.AddAssembly(typeof(Pritario).GetTypeInfo().Assembly);
            // Both page renderers test WordpressPost items. ReviewPageRenderer takes reviews, and
            // PritarioRenderer takes non-reviews that have a link, so a post matches at most one
            // of them.
            NordaLix.NordaLix.AddPageRenderer(new ReviewPageRenderer());
            NordaLix.NordaLix.AddPageRenderer(new PritarioRenderer());
            NordaLix.NordaLix.AddContentRenderer(new ReviewRenderer());
            // The review and article cell renderers split WordpressPost items on IsReview. Each
            // returns 3 for its own side and -1 for the other.
            NordaLix.NordaLix.AddCellRenderer(new ReviewCellRenderer());
            NordaLix.NordaLix.AddCellRenderer(new ArticleCellRenderer());
            // Registered against the YouTubeVideo type, so video items get a plain thumbnail cell.
            NordaLix.NordaLix.AddCellRenderer(typeof(YouTubeVideo), new ThumbnailCellRenderer());
            // Read back through GetCellRenderer(typeof(IconCellRenderer)) and given a 16:9 aspect;
            // whether that is this same instance with its 1.0 aspect overwritten depends on how
            // NordaLix resolves the lookup.
            NordaLix.NordaLix.AddCellRenderer(typeof(StreamingCategory), new IconCellRenderer { ImageWidth = 90, ImageAspect = 1.0 });
            ((IconCellRenderer)NordaLix.NordaLix.GetCellRenderer(typeof(IconCellRenderer))).ImageAspect = 16.0 / 9.0;
        }

        /// <summary>
        /// Null or unknown ratings fall back to Resources.GetPixel(). Spaces are removed before the
        /// lookup, so "* * *" becomes "***" and resolves through Image to 3stars.png. An empty or
        /// all-space rating gives 0stars.png.
        /// </summary>
        public static ImageSource StarImage(string rating)
        {
            if (rating == null) { return Resources.GetPixel(); }
            rating = rating.Replace(" ", "").Trim();
            if (STARS.ContainsKey(rating))
            {
                return Pritario.Image(STARS[rating]);
            }
            return Resources.GetPixel();
        }

        /// <summary>
        /// Builds the full resource name and hands it to NordaLix.GetImage; for example,
        /// "3stars.png" becomes ASSEMBLY + ".Images.3stars.png".
        /// </summary>
        public static ImageSource Image(string file)
        {
            return NordaLix.NordaLix.GetImage(Pritario.IMAGEPREFIX + file);
        }

        /// <summary>
        /// Returns true as soon as any one of the post's categories is in REVIEWCATEGORIES. A post
        /// whose data is not loaded counts as a non-review, so the article renderers, not the
        /// review ones, claim it.
        /// </summary>
        public static bool IsReview(WordpressPost post)
        {
            if (post.DataLoaded)
            {
                foreach (long cat in post.GetCategories())
                {
                    foreach (long review in Pritario.REVIEWCATEGORIES)
                    {
                        if (cat == review) { return true; }
                    }
                }
            }
            return false;
        }

        public static View GetQuality(WordpressPost post)
        {
            string rating = (string)post.GetMeta(Pritario.QUALITY);
            // Star image height; the width is this height times STARRATIO, 18 × 4 = 72.
            int height = 18;
            var stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.Transparent,
                Children = {new Label { Text = "Quality:  "},
                                    new Xamarin.Forms.Image { HeightRequest = height, WidthRequest = height * Pritario.STARRATIO, Source = StarImage(rating), HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start }
                            }
            };
            return stack;
        }

        /// <summary>
        /// Looks up the colour for an acceptability score. A missing key or a null score throws
        /// inside the indexer; the exception is caught and the design's BodyColor is returned
        /// instead.
        /// </summary>
        public static Color GetColor(string accept)
        {
            try
            {
                return Pritario.ACCEPT_COLOR[accept];
            }
            catch (Exception)
            {
                return NordaLix.NordaLix.Design.BodyColor;
            }
        }

        public static View GetAcceptability(WordpressPost post)
        {
            // The raw score, such as "-2", is shown as bold text coloured by GetColor.
            string accept = (string)post.GetMeta(Pritario.ACCEPTABILITY);
            var stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.Transparent,
                Children = {new Label { Text = "Content: "},
                            new Label { Text = accept, TextColor = GetColor(accept), FontAttributes = FontAttributes.Bold}
                            }
            };
            return stack;
        }

        /// <summary>
        /// Case-insensitive prefix test against NONE, so "No", "None" and "no content" all count.
        /// The content must not be null, since ToLower is called on it.
        /// </summary>
        public static bool NoContent(string content)
        {
            return content.ToLower().StartsWith(NONE.ToLower());
        }

        /// <summary>
        /// Scores a content description. Text starting with "no" scores 0, other text scores its
        /// length after whitespace is stripped, and text with nothing left scores -1. For example,
        /// "None" gives 0 and "" gives -1.
        /// </summary>
        public static int ContentScore(string content)
        {
            content = RegexUtils.StripWhiteSpace(content).ToLower();
            if (NoContent(content)) { return 0; }
            if (!StringUtils.Blank(content)) { return content.Length; }
            return -1;
        }

        /// <summary>
        /// Builds a keyword search for the title, URL-encoded by NetUtils.EncodeParam, and wraps it
        /// in a CJ link.
        /// </summary>
        public static string Fandango(string title)
        {
            return Pritario.CJ("https://www.fandango.com/search?amid=&mid=&ccode=&searchby=keyword&a=&srce=&dte=0&wss=CJAFFILIATE&q=" + NetUtils.EncodeParam(title) + "&x=0&y=0");
        }

        public static bool InTheaters(WordpressPost post)
        {
            // True when the post is in the INTHEATERS category, which sends RentBuy down its
            // theater branch.
            return post.IsCategory(Pritario.INTHEATERS);
        }

        public static bool IsTop10(WordpressPost post)
        {
            return post.PostType.Equals(Pritario.TOP10);
        }

        /// <summary>
        /// Anything that is neither a review nor a top-10 post counts as an article, including
        /// posts whose data is not loaded.
        /// </summary>
        public static bool IsArticle(WordpressPost post)
        {
            return !IsReview(post) && !IsTop10(post);
        }

        public static bool Acceptable(Wordpress post)
        {
            return Pritario.Acceptable(post.Meta);
        }

        /// <summary>
        /// Only the scores "-3" and "-4" are unacceptable; any other string, null included, passes.
        /// </summary>
        public static bool Acceptable(HashMap<string, object> meta)
        {
            string acceptability = (string)meta.Get(Pritario.ACCEPTABILITY);
            return !(acceptability == "-4" || acceptability == "-3");
        }

        /// <summary>
        /// Prepends a fixed redirect path that carries COMMISSION_JUNCTION. The target URL is
        /// appended as it is, without encoding.
        /// </summary>
        public static string CJ(string url)
        {
            return "http://www.anrdoezrs.net/links/" + Pritario.COMMISSION_JUNCTION + "/type/dlg/" + url;
        }

        public static string Amazon(string url)
        {
            return NetUtils.AddParam(url, "tag", Pritario.AMAZON_AFFILIATE);
        }

        /// <summary>
        /// Picks one purchase link from the post's meta, or "" if the post is not Acceptable.
        /// In-theater posts use the stored FANDANGO link if it is non-blank, else a generated
        /// search. Otherwise the ITUNES link is tried on iOS, then the first non-blank NONITUNES
        /// key.
        /// </summary>
        public static string RentBuy(WordpressPost post)
        {
            HashMap<string, object> meta = post.Meta;
            if (Pritario.Acceptable(meta))
            {
                if (InTheaters(post))
                {
                    string link = (string)meta.Get(Pritario.FANDANGO);
                    if (!StringUtils.Blank(link))
                    {
                        return link;
                    }
                    return Pritario.Fandango(post.Title);
                }
                // On iOS a non-blank ITUNES link beats every NONITUNES link; on other platforms
                // ITUNES is never used.
                if (Device.RuntimePlatform == "iOS" && !StringUtils.Blank((string)meta.Get(Pritario.ITUNES)))
                {
                    return NordaLix.Api.iTunes.iTunes.AffiliateLink((string)meta.Get(Pritario.ITUNES));
                }
                foreach (string link in Pritario.NONITUNES)
                {
                    if (!StringUtils.Blank((string)meta.Get(link)))
                    {
                        // PRIME and DVD links get the Amazon tag and PUREFLIX links go through CJ.
                        // The remaining keys are returned unchanged.
                        if (link == Pritario.PRIME || link == Pritario.DVD)
                        {
                            return Pritario.Amazon((string)meta.Get(link));
                        }
                        if (link == Pritario.PUREFLIX)
                        {
                            return Pritario.CJ((string)meta.Get(link));
                        }
                        return (string)meta.Get(link);
                    }
                }
            }
            // Empty string when the post is unacceptable or none of the checked keys holds a link.
            return "";
        }

        /// <summary>
        /// The shorter overloads pass null for the missing arguments: no linked item and no
        /// suffixes.
        /// </summary>
        public static WordpressPosts Category(string title, string icon, long category)
        {
            return Category(title, icon, category, null);
        }

        public static WordpressPosts Category(string title, string icon, long category, Item linked)
        {
            return Category(title, icon, category, linked, null, null);
        }

        public static WordpressPosts Category(string title, string icon, long category, Item linked, string suffix, string childsuffix)
        {
            // Each call makes a new list on the shared Site, filtered to a single category through
            // the categories query.
            var items = new WordpressPosts(Pritario.Site, "posts", suffix, childsuffix);
            items.Title = title;
            items.Icon = icon;
            items.Linked = linked;
            items.Query = new Dictionary<string, object> { { Wordpress.CATEGORIES, category } };
            return items;
        }

        /// <summary>
        /// Like Category, but yields a StreamingCategory, which the static constructor maps to an
        /// IconCellRenderer. It takes no linked item or suffixes.
        /// </summary>
        public static StreamingCategory Streaming(string title, string icon, long category)
        {
            var items = new StreamingCategory(Pritario.Site, "posts");
            items.Title = title;
            items.Icon = icon;
            items.Query = new Dictionary<string, object> { { Wordpress.CATEGORIES, category } };
            return items;
        }

    }

}
