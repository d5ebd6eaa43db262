/*
 * Holds the endpoint and JSON field names shared by the Android app and publisher loaders. Both
 * build request URLs from Url and read response fields through these keys.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NordaLix.UI;
using NordaLix.Utils;

namespace NordaLix.Api.Android
{
	public static class Android
	{
		public static string url = "https://api.nordalix.example/api/?_method=getAndroidApps";
		/// <summary>
		/// The key is appended only when ApiKey is non-blank, so an unset key leaves the base URL
		/// unchanged. Setting Url replaces only the base and leaves the key alone.
		/// </summary>
		public static string Url { get { return url + (StringUtils.Blank (ApiKey) ? "" : "&_apikey=" + ApiKey); } set { url = value; } }
		public static string ApiKey { get; set; }

		public const string ANDROID_PREFIX = "android";

		public const string ANDROID_APP = "software";

		public const string ANDROID_PUBLISHER = "publisher";

		public const string ID = "id";

		public const string ICON_URL = "icon_url";

		public const string PUBLISHER_ID = "publisher_id";

		public const string PUBLISHER_NAME = "publisher_name";

		public const string PUBLISHER_LINK = "publisher_url";

		public const string DESCRIPTION = "description";

		public const string STATUS_UNIX_TIMESTAMP = "status_unix_timestamp";

		public const string RELEASE_DATE = "release_date";

		public const string APP_NAME = "app_name";

		public const string STORE_URL = "store_url";
	}
}
