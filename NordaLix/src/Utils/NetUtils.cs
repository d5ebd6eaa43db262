using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace NordaLix.Utils
{
    public static class NetUtils
    {
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// Percent-encodes a query key or value; null gives "".
        /// </summary>
        public static string EncodeParam(this string value)
        {
            return value == null ? "" : Uri.EscapeDataString(value);
        }

        /// <summary>
        /// The whole query string, leading "?" included, e.g. "?a=1&amp;b=x%20y", since callers
        /// append it straight to the path; null values are skipped and no fields give "".
        /// </summary>
        public static string EncodeParams<T>(IDictionary<string, T> fields)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, T> field in fields)
            {
                if (field.Value != null) pairs.Add(EncodeParam(field.Key) + "=" + EncodeParam(field.Value.ToString()));
            }
            return pairs.Count == 0 ? "" : "?" + string.Join("&", pairs);
        }

        public static string AddParam(string url, string key, string value)
        {
            return url + (url.Contains("?") ? "&" : "?") + EncodeParam(key) + "=" + EncodeParam(value);
        }

        /// <summary>
        /// Cuts the url at its first "?".
        /// </summary>
        public static string RemoveQuery(string url)
        {
            if (url == null) return null;
            int index = url.IndexOf('?');
            return index < 0 ? url : url.Substring(0, index);
        }

        /// <summary>
        /// The page's path, e.g. "https://site.org/a/b?c=1" gives "/a/b"; anything that is not an
        /// absolute url is returned as it is.
        /// </summary>
        public static string GetPage(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri)) return uri.AbsolutePath;
            return url;
        }

        /// <summary>
        /// GETs the url through one shared HttpClient; a failure status throws.
        /// </summary>
        public static async Task<string> GetString(string url)
        {
            return await Client.GetStringAsync(url);
        }
    }
}
