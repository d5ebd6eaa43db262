/*
 * Builds requests to the iTunes Search API and the Apple marketing RSS top-charts feed, and holds
 * the string and number constants both use. The static iTunes class keeps the settings that every
 * request reads: Country, Language, the result count, and the affiliate and tracking codes.
 * iTunesItem collects query parameters in a dictionary that GetUrl turns into a URL. Its
 * subclasses fill that dictionary for lookups by id, free-text searches and genre listings.
 * iTunesTop builds a path-style feed URL instead and reads its results from the "feed" object of
 * the reply. In each case LoadDataImplementation downloads the JSON and passes it to SetJson.
 */
using Newtonsoft.Json.Linq;
using NordaLix.Utils;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace NordaLix.Api.iTunes
{
    /// <summary>
    /// Static settings and lookup tables shared by every iTunes request type, plus the factory
    /// methods that build genre menus.
    /// </summary>
    public class iTunes : Parser
    {
        public const string MEDIA_MOVIE = "movie";
        public const string MEDIA_PODCAST = "podcast";
        public const string MEDIA_MUSIC = "music";
        public const string MEDIA_MUSICVIDEO = "musicVideo";
        public const string MEDIA_AUDIOBOOK = "audiobook";
        public const string MEDIA_SHORTFILM = "shortFilm";
        public const string MEDIA_TVSHOW = "tvShow";
        public const string MEDIA_SOFTWARE = "software";
        public const string MEDIA_EBOOK = "ebook";
        public const string MEDIA_ALL = "all";

        /// <summary>
        /// Media values accepted by the search API's media parameter, including the catch-all
        /// "all".
        /// </summary>
        public static List<string> MEDIA = new List<string>() { MEDIA_MOVIE, MEDIA_PODCAST, MEDIA_MUSIC, MEDIA_MUSICVIDEO, MEDIA_AUDIOBOOK, MEDIA_SHORTFILM, MEDIA_TVSHOW, MEDIA_SOFTWARE, MEDIA_EBOOK, MEDIA_ALL };

        public const string ENTITY_ALBUM = "album";
        public const string ENTITY_MOVIE = "movie";
        public const string ENTITY_ALL_ARTIST = "allArtist";
        public const string ENTITY_PODCAST = "podcast";
        public const string ENTITY_MUSIC_VIDEO = "musicVideo";
        public const string ENTITY_MIX = "mix";
        public const string ENTITY_AUDIOBOOK = "audiobook";
        public const string ENTITY_TV_SEASON = "tvSeason";
        public const string ENTITY_ALL_TRACK = "allTrack";
        public const string ENTITY_MOVIE_ARTIST = "movieArtist";
        public const string ENTITY_PODCAST_AUTHOR = "podcastAuthor";
        public const string ENTITY_MUSIC_TRACK = "musicTrack";
        public const string ENTITY_MUSIC_ALBUM = "album";
        public const string ENTITY_MUSIC_SONG = "song";
        public const string ENTITY_MUSIC_VIDEO_ARTIST = "musicArtist";
        public const string ENTITY_AUDIOBOOK_AUTHOR = "audiobookAuthor";
        public const string ENTITY_SHORTFILM = "shortFilm";
        public const string ENTITY_SHORTFILM_ARTIST = "shortFilmArtist";
        public const string ENTITY_TV_EPISODE = "tvEpisode";
        public const string ENTITY_SOFTWARE_IOS = "software";
        public const string ENTITY_SOFTWARE_IPAD = "iPadSoftware";
        public const string ENTITY_SOFTWARE_MAC = "macSoftware";
        public const string ENTITY_EBOOK = "ebook";
        public const string ENTITY_MUSIC_ARTIST = "musicArtist";

        public const string TERM_MAC = "mac";
        public const string TERM_MUSIC = "music";
        public const string TERM_IPHONE = "iphone";
        public const string TERM_IOS = "ios";
        public const string TERM_IPAD = "ipad";
        
        /// <summary>
        /// Maps a platform word to the entity value that limits a search to it, so "iphone" and
        /// "ios" both give "software" and "music" gives "musicTrack".
        /// </summary>
        public static Dictionary<string, string> TERMS = new Dictionary<string, string>()
        {
            { TERM_IPHONE, ENTITY_SOFTWARE_IOS },
            { TERM_IOS, ENTITY_SOFTWARE_IOS },
            { TERM_IPAD, ENTITY_SOFTWARE_IPAD },
            { TERM_MAC, ENTITY_SOFTWARE_MAC },
            { TERM_MUSIC, ENTITY_MUSIC_TRACK }
        };

        public const string KIND_APP = "app";
        public const string KIND_SOFTWARE = "software";
        public const string KIND_MAC_SOFTWARE = "mac-software";
        public const string KIND_SONG = "song";
        public const string KIND_FEATURE_MOVIE = "feature-movie";

        public const string WRAPPER_COLLECTION = "collection";
        public const string WRAPPER_SOFTWARE = "software";
        public const string WRAPPER_TRACK = "track";

        /// <summary>
        /// Maps a result's wrapperType value to the entity used to request more of the same kind,
        /// e.g. "collection" to "album".
        /// </summary>
        public static Dictionary<string,string> WRAPPERS = new Dictionary<string, string>() { { WRAPPER_COLLECTION, ENTITY_ALBUM }, { WRAPPER_SOFTWARE, ENTITY_SOFTWARE_IOS }, { WRAPPER_TRACK, ENTITY_MUSIC_TRACK } };

        public const string TYPE_LOOKUP = "lookup";
        public const string TYPE_SEARCH = "search";

        public const string ATTRIBUTE_DEVELOPER = "softwareDeveloper";
        public const string ATTRIBUTE_LANGUAGE_TERM = "languageTerm";

        public const string FIELD_TERM = "term";
        public const string FIELD_LIMIT = "limit";
        public const string FIELD_SORT = "sort";
        public const string FIELD_COUNTRY = "country";
        public const string FIELD_MEDIA = "media";
        public const string FIELD_ENTITY = "entity";
        public const string FIELD_ATTRIBUTE = "attribute";
        public const string FIELD_ID = "id";

        public const string FIELD_UPC = "upc";
        public const string FIELD_ARTIST_ID = "amgArtistId";
        public const string FIELD_ALBUM_ID = "amgAlbumId";
        public const string FIELD_VIDEO_ID = "amgVideoId";
        public const string FIELD_ISBN = "isbn";

        /// <summary>
        /// Parameter names iTunesLookup accepts as the key of a lookup; a field name outside this
        /// list is ignored there.
        /// </summary>
        public static List<string> FIELDS_LOOKUP = new List<string>() { FIELD_ID, FIELD_UPC, FIELD_ARTIST_ID, FIELD_ALBUM_ID, FIELD_VIDEO_ID, FIELD_ISBN };

        public const string FIELD_EXPLICIT = "explicit";
        public const string FIELD_LANG = "lang";
        public const string FIELD_GENRE_ID = "genreId";

        public static string JSON_RESULTS = "results";
        public static string JSON_RESULTCOUNT = "resultCount";
        public static string JSON_TRACKVIEWURL = "trackViewUrl";
        public static string JSON_TRACKNAME = "trackName";
        public static string JSON_ARTISTNAME = "artistName";
        public static string JSON_TRACKID = "trackId";
        public static string JSON_DESCRIPTION = "description";
        public static string JSON_SHORTDESCRIPTION = "shortDescription";
        public static string JSON_LONGDESCRIPTION = "longDescription";
        public static string JSON_ARTWORKURL60 = "artworkUrl60";
        public static string JSON_ARTWORKURL100 = "artworkUrl100";
        public static string JSON_ARTWORKURL512 = "artworkUrl512";
        public static string JSON_WRAPPERTYPE = "wrapperType";
        public static string JSON_ARTISTLINKURL = "artistViewUrl";
        public static string JSON_ARTISTID = "artistId";
        public static string JSON_KIND = "kind";
        public static string JSON_COLLECTIONTYPE = "collectionType";
        public static string JSON_AVERGAGEUSERRATING = "averageUserRating";
        public static string JSON_CURRENCY = "currency";
        public static string JSON_FORMATTEDPRICE = "formattedPrice";
        public static string JSON_PRICE = "price";
        public static string JSON_COLLECTIONPRICE = "collectionPrice";
        public static string JSON_COLLECTIONHDPRICE = "collectionHdPrice";
        public static string JSON_TRACKPRICE = "trackPrice";
        public static string JSON_TRACKRENTALPRICE = "trackRentalPrice";
        public static string JSON_TRACKHDPRICE = "trackHdPrice";
        public static string JSON_TRACKHDRENTALPRICE = "trackHdRentalPrice";
        /// <summary>
        /// Keys of the price values a result can carry, kept in one list so they can be read in a
        /// loop.
        /// </summary>
        public static List<string> JSON_PRICES = new List<string>()
        { JSON_COLLECTIONPRICE, JSON_COLLECTIONHDPRICE, JSON_TRACKPRICE, JSON_TRACKRENTALPRICE, JSON_TRACKHDPRICE, JSON_TRACKHDRENTALPRICE };

        public static string JSON_VERSION = "version";
        public static string JSON_RELEASEDATE = "releaseDate";
        public static string JSON_CURRENTVERSIONRELEASEDATE = "currentVersionReleaseDate";
        public static string JSON_BUNDLEID = "bundleId";
        public static string JSON_PRIMARYGENREID = "primaryGenreId";
        public static string JSON_PRIMARYGENRENAME = "primaryGenreName";
        public static string JSON_TRACKCONTENTRATING = "trackContentRating";
        public static string JSON_SCREENSHOTURLS = "screenshotUrls";
        public static string JSON_IPADSCREENSHOTURLS = "ipadScreenshotUrls";

        public static string JSON_FEED = "feed";
        public static string JSON_ID = "id";
        public static string JSON_NAME = "name";
        public static string JSON_URL = "url";

        public static string VALUE_ARTIST = "artist";
        public static string VALUE_RECENT = "recent";

        public static string VALUE_ENGLISH = "EN";
        public static string VALUE_JAPANESE = "JP";

        public static string VALUE_COLLECTION = "purple-logo";
        public static string VALUE_KIND_SOFTWARE = "software";
        public static string VALUE_KIND_SOFTWARE_MAC = "mac-software";

        /// <summary>
        /// Store genre ids, sent as the genreId parameter by iTunesGenre through Genre.
        /// </summary>
        public const int GENRE_GAMES = 6014;
        public const int GENRE_BUSINESS = 6000;
        public const int GENRE_WEATHER = 6001;
        public const int GENRE_UTILITIES = 6002;
        public const int GENRE_TRAVEL = 6003;
        public const int GENRE_SPORTS = 6004;
        public const int GENRE_SOCIAL_NETWORKING = 6005;
        public const int GENRE_REFERENCE = 6006;
        public const int GENRE_PRODUCTIVITY = 6007;
        public const int GENRE_PHOTO_VIDEO = 6008;
        public const int GENRE_NEWS = 6009;
        public const int GENRE_NAVIGATION = 6010;
        public const int GENRE_MUSIC = 6011;
        public const int GENRE_LIFESTYLE = 6012;
        public const int GENRE_HEALTH_FITNESS = 6013;
        public const int GENRE_FINANCE = 6015;
        public const int GENRE_ENTERTAINMENT = 6016;
        public const int GENRE_EDUCATION = 6017;
        public const int GENRE_BOOK = 6018;
        public const int GENRE_MEDICAL = 6020;
        public const int GENRE_NEWSSTAND = 6021;
        public const int GENRE_CATALOGS = 6022;
        public const int GENRE_FOOD_DRINK = 6023;
        public const int GENRE_SHOPPING = 6024;
        public const int GENRE_STICKERS = 6025;
        public const int GENRE_DEVELOPER_TOOLS = 6026;
        public const int GENRE_GRAPHICS_DESIGN = 6027;
        public const int GENRE_KIDS5 = 3610000;
        public const int GENRE_KIDS6_8 = 3610001;
        public const int GENRE_KIDS9_11 = 3610002;
        public const int GENRE_GAMES_ACTION = 7001;
        public const int GENRE_GAMES_ADVENTURE = 7002;
        public const int GENRE_GAMES_ARCADE = 7003;
        public const int GENRE_GAMES_BOARD = 7004;
        public const int GENRE_GAMES_CARD = 7005;
        public const int GENRE_GAMES_CASINO = 7006;
        public const int GENRE_GAMES_DICE = 7007;
        public const int GENRE_GAMES_EDUCATIONAL = 7008;
        public const int GENRE_GAMES_FAMILY = 7009;
        public const int GENRE_GAMES_MUSIC = 7011;
        public const int GENRE_GAMES_PUZZLE = 7012;
        public const int GENRE_GAMES_RACING = 7013;
        public const int GENRE_GAMES_ROLE_PLAYING = 7014;
        public const int GENRE_GAMES_SIMULATION = 7015;
        public const int GENRE_GAMES_SPORTS = 7016;
        public const int GENRE_GAMES_STRATEGY = 7017;
        public const int GENRE_GAMES_TRIVIA = 7018;
        public const int GENRE_GAMES_WORD = 7019;
        public const int GENRE_NEWSSTAND_NEWS_POLITICS = 13001;
        public const int GENRE_NEWSSTAND_FASHION_STYLE = 13002;
        public const int GENRE_NEWSSTAND_HOME_GARDEN = 13003;
        public const int GENRE_NEWSSTAND_OUTDOORS_NATURE = 13004;
        public const int GENRE_NEWSSTAND_SPORTS_LEISURE = 13005;
        public const int GENRE_NEWSSTAND_AUTOMOTIVE = 13006;
        public const int GENRE_NEWSSTAND_ARTS_PHOTOGRAPHY = 13007;
        public const int GENRE_NEWSSTAND_BRIDES_WEDDINGS = 13008;
        public const int GENRE_NEWSSTAND_BUSINESS_INVESTING = 13009;
        public const int GENRE_NEWSSTAND_CHILDRENS_MAGAZINES = 13010;
        public const int GENRE_NEWSSTAND_COMPUTERS_INTERNET = 13011;
        public const int GENRE_NEWSSTAND_COOKING_FOOD_DRINK = 13012;
        public const int GENRE_NEWSSTAND_CRAFTS_HOBBIES = 13013;
        public const int GENRE_NEWSSTAND_ELECTRONICS_AUDIO = 13014;
        public const int GENRE_NEWSSTAND_ENTERTAINMENT = 13015;
        public const int GENRE_NEWSSTAND_HEALTH_MIND_BODY = 13017;
        public const int GENRE_NEWSSTAND_HISTORY = 13018;
        public const int GENRE_NEWSSTAND_LITERARY_MAGAZINES_JOURNALS = 13019;
        public const int GENRE_NEWSSTAND_MENS_INTEREST = 13020;
        public const int GENRE_NEWSSTAND_MOVIES_MUSIC = 13021;
        public const int GENRE_NEWSSTAND_PARENTING_FAMILY = 13023;
        public const int GENRE_NEWSSTAND_PETS = 13024;
        public const int GENRE_NEWSSTAND_PROFESSIONAL_TRADE = 13025;
        public const int GENRE_NEWSSTAND_REGIONAL_NEWS = 13026;
        public const int GENRE_NEWSSTAND_SCIENCE = 13027;
        public const int GENRE_NEWSSTAND_TEENS = 13028;
        public const int GENRE_NEWSSTAND_TRAVEL_REGIONAL = 13029;
        public const int GENRE_NEWSSTAND_WOMENS_INTEREST = 13030;

        /// <summary>
        /// Appended by AffiliateLink as the at and ct query values when no explicit codes are
        /// passed.
        /// </summary>
        public static string AffiliateCode { get; set; }
        public static string TrackingCode { get; set; }

        public const string PREFIX = "itunes";
        /// <summary>
        /// Upper bound that the Results getter applies to whatever value was stored.
        /// </summary>
        public const int MAX_RESULTS = 200;
        public const float CORNERS = 0.19f;

        public const string ITUNES_URL = "https://itunes.apple.com";
        public const string AFFILIATE_RENVILIO = "AFFILIATE_TOKEN_PLACEHOLDER";

        /// <summary>
        /// Raw stored count; it may lie outside 1..200 because clamping happens only when Results
        /// is read.
        /// </summary>
        private static int results = 10;
        public static int Results
        {
            get
            {
                // Reading clamps without changing the stored value, so setting 500 reads back as
                // 200 and setting 0 or -3 reads back as 1.
                if (results > MAX_RESULTS) return MAX_RESULTS;
                if (results < 1) return 1;
                return results;
            }
            set { results = value; }
        }

        public const string US = "us";
        public const string EN = "EN";
        /// <summary>
        /// Read at URL-building time by iTunesTop.FeedURL, by iTunesItem.GetUrl as the country
        /// parameter, and by iTunesGenre as the search term (Language).
        /// </summary>
        public static string Country { get; set; }
        public static string Language { get; set; }

        /// <summary>
        /// Shortcut that uses the static TrackingCode and, through the next overload, the static
        /// AffiliateCode.
        /// </summary>
        public static string AffiliateLink(string url)
        {
            return AffiliateLink(url, TrackingCode);
        }

        public static string AffiliateLink(string url, string tracking)
        {
            return AffiliateLink(url, tracking, AffiliateCode);
        }

        /// <summary>
        /// Picks the separator by whether the url already holds a '?': a url with a query gets
        /// "&amp;at=…&amp;ct=…", and one without gets "?at=…&amp;ct=…". Uri.EscapeDataString throws
        /// on a null argument, so both codes must be set before calling.
        /// </summary>
        public static string AffiliateLink(string url, string tracking, string affiliate)
        {
            return url + (url.IndexOf('?') >= 0 ? '&' : '?') + "at=" + Uri.EscapeDataString(affiliate) + "&ct=" + Uri.EscapeDataString(tracking);
        }

        /// <summary>
        /// Builds a text-only menu entry that, when loaded, searches for items of the given entity
        /// in the genre whose numeric id is passed as a string.
        /// </summary>
        public static iTunesItem Genre(string entity, string id, string title)
        {
            return new iTunesGenre(id, entity) { Title = title, TextOnly = true, Entity = entity };
        }

        /// <summary>
        /// Returns one menu whose children are genre searches for the platform entity. Each child's
        /// title starts with an emoji and a space, which AppGenres relies on.
        /// </summary>
        public static Item AppGenresIcons(string platform)
        {
            // IsSingle is false because the node holds a list of children rather than one item.
            var menu = new StaticItem(platform, PREFIX, "genres") { IsSingle = false };

            // Appending an empty string turns the int constant into the id string, e.g. 6014
            // becomes "6014".
            menu.AddChild(Genre(platform, GENRE_GAMES + "", "🎮 Games"));
            menu.AddChild(Genre(platform, GENRE_BUSINESS + "", "💼 Business"));
            menu.AddChild(Genre(platform, GENRE_WEATHER + "", "🌦 Weather"));
            menu.AddChild(Genre(platform, GENRE_UTILITIES + "", "⚙\uFE0F Utilities"));
            menu.AddChild(Genre(platform, GENRE_TRAVEL + "", "🛫 Travel"));
            menu.AddChild(Genre(platform, GENRE_SPORTS + "", "⚽ Sports"));
            menu.AddChild(Genre(platform, GENRE_SOCIAL_NETWORKING + "", "👤 Social Networking"));
            menu.AddChild(Genre(platform, GENRE_REFERENCE + "", "🗂 Reference"));
            menu.AddChild(Genre(platform, GENRE_PRODUCTIVITY + "", "🖥 Productivity"));
            menu.AddChild(Genre(platform, GENRE_PHOTO_VIDEO + "", "📷 Photo & Video"));
            menu.AddChild(Genre(platform, GENRE_NEWS + "", "📰 News"));
            menu.AddChild(Genre(platform, GENRE_NAVIGATION + "", "🧭 Navigation"));
            menu.AddChild(Genre(platform, GENRE_MUSIC + "", "🎸 Music"));
            menu.AddChild(Genre(platform, GENRE_LIFESTYLE + "", "👠 Lifestyle"));
            menu.AddChild(Genre(platform, GENRE_HEALTH_FITNESS + "", "🚴 Health & Fitness"));
            menu.AddChild(Genre(platform, GENRE_FINANCE + "", "📊 Finance"));
            menu.AddChild(Genre(platform, GENRE_ENTERTAINMENT + "", "📺 Entertainment"));
            menu.AddChild(Genre(platform, GENRE_EDUCATION + "", "🎓 Education"));
            menu.AddChild(Genre(platform, GENRE_BOOK + "", "📖 Books"));
            menu.AddChild(Genre(platform, GENRE_MEDICAL + "", "🩺 Medical"));
            menu.AddChild(Genre(platform, GENRE_FOOD_DRINK + "", "🍽 Food & Drink"));
            menu.AddChild(Genre(platform, GENRE_SHOPPING + "", "🛒 Shopping"));
            menu.AddChild(Genre(platform, GENRE_DEVELOPER_TOOLS + "", "🛠 Developer Tools"));
            menu.AddChild(Genre(platform, GENRE_GRAPHICS_DESIGN + "", "🎨 Graphics & Design"));

            return menu;
        }

        /// <summary>
        /// Same menu as AppGenresIcons with the icon prefix removed. A fresh menu is built on each
        /// call, so changing these titles does not affect menus returned earlier.
        /// </summary>
        public static Item AppGenres(string platform)
        {
            var menu = AppGenresIcons(platform);

            foreach (var item in menu.Children)
            {
                // Keeps what follows the first space, so "🎮 Games" becomes "Games"; the variation
                // selector in the Utilities title sits before the space and goes with the emoji. A
                // title without a space gives IndexOf -1, start 0, and the title stays whole.
                item.Title = item.Title.Substring(item.Title.IndexOf(' ') + 1);
            }

            return menu;
        }
    }

    /// <summary>
    /// A top-chart list from the Apple marketing RSS feed, addressed by media, chart type and feed
    /// name instead of query parameters.
    /// </summary>
    public class iTunesTop : iTunesCommon
    {
        public const string TOP = "top";
        public const string URL = "https://rss.applemarketingtools.com/api/v2/";
        public const string JSON = ".json";
        /// <summary>
        /// The feed's own cap, lower than the 200 the search API allows.
        /// </summary>
        public const int MAX_RESULTS = 50;

        /// <summary>
        /// Takes the clamped iTunes.Results and lowers it further to 50, so 120 becomes 50; the
        /// lower bound of 1 comes from iTunes.Results.
        /// </summary>
        public static int Results
        {
            get
            {
                if (iTunes.Results > MAX_RESULTS) return MAX_RESULTS;
                return iTunes.Results;
            }
        }

        public static string MEDIA_MUSIC = "music";
        public static string MEDIA_PODCASTS = "podcasts";
        public static string MEDIA_APPS = "apps";
        public static string MEDIA_BOOKS = "books";
        public static string MEDIA_AUDIO_BOOKS = "audio-books";

        /// <summary>
        /// Media segments of the feed URL, which differ from the search API's media values in
        /// iTunes.MEDIA.
        /// </summary>
        public static List<string> MEDIA = new List<string>() { MEDIA_MUSIC, MEDIA_PODCASTS, MEDIA_APPS, MEDIA_BOOKS, MEDIA_AUDIO_BOOKS };

        public static string TYPE_MUSIC_ALBUMS = "albums";
        public static string TYPE_MUSIC_VIDEOS = "music-videos";
        public static string TYPE_MUSIC_PLAYLISTS = "playlists";
        public static string TYPE_MUSIC_SONGS = "songs";

        public static string TYPE_PODCASTS = "podcasts";
        public static string TYPE_PODCAST_EPISODES = "podcast-episodes";
        public static string TYPE_PODCAST_CHANNELS = "podcast-channels";

        public static string TYPE_APPS = "apps";

        public static string TYPE_BOOKS = "books";

        public static string TYPE_AUDIO_BOOKS = "audio-books";

        /// <summary>
        /// Chart types valid for each media. The first entry of each list is the default that
        /// FeedURL and the constructor use when no type is given.
        /// </summary>
        public static Dictionary<string, List<string>> TYPES = new Dictionary<string, List<string>>
        {
            { MEDIA_MUSIC, new List<string> { TYPE_MUSIC_SONGS, TYPE_MUSIC_ALBUMS, TYPE_MUSIC_VIDEOS, TYPE_MUSIC_PLAYLISTS } },
            { MEDIA_PODCASTS, new List<string> { TYPE_PODCASTS, TYPE_PODCAST_CHANNELS, TYPE_PODCAST_EPISODES } },
            { MEDIA_APPS, new List<string> { TYPE_APPS } },
            { MEDIA_BOOKS, new List<string> { TYPE_BOOKS } },
            { MEDIA_AUDIO_BOOKS, new List<string> { TYPE_AUDIO_BOOKS } }
        };

        /// <summary>
        /// Converts a feed type to the search-API entity stored in Entity and passed to SetJson.
        /// Playlists map to an empty string, and apps map to the kind value "software".
        /// </summary>
        public static Dictionary<string, string> TYPE_MAP = new Dictionary<string, string>
        {
            { TYPE_MUSIC_ALBUMS, iTunes.ENTITY_MUSIC_ALBUM },
            { TYPE_MUSIC_VIDEOS, iTunes.ENTITY_MUSIC_VIDEO },
            { TYPE_MUSIC_PLAYLISTS, "" },
            { TYPE_MUSIC_SONGS, iTunes.ENTITY_MUSIC_SONG },

            { TYPE_PODCASTS, iTunes.ENTITY_PODCAST },
            { TYPE_PODCAST_EPISODES, iTunes.ENTITY_PODCAST },
            { TYPE_PODCAST_CHANNELS, iTunes.ENTITY_PODCAST_AUTHOR },

            { TYPE_APPS, iTunes.VALUE_KIND_SOFTWARE },
            
            { TYPE_BOOKS, iTunes.ENTITY_EBOOK },
            
            { TYPE_AUDIO_BOOKS, iTunes.ENTITY_AUDIOBOOK }
        };

        public static string FEED_MUSIC_MOST_PLAYED = "most-played";
        public static string FEED_PODCASTS_TOP = TOP;
        public static string FEED_PODCASTS_TOP_SUBSCRIBER = "top-subscriber";
        public static string FEED_APPS_TOP_FREE = "top-free";
        public static string FEED_APPS_TOP_PAID = "top-paid";
        public static string FEED_BOOKS_TOP_FREE = "top-free";
        public static string FEED_BOOKS_TOP_PAID = "top-paid";

        public static string FEED_BOOKS_TOP = TOP;
        public static string FEED_BOOKS_TOP_KIDS_YOUNG_ADULTS = "1461817930";
        public static string FEED_BOOKS_TOP_EVERYDAY_LISTENS = "1355215958";
        public static string FEED_BOOKS_TOP_FICTION_LITERATURE = "1461817928";
        public static string FEED_BOOKS_TOP_MYSTERY_THRILLERS = "1461817926";
        public static string FEED_BOOKS_TOP_NONFICTION = "1461817931";
        public static string FEED_BOOKS_TOP_BIOGRAPHIES_MEMOIRS = "1461817929";
        public static string FEED_BOOKS_TOP_BUSINESS_SELF_DEVELOPMENT = "1461817927";
        public static string FEED_BOOKS_TOP_ROMANCE = "1461817933";
        public static string FEED_BOOKS_TOP_SCIFI_FANTASY = "1461817932";

        /// <summary>
        /// Feed names valid for each media, with the first entry as the default; for books that is
        /// "top-paid", because it is listed before "top-free".
        /// </summary>
        public static Dictionary<string, List<string>> FEEDS = new Dictionary<string, List<string>>
        {
            { MEDIA_MUSIC, new List<string> { FEED_MUSIC_MOST_PLAYED } },
            { MEDIA_PODCASTS, new List<string> { FEED_PODCASTS_TOP, FEED_PODCASTS_TOP_SUBSCRIBER } },
            { MEDIA_APPS, new List<string> { FEED_APPS_TOP_FREE, FEED_APPS_TOP_PAID } },
            { MEDIA_BOOKS, new List<string> { FEED_BOOKS_TOP_PAID, FEED_BOOKS_TOP_FREE } },
            { MEDIA_AUDIO_BOOKS, new List<string> { FEED_BOOKS_TOP } }
        };

        /// <summary>
        /// Path segments combined by GetUrl; the constructor fills any missing value with its
        /// default.
        /// </summary>
        public string Media;
        public string Type;
        public string Feed;

        /// <summary>
        /// Picks the first type and first feed for the media, and throws KeyNotFoundException for a
        /// media not in TYPES or FEEDS.
        /// </summary>
        public static string FeedURL(string media)
        {
            return FeedURL(media, TYPES[media][0]);
        }

        public static string FeedURL(string media, string type)
        {
            return FeedURL(media, type, FEEDS[media][0]);
        }

        public static string FeedURL(string media, string type, string feed)
        {
            // Uses this class's Results, capped at 50 like GetUrl, so both ask for the same count.
            return FeedURL(media, type, feed, iTunes.Country, Results);
        }

        /// <summary>
        /// Joins the segments in the order country/media/feed/count/type, e.g. "us", "apps",
        /// "top-free", 25, "apps" gives URL + "us/apps/top-free/25/apps.json".
        /// </summary>
        public static string FeedURL(string media, string type, string feed, string country, int results)
        {
            return URL + country + "/" + media + "/" + feed + "/" + results + "/" + type + JSON;
        }

        public iTunesTop(string media) : this(media, null)
        {

        }

        public iTunesTop(string media, string type) : this(media, type, null)
        {

        }

        /// <summary>
        /// Passes TOP as the suffix to the base class. A null type or feed falls back to the first
        /// entry for the media.
        /// </summary>
        public iTunesTop(string media, string type, string feed) : base(media, TOP)
        {
            IsSingle = false;
            Media = media;
            Type = type == null ? TYPES[media][0] : type;
            Feed = feed == null ? FEEDS[media][0] : feed;
            // Set last because it needs the resolved Type; a type missing from TYPE_MAP throws
            // here.
            Entity = TYPE_MAP[Type];
        }

        /// <summary>
        /// Built fresh on each call, so later changes to iTunes.Country or iTunes.Results affect
        /// the next load.
        /// </summary>
        public override string GetUrl()
        {
            return FeedURL(Media, Type, Feed, iTunes.Country, Results);
        }

        /// <summary>
        /// Returns true only when the download, cast and lookup succeed; any failure comes out as
        /// an exception.
        /// </summary>
        public override async Task<bool> LoadDataImplementation()
        {
            string json = await NetUtils.GetString(GetUrl());
            // The cast throws InvalidCastException if the reply's top-level JSON is not an object.
            var response = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(json);

            // Chart entries are nested under "feed", so only that object is handed on.
            var feed = JsonUtils.GetObject(response, iTunes.JSON_FEED);

            // Passes the mapped entity so SetJson can handle the entries by type.
            SetJson(feed, TYPE_MAP[Type]);

            return true;
        }
    }

    /// <summary>
    /// A request to the search API whose query parameters live in the fields dictionary. Path
    /// selects the endpoint ("lookup" or "search"), and GetUrl appends the encoded parameters to
    /// it.
    /// </summary>
    public class iTunesItem : iTunesCommon
    {
        /// <summary>
        /// Field initializers run before the base constructor, so the dictionary already exists if
        /// base construction reaches an overridden setter such as Id.
        /// </summary>
        protected Dictionary<string, string> fields = new Dictionary<string, string>();

        /// <summary>
        /// Writing Id also writes the "id" query parameter, so the next URL request uses it; a null
        /// Id removes the parameter.
        /// </summary>
        public override string Id
        {
            get => id;
            set
            {
                id = value;
                SetField(iTunes.FIELD_ID, id);
            }
        }

        /// <summary>
        /// Defaults to the lookup endpoint.
        /// </summary>
        public iTunesItem() : this(iTunes.TYPE_LOOKUP)
        {

        }

        /// <summary>
        /// Wraps JSON that was already fetched; FirstIsItem is set before SetJson runs.
        /// </summary>
        public iTunesItem(JObject json) : this(iTunes.TYPE_LOOKUP)
        {
            FirstIsItem = true;
            SetJson(json);
        }

        public iTunesItem(string suffix) : this(null, suffix)
        {

        }

        /// <summary>
        /// The suffix becomes both the base's suffix and the URL path segment.
        /// </summary>
        public iTunesItem(string id, string suffix) : base(id, suffix)
        {
            Path = suffix;
        }

        public string Path { get; set; }

        /// <summary>
        /// A non-null value adds or replaces the parameter, and null removes it, so setters can
        /// clear a parameter by passing null.
        /// </summary>
        public void SetField(string key, string value)
        {
            if (value != null)
            {
                fields[key] = value;
            }
            else
            {
                // Removal happens only if the key is present, so clearing an absent key does
                // nothing.
                if (fields.ContainsKey(key)) fields.Remove(key);
            }
        }

        /// <summary>
        /// Stored as text because every query value in fields is a string.
        /// </summary>
        public void SetLimit(long value)
        {
            SetField(iTunes.FIELD_LIMIT, value.ToString());
        }

        /// <summary>
        /// False removes the sort parameter instead of sending a different value.
        /// </summary>
        public void SetSortRecent(bool value)
        {
            SetField(iTunes.FIELD_SORT, value ? iTunes.VALUE_RECENT : null);
        }

        /// <summary>
        /// Fills country and limit only when they are missing, and writes them into fields. Values
        /// read on the first call therefore stay for later calls, even if iTunes.Country or
        /// iTunes.Results change afterwards.
        /// </summary>
        public override string GetUrl()
        {
            if (!fields.ContainsKey(iTunes.FIELD_COUNTRY))
            {
                fields.Add(iTunes.FIELD_COUNTRY, iTunes.Country);
            }
            if (!fields.ContainsKey(iTunes.FIELD_LIMIT))
            {
                // Uses the clamped 1..200 count unless SetLimit set one earlier.
                fields.Add(iTunes.FIELD_LIMIT, iTunes.Results + "");
            }
            // Gives ITUNES_URL + "/" + Path followed by the encoded parameters, e.g. ".../lookup"
            // plus the id, country and limit.
            return iTunes.ITUNES_URL + "/" + Path + NetUtils.EncodeParams(fields);
        }

        /// <summary>
        /// Downloads from GetUrl, casts the reply to JObject (which throws if it is not an object)
        /// and hands the whole object to SetJson.
        /// </summary>
        public override async Task<bool> LoadDataImplementation()
        {
            string json = await NetUtils.GetString(GetUrl());
            var response = (JObject) Newtonsoft.Json.JsonConvert.DeserializeObject(json);
            SetJson(response);
            return true;
        }
    }

    /// <summary>
    /// A lookup request by one identifier, optionally limited to related items of an entity.
    /// </summary>
    public class iTunesLookup : iTunesItem
    {
        public iTunesLookup(string id) : this(id, iTunes.FIELD_ID)
        {

        }

        public iTunesLookup(string id, string field) : this(id, field, null)
        {

        }

        /// <summary>
        /// A null field name means a plain id lookup. A name found in FIELDS_LOOKUP uses that name
        /// as the key, e.g. ("123", "upc") gives upc=123. Any other name sets no key here.
        /// </summary>
        public iTunesLookup(string id, string field, string entity) : base(id, iTunes.TYPE_LOOKUP)
        {
            IsSingle = false;
            FirstIsItem = true;

            if (field == null)
            {
                SetField(iTunes.FIELD_ID, id);
            }
            else if (iTunes.FIELDS_LOOKUP.Contains(field))
            {
                SetField(field, id);
            }

            // Adds entity=… so the lookup also asks for related items of that kind; a null entity
            // leaves the parameter out.
            if (entity != null)
            {
                SetField(iTunes.FIELD_ENTITY, entity);
            }
        }
    }

    /// <summary>
    /// A free-text search where each property setter also writes its query parameter, so changing a
    /// property changes the next URL and setting null removes the parameter.
    /// </summary>
    public class iTunesSearch : iTunesItem
    {
        private string entity;
        private string media;
        private string attribute;

        /// <summary>
        /// Overrides the base Entity so that assigning it also writes the entity query parameter.
        /// </summary>
        public override string Entity
        {
            get => entity;
            set
            {
                entity = value;
                SetField(iTunes.FIELD_ENTITY, entity);
            }
        }

        public virtual string Media
        {
            get => media;
            set
            {
                media = value;
                SetField(iTunes.FIELD_MEDIA, media);
            }
        }

        public virtual string Attribute
        {
            get => attribute;
            set
            {
                attribute = value;
                SetField(iTunes.FIELD_ATTRIBUTE, attribute);
            }
        }

        /// <summary>
        /// The text typed by the user becomes the term parameter.
        /// </summary>
        public override string SearchTerm
        {
            get => searchterm;
            set
            {
                searchterm = value;
                SetField(iTunes.FIELD_TERM, searchterm);
            }
        }

        /// <summary>
        /// Uses the search endpoint with no id; the flags mark the node as a search that yields a
        /// list.
        /// </summary>
        public iTunesSearch() : base(null, iTunes.TYPE_SEARCH)
        {
            IsSearch = true;
            IsSingle = false;
        }
    }

    /// <summary>
    /// A search request that lists items of one entity within a genre id. It keeps the user's
    /// language in the term and sets attribute to languageTerm.
    /// </summary>
    public class iTunesGenre : iTunesItem
    {
        public iTunesGenre(string id, string entity) : base(id, iTunes.TYPE_SEARCH)
        {
            IsSingle = false;
            Entity = entity;
            // The query parameter is written directly, apart from the Entity assignment above, so
            // entity is always in the URL.
            SetField(iTunes.FIELD_ENTITY, entity);
            SetField(iTunes.FIELD_GENRE_ID, id);
            // If iTunes.Language is null, SetField removes term, so the request goes out without
            // it.
            SetField(iTunes.FIELD_TERM, iTunes.Language);
            SetField(iTunes.FIELD_ATTRIBUTE, iTunes.ATTRIBUTE_LANGUAGE_TERM);
        }
    }
}
