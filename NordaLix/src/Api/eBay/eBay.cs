/*
 * Holds the shared settings and HTTP plumbing for the eBay Browse API: marketplace definitions,
 * OAuth scopes, query and JSON key names, credentials and a lazily created HttpClient. The token
 * methods post to the OAuth token endpoint with basic client credentials and return the parsed
 * JSON. GetAccessToken() caches a user token obtained from RefreshToken until it expires. Api
 * sends an authorised GET with marketplace and location headers and passes each response through
 * CheckError, which turns error payloads into exceptions. The state is static and shared by all
 * callers, so credentials, Site and SANDBOX need to be set before the first request.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using NordaLix.Utils;
using System.Threading.Tasks;

namespace NordaLix.Api.eBay
{
    public class eBay
    {
        public const string EBAY_US = "EBAY_US";
        public const string EBAY_AT = "EBAY_AT";
        public const string EBAY_AU = "EBAY_AU";
        public const string EBAY_BE = "EBAY_BE";
        public const string EBAY_CA = "EBAY_CA";
        public const string EBAY_CH = "EBAY_CH";
        public const string EBAY_DE = "EBAY_DE";
        public const string EBAY_ES = "EBAY_ES";
        public const string EBAY_FR = "EBAY_FR";
        public const string EBAY_GB = "EBAY_GB";
        public const string EBAY_HK = "EBAY_HK";
        public const string EBAY_IE = "EBAY_IE";
        public const string EBAY_IN = "EBAY_IN";
        public const string EBAY_IT = "EBAY_IT";
        public const string EBAY_MY = "EBAY_MY";
        public const string EBAY_NL = "EBAY_NL";
        public const string EBAY_PH = "EBAY_PH";
        public const string EBAY_PL = "EBAY_PL";
        public const string EBAY_SG = "EBAY_SG";
        public const string EBAY_TH = "EBAY_TH";
        public const string EBAY_TW = "EBAY_TW";
        public const string EBAY_VN = "EBAY_VN";

        public static List<string> BUYSITES = new List<string>() { EBAY_US, EBAY_AT };

        /// <summary>
        /// Each site pairs a marketplace id with its web domain and language tag. The marketplace
        /// id is what Api sends in HEADER_MARKETPLACE, and eBaySite.Country is cut from it.
        /// </summary>
        public static eBaySite SITE_US = new eBaySite(EBAY_US, "ebay.com", "en-US");

        public static List<eBaySite> SITES = new List<eBaySite>()
        {
            SITE_US,
            new eBaySite(EBAY_AT, "ebay.at", "de-AT"),
            new eBaySite(EBAY_AU, "ebay.com.au", "en-AU"),
            new eBaySite(EBAY_BE, "ebay.be", "fr-BE"),
            new eBaySite(EBAY_CA, "ebay.ca", "en-CA"),
            new eBaySite(EBAY_CH, "ebay.ch", "de-CH"),
            new eBaySite(EBAY_DE, "ebay.de", "de-DE"),
            new eBaySite(EBAY_ES, "ebay.es", "es-ES"),
            new eBaySite(EBAY_FR, "ebay.fr", "fr-FR"),
            new eBaySite(EBAY_GB, "ebay.co.uk", "en-GB"),
            new eBaySite(EBAY_HK, "ebay.com.hk", "zh-HK"),
            new eBaySite(EBAY_IE, "ebay.ie", "en-IE"),
            new eBaySite(EBAY_IN, "ebay.in", "en-GB"),
            new eBaySite(EBAY_IT, "ebay.it", "it-IT"),
            new eBaySite(EBAY_MY, "ebay.com.my", "en-US"),
            new eBaySite(EBAY_NL, "ebay.nl", "nl-NL"),
            new eBaySite(EBAY_PH, "ebay.ph", "en-PH"),
            new eBaySite(EBAY_PL, "ebay.pl", "pl-PL"),
            new eBaySite(EBAY_SG, "ebay.sg", "en-US"),
            new eBaySite(EBAY_TH, "ebay.co.th", "th-TH"),
            new eBaySite(EBAY_TW, "ebay.com.tw", "zh-TW"),
            new eBaySite(EBAY_VN, "ebay.vn", "en-US"),
        };

        // Base
        public const string SCOPE_API = "https://api.ebay.com/oauth/api_scope";
        // Sell Scopes
        //application scopes
        public const string SCOPE_MARKETING = "https://api.ebay.com/oauth/api_scope/sell.marketing";
        public const string SCOPE_MARKETING_READONLY = "https://api.ebay.com/oauth/api_scope/sell.marketing.readonly";
        public const string SCOPE_INVENTORY = "https://api.ebay.com/oauth/api_scope/sell.inventory";
        public const string SCOPE_INVENTORY_READONLY = "https://api.ebay.com/oauth/api_scope/sell.inventory.readonly";
        public const string SCOPE_ACCOUNT = "https://api.ebay.com/oauth/api_scope/sell.account";
        public const string SCOPE_ACCOUNT_READONLY = "https://api.ebay.com/oauth/api_scope/sell.account.readonly";
        public const string SCOPE_FULFILLMENT = "https://api.ebay.com/oauth/api_scope/sell.fulfillment";
        public const string SCOPE_FULFILLMENT_READONLY = "https://api.ebay.com/oauth/api_scope/sell.fulfillment.readonly";
        public const string SCOPE_ANALYTICS_READONLY = "https://api.ebay.com/oauth/api_scope/sell.analytics.readonly";
        public const string SCOPE_FINANCES = "https://api.ebay.com/oauth/api_scope/sell.finances";
        public const string SCOPE_DISPUTE = "https://api.ebay.com/oauth/api_scope/sell.payment.dispute";
        //user scopes
        public const string SCOPE_IDENTITY_READONLY = "https://api.ebay.com/oauth/api_scope/commerce.identity.readonly";
        // Account marketing read

        public const string SCOPE_MARKETING_READ = "https://api.ebay.com/oauth/api_scope/sell.marketing";
        public const string SCOPE_SUBSCRIPTION_READ = "https://api.ebay.com/oauth/api_scope/commerce.notification.subscription";
        public const string SCOPE_SUBSCRIPTION_READONLY = "https://api.ebay.com/oauth/api_scope/commerce.notification.subscription.readonly";

        /// <summary>
        /// These are query-string and form field names used when building requests, sent exactly as
        /// written.
        /// </summary>
        public const string Q = "q";
        public const string SORT = "sort";
        public const string LIMIT = "limit";
        public const string OFFSET = "offset";
        public const string SCOPE = "scope";
        public const string CODE = "code";
        public const string GRANT_TYPE = "grant_type";
        public const string REDIRECT_URI = "redirect_uri";
        public const string GTIN = "gtin";
        public const string CHARITY_IDS = "charity_ids";
        public const string FIELD_GROUPS = "fieldgroups";
        public const string COMPATIBILITY_FILTER = "compatibility_filter";
        public const string AUTO_CORRECT = "auto_correct";
        public const string CATEGORY_IDS = "category_ids";
        public const string FILTER = "filter";
        public const string ASPECT_FILTER = "aspect_filter";
        public const string EPID = "epid";
        public const string LEGACY_ITEM_ID = "legacy_item_id";
        /// <summary>
        /// This is the page size for searches. GetItems in the list classes sends it as limit and
        /// multiplies it by the page number to get offset.
        /// </summary>
        public const long MAX_RESULTS = 200;

        public const string CAMPID = "campid";
        public const string CUSTOMID = "customid";

        public const string FILTER_SELLER = "seller";
        public const string FILTER_PRICE = "price";

        /// <summary>
        /// These are the grant_type values for three OAuth flows: exchanging an authorisation code,
        /// refreshing a user token and obtaining an app token.
        /// </summary>
        public const string VALUE_AUTHORIZATION_CODE = "authorization_code";
        public const string VALUE_REFRESH_TOKEN = "refresh_token";
        public const string VALUE_CLIENT_CREDENTIALS = "client_credentials";

        /// <summary>
        /// These field names are read from token and error responses. CheckError looks for
        /// error_description, error and errors, in that order.
        /// </summary>
        public const string JSON_ACCESS_TOKEN = "access_token";
        public const string JSON_EXPIRES_IN = "expires_in";
        public const string JSON_TOKEN_TYPE = "token_type";
        public const string JSON_REFRESH_TOKEN = "refresh_token";
        public const string JSON_REFRESH_TOKEN_EXPIRES_IN = "refresh_token_expires_in";
        public const string JSON_ERROR_DESCRIPTION = "error_description";
        public const string JSON_ERRORS = "errors";

        public const string JSON_ERROR = "error";
        public const string JSON_ERROR_ID = "errorId";
        public const string JSON_DOMAIN = "domain";
        public const string JSON_CATEGORY = "category";
        public const string JSON_MESSAGE = "message";

        /// <summary>
        /// These field names are read from Browse API item and search responses by eBayItem and
        /// eBayList.
        /// </summary>
        public const string JSON_ITEM_ID = "itemId";
        public const string JSON_EPID = "epid";
        public const string JSON_LEGACY_ITEM_ID = "legacyItemId";
        public const string JSON_CATEGORY_ID = "categoryId";
        public const string JSON_TITLE = "title";
        public const string JSON_ITEM_SUMMARIES = "itemSummaries";
        public const string JSON_PRICE = "price";
        public const string JSON_CURRENCY = "currency";
        public const string JSON_VALUE = "value";
        public const string JSON_IMAGE = "image";
        public const string JSON_SELLER = "seller";
        public const string JSON_USERNAME = "username";
        public const string JSON_THUMBNAIL_IMAGES = "thumbnailImages";
        public const string JSON_IMAGE_URL = "imageUrl";
        public const string JSON_ITEM_WEB_URL = "itemWebUrl";
        public const string JSON_LEAF_CATEGORY_IDS = "leafCategoryIds";
        public const string JSON_ADDITIONAL_IMAGES = "additionalImages";
        public const string JSON_SHORT_DESCRIPTION = "shortDescription";
        public const string JSON_DESCRIPTION = "description";

        public const string EBAY = "ebay";
        public const string SUFFIX_LISTING = "listing";
        public const string SUFFIX_CATEGORY = "category";
        public const string SUFFIX_SEARCH = "search";
        public const string SUFFIX_SELLER = "seller";

        public const string HEADER_MARKETPLACE = "X-EBAY-C-MARKETPLACE-ID";
        public const string HEADER_ENDUSER = "X-EBAY-C-ENDUSERCTX";

        public const string PROD_URL = "https://api.ebay.com";
        public const string SAND_URL = "https://api.sandbox.ebay.com/";
        /// <summary>
        /// URL is evaluated at each read, but HttpClient captures it only once, when the client is
        /// first created.
        /// </summary>
        public static string URL { get { return SANDBOX ? SAND_URL : PROD_URL; } }

        public const string TOKEN = "/identity/v1/oauth2/token";
        public const string SEARCH = "/buy/browse/v1/item_summary/search";
        public const string ITEM = "/buy/browse/v1/item";
        public const string ITEM_LEGACY = "/buy/browse/v1/item/get_item_by_legacy_id";

        public static HttpClient httpclient;
        /// <summary>
        /// The first access creates the client with BaseAddress taken from URL and caches it in
        /// httpclient. Later changes to SANDBOX do not reach the cached client. Request paths such
        /// as TOKEN and SEARCH are resolved against that base.
        /// </summary>
        public static HttpClient HttpClient
        {
            get
            {
                if (httpclient != null)
                    return httpclient;

                HttpClient client = new HttpClient { BaseAddress = new Uri(URL) };
                httpclient = client;
                return client;
            }
        }

        public const string PARTNER_BEFREE = "2";
        public const string PARTNER_AFFILINET = "3";
        public const string PARTNER_TRADEDOUBLER = "4";
        public const string PARTNER_MEDIAPLEX = "5";
        public const string PARTNER_DOUBLECLICK = "6";
        public const string PARTNER_ALLYES = "7";
        public const string PARTNER_BJMT = "8";
        public const string PARTNER_EBAYPARTNER = "9";
        protected static string AccessToken;

        /// <summary>
        /// This mutable copy of MAX_RESULTS is read by every list request, so changing it alters
        /// page size and offsets for all lists at once.
        /// </summary>
        public static long MaxResults = MAX_RESULTS;
        public static bool SANDBOX = false;

        /// <summary>
        /// This is the default marketplace for the Api overloads that take no site, and for any
        /// list without a site of its own.
        /// </summary>
        public static eBaySite Site = SITE_US;
        public static string CampaignId = "YOUR_CAMPAIGN_ID";
        public static string CustomId = "nordalix";
        public static string NetworkId = PARTNER_EBAYPARTNER;

        /// <summary>
        /// The OAuth credentials start empty and must be assigned before any token request. An
        /// empty RefreshToken makes GuaranteedAccessToken go straight to the app token.
        /// </summary>
        public static string ClientId = "";
        public static string ClientSecret = "";
        public static string RefreshToken = "";
        public static string RedirectId = "";
        /// <summary>
        /// This is the expiry of the cached AccessToken in DateUtils.TimeStamp units. Its starting
        /// value of 0 forces a refresh on the first call.
        /// </summary>
        protected static long TokenExpiry = 0;

        public static string BasicToken
        {
            // These are HTTP Basic credentials for the token endpoint: ClientId and ClientSecret
            // joined by a colon and Base64 encoded, so "id" and "secret" encode "id:secret".
            get { return (ClientId + ":" + ClientSecret).Base64Encode(); }
        }

        /// <summary>
        /// This overload uses the shared CampaignId and CustomId.
        /// </summary>
        public static string AffiliateLink(string url)
        {
            return AffiliateLink(url, CampaignId, CustomId);
        }

        public static string AffiliateLink(string url, string campaign, string customid)
        {
            try {
                if (url.Contains("campid="))
                    return url.ReplaceParam(CAMPID, campaign).ReplaceParam(CUSTOMID, customid);
                else
                    return url + (url.Contains("?") ? '&' : '?') +
                    "mkcid=1&mkrid=711-53200-19255-0&siteid=0&campid=" + campaign
                    + "&customid=" + customid.EncodeParam();
            } catch(Exception e)
            {
                // Any exception is logged and the input URL is returned unchanged. This includes a
                // null url failing on Contains, which returns null.
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
            }
            return url;
        }

        /// <summary>
        /// GetCodeAccessToken and GetCodeRefreshToken each run their own code exchange through
        /// GetCodeToken. To read both tokens from a single exchange, call GetCodeToken and read its
        /// fields directly.
        /// </summary>
        public static async Task<string> GetCodeAccessToken(string code)
        {
            JObject json = await GetCodeToken(code);
            CheckError(json);
            return json.GetString(JSON_ACCESS_TOKEN);
        }

        public static async Task<string> GetCodeRefreshToken(string code)
        {
            JObject json = await GetCodeToken(code);
            CheckError(json);
            return json.GetString(JSON_REFRESH_TOKEN);
        }

        public static async Task<JObject> GetCodeToken(string code)
        {
            var fields = new Dictionary<string, string>();
            fields.Add(CODE, code);
            return await GetAccessToken(fields, VALUE_AUTHORIZATION_CODE);
        }

        /// <summary>
        /// This is the client-credentials flow. It involves no user, only the basic credentials and
        /// the base scope, and errors are thrown before the token is read.
        /// </summary>
        public static async Task<string> GetAppToken()
        {
            var json = await GetAccessToken(new Dictionary<string, string>(), VALUE_CLIENT_CREDENTIALS);
            CheckError(json);
            return json.GetString(JSON_ACCESS_TOKEN);
        }

        /// <summary>
        /// This adds grant_type to the caller's dictionary and requests only SCOPE_API.
        /// Dictionary.Add throws if a key is already present, so each call needs a fresh dictionary
        /// that has neither grant_type nor scope.
        /// </summary>
        public static async Task<JObject> GetAccessToken(Dictionary<string,string> fields, string granttype)
        {
            var scopes = new List<string>();
            scopes.Add(SCOPE_API);
            fields.Add(GRANT_TYPE, granttype);
            return await GetAccessToken(fields, scopes);
        }

        public static async Task<JObject> GetAccessToken(Dictionary<string, string> fields, List<string> scopes)
        {
            // Scopes are joined with single spaces, so two scopes become "scopeA scopeB". The form
            // is posted through NetUtils.PostRequest with Basic authorisation. The body is parsed
            // without error checking, which each caller does itself.
            fields.Add(SCOPE, String.Join(" ", scopes.ToArray()));
            var request = NetUtils.PostRequest(TOKEN, fields);
            request.Headers.Add("Authorization", "Basic " + BasicToken);

            HttpResponseMessage response = await HttpClient.SendAsync(request);

            var text = await response.Content.ReadAsStringAsync();
            return JsonUtils.ParseObject(text);
        }

        /// <summary>
        /// The refresh token is sent in a refresh_token field, and grant_type is refresh_token as
        /// well.
        /// </summary>
        public static async Task<JObject> GetAccessToken(string refreshtoken) {
            var fields = new Dictionary<string, string>();
            fields.Add(VALUE_REFRESH_TOKEN, refreshtoken);
            return await GetAccessToken(fields, VALUE_REFRESH_TOKEN);
        }

        public static async Task<string> GetAccessToken()
        {
            long now = DateUtils.TimeStamp();
            // The cached token is returned while it is non-blank and the current timestamp is
            // still before TokenExpiry; otherwise a new one is requested with RefreshToken.
            if (!AccessToken.Blank() && now < TokenExpiry)
                return AccessToken; 

            JObject json = await GetAccessToken(RefreshToken);

            CheckError(json);

            AccessToken = json.GetString(JSON_ACCESS_TOKEN);
            // The expiry is the request time plus expires_in, so now 1000 with expires_in 7200
            // gives 8200, and calls at 8200 or later refresh again. CheckError runs first, so an
            // error response throws before the cache is touched.
            TokenExpiry = now + json.GetLong(JSON_EXPIRES_IN);

            return AccessToken;
        }

        /// <summary>
        /// This throws on the first error form it finds and returns true otherwise, so callers use
        /// it for its exception. With an errors array, only the first entry's message is kept.
        /// </summary>
        public static bool CheckError(JObject json)
        {
            if (json.ContainsKey(JSON_ERROR_DESCRIPTION))
                throw new Exception(json.GetString(JSON_ERROR_DESCRIPTION));
            if (json.ContainsKey(JSON_ERROR))
                throw new Exception(json.GetObject(JSON_ERROR).GetString(JSON_MESSAGE));
            if (json.ContainsKey(JSON_ERRORS))
            {
                JArray arr = json.GetArray(JSON_ERRORS);
                throw new Exception(arr.First.GetString(JSON_MESSAGE));
            }
            return true;
        }

        /// <summary>
        /// The app token from client credentials is requested when no refresh token is set or the
        /// user token comes back blank. An exception from GetAccessToken still reaches the caller
        /// and does not trigger the fallback.
        /// </summary>
        public static async Task<string> GuaranteedAccessToken()
        {
            string token = RefreshToken.Blank() ? null : await GetAccessToken();
            if(token.Blank())
            {
                Console.WriteLine("Falling back to app token");
                return await GetAppToken();
            }
            return token;
        }

        /// <summary>
        /// This overload fetches a token through GuaranteedAccessToken before each call and uses
        /// the shared Site.
        /// </summary>
        public static async Task<JObject> Api(string path, Dictionary<string, string> fields)
        {
            return await Api(path, fields, await GuaranteedAccessToken());
        }

        public static async Task<JObject> Api(string path, Dictionary<string, string> fields, string accesstoken)
        {
            return await Api(path, fields, accesstoken, Site);
        }

        public static async Task<JObject> Api(string path, Dictionary<string, string> fields, string accesstoken, eBaySite site)
        {
            // The GET is built by NetUtils.GetRequest from path and fields and carries the bearer
            // token and the site's marketplace id. The end-user header holds the encoded
            // "country=XX" for the site, so EBAY_GB gives country=GB. Error payloads throw through
            // CheckError; otherwise the parsed object is returned.
            var request = NetUtils.GetRequest(path, fields);
            request.Headers.Add("Authorization", "Bearer " + accesstoken);
            request.Headers.Add(HEADER_MARKETPLACE, site.Name);
            request.Headers.Add(HEADER_ENDUSER, "contextualLocation=" + ("country=" + site.Country).EncodeParam());

            HttpResponseMessage response = await HttpClient.SendAsync(request);
            var json = JsonUtils.ParseObject(await response.Content.ReadAsStringAsync());
            CheckError(json);
            return json;
        }
    }

    /// <summary>
    /// Describes one marketplace. The three-argument constructor leaves Currency unset.
    /// </summary>
    public class eBaySite
    {
        public string Name { get; set; }
        public string Domain { get; set; }
        public string Language { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Derived from Name by removing the EBAY_ prefix, so EBAY_DE gives DE; Api uses it in the
        /// end-user location header.
        /// </summary>
        public string Country {  get { return Name.Replace("EBAY_", ""); } }
        public eBaySite() { }
        public eBaySite(string name, string domain, string language)
        {
            Name = name;
            Domain = domain;
            Language = language;
        }
    }
}
