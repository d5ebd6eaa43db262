/*
 * Represents one WordPress site and sends all of its HTTP traffic. The URL properties derive the
 * REST roots from Url. The Api overloads call the site's custom endpoint with the method name and
 * stored API key, and the Request overloads send the actual GET, DELETE, POST or PUT. Request
 * returns the body only on status 200; otherwise it reads the JSON error, returns null for the
 * invalid-page code so paging callers can treat it as the end of a list, and throws for anything
 * else.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;
using NordaLix.Utils;

namespace NordaLix.Api.Wordpress
{
    public class Wordpress : Item
    {
        public const string WORDPRESS = "wordpress";
        public const string POST = "post";
        public const string POSTS = "posts";
        public const string CATEGORY = "category";
        public const string PERPAGE = "per_page";
        public const string PAGE = "page";
        public const string MESSAGE = "message";
        public const string CODE = "code";
        public const string SITE = "site";
        public const string ID = "id";
        public const string GUID = "guid";
        public const string LINK = "link";
        public const string TITLE = "title";
        public const string TYPE = "type";
        public const string DATE = "date";
        public const string AUTHOR = "author";
        public const string CONTENT = "content";
        public const string EXCERPT = "excerpt";
        public const string USER_LOGIN = "user_login";
        public const string USER_EMAIL = "user_email";
        public const string USER_PASSWORD = "user_password";
        public const string DISPLAY_NAME = "display_name";
        public const string APIKEY = "apikey";
        public const string COOKIE = "cookie";
        public const string META = "meta";
        public const string METHOD = "method";
        public const string PARENT = "parent";
        public const string COUNT = "count";
        public const string SEARCH = "search";

        public const string RENDERED = "rendered";
        public const string CATEGORIES = "categories";
        public const string TERMID = "term_id";
        public const string NAME = "name";
        public const string DESCRIPTION = "description";
        public const string IMAGES = "featured_image_urls";
        public const string THUMBNAIL = "thumbnail";
        public const string TERMDETAILS = "terms_details";
        public const string MEDIUM = "medium";
        public const string MEDIUM_LARGE = "medium_large";
        public const string LARGE = "large";
        public const string FEATURED = "featured";
        public const string ANY = "ANY";
        public static List<string> WRAPPED = new List<string>(new string[] { "guid", "title", "content", "excerpt" });
        /// <summary>
        /// Ordered from largest to smallest; GetImage starts at the requested size and walks toward
        /// the end, so asking for "medium" can fall back to "thumbnail" or "featured" but never to
        /// "large".
        /// </summary>
        public static List<string> IMAGE_SIZES = new List<string>(new string[] { "large", "medium_large", "medium", "thumbnail", "featured" });
        public const string SUBTYPE = "subtype";
        public const string POSTTHUMBNAIL = "post-thumbnail";
        public const string TOP = "0";
        public const string INCLUDE = "include";
        public const string EXCLUDE = "exclude";
        public const string WPJSON = "/wp-json/";
        public const string INVALIDPAGE = "rest_post_invalid_page_number";
        public const int MAX = 50;

        public string ApiKey { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// Each root builds on the previous one: a site Url U yields U/wp-json/, then
        /// U/wp-json/wp/v2/ for core routes and U/wp-json/nordalix/v1/api/ for Api calls, with Url
        /// concatenated exactly as given.
        /// </summary>
        public string Json { get => Url + WPJSON; }
        public string Wpv2 { get => Json + "wp/v2/"; }
        public string ApiUrl { get => Json + "nordalix/v1/api/"; }

        public Wordpress(string url) : this(url, "")
        {
        }

        /// <summary>
        /// Default page size for item lists whose own PerPage is zero or negative.
        /// </summary>
        public int PerPage { get; set; } = 20;
        public static long PostOpen { get; set; } = 0;

        public Wordpress(string url, string apikey) : base(url, WORDPRESS, SITE)
        {
            this.Url = url;
            this.ApiKey = apikey;
        }

        public Item GetPosts()
        {
            return null;
        }

        public Item GetCategories()
        {
            return null;
        }

        public Item GetMenus()
        {
            return null;
        }

        public Item GetMainMenu()
        {
            return null;
        }

        /// <summary>
        /// Posts to the custom API, as with fields, so the method name and API key are sent.
        /// </summary>
        public static async Task<string> Api(Wordpress site, string call)
        {
            return await Api(site, call, null, "POST");
        }

        public static async Task<string> Api(Wordpress site, string call, Dictionary<string, string> fields)
        {
            return await Api(site, call, fields, "POST");
        }

        /// <summary>
        /// Adds the "method" and "apikey" entries to a copy of the caller's dictionary, so the
        /// same dictionary can be reused for a second call.
        /// </summary>
        public static async Task<string> Api(Wordpress site, string call, Dictionary<string, string> fields, string method)
        {
            // Add throws if the caller already supplied a "method" or "apikey" key, because those
            // names would then be duplicated.
            fields = (fields == null) ? new Dictionary<string, string>() : new Dictionary<string, string>(fields);
            fields.Add(METHOD, call);
            fields.Add(APIKEY, site.ApiKey);
            return await Request(site.ApiUrl, fields, method);
        }

        public static async Task<string> Request(string url)
        {
            return await Request(url, null, "GET");
        }

        public static async Task<string> Request(string url, Dictionary<string, string> fields)
        {
            return await Request(url, fields, "POST");
        }

        public static async Task<string> Request(string url, Dictionary<string, string> fields, string method)
        {
            // A new HttpClient is created for every request and disposed with its response.
            using HttpClient client = new HttpClient();
            HttpResponseMessage response;
            // Method names are compared exactly, so only the upper-case strings are recognised;
            // GET and DELETE send no body and ignore fields.
            if ("GET" == method)
            {
                response = await client.GetAsync(url);
            }
            else if ("DELETE" == method)
            {
                response = await client.DeleteAsync(url);
            }
            else
            {
                // A null dictionary becomes an empty form, so POST and PUT always carry a
                // form-url-encoded body, possibly with no entries.
                fields = (fields == null) ? new Dictionary<string, string>() : fields;
                FormUrlEncodedContent content = new FormUrlEncodedContent(fields);

                if ("POST" == method)
                {
                    response = await client.PostAsync(url, content);
                }
                else if ("PUT" == method)
                {
                    response = await client.PutAsync(url, content);
                }
                else
                {
                    // Any other method string, lower-case ones included, fails here before a
                    // request is made.
                    throw new Exception("Invalid Http Method");
                }
            }

            // Only exactly 200 counts as success; every other status, other 2xx codes included, is
            // handled as an error response below.
            if ((int)response.StatusCode == 200)
            {
                return await response.Content.ReadAsStringAsync();
            }

            string body = await response.Content.ReadAsStringAsync();

            // With no body there is no error JSON to read, so the status code is all the exception
            // can report.
            if (StringUtils.Blank(body))
            {
                throw new Exception("Invalid Wordpress Response: " + response.StatusCode);
            }
            // The cast requires the body to be a JSON object; a JSON null literal yields null,
            // which is caught next, and non-JSON text makes the parser throw.
            JObject json = (JObject)JsonConvert.DeserializeObject(body);

            if (json == null)
            {
                throw new Exception("Invalid Wordpress Response: " + response.StatusCode);
            }

            // WordPress sends this code when the requested page lies past the last one. Returning
            // null lets LoadList turn it into an empty array, which ends paging instead of
            // failing.
            if (JsonUtils.GetString(json, CODE) == INVALIDPAGE)
            {
                return null;
            }

            // The server's message text becomes the exception message, which UserExists and
            // Authenticate in WordpressAuth print to the console.
            throw new Exception(JsonUtils.GetString(json, MESSAGE));
        }
    }
}
