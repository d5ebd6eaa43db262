using System;
using System.Net;
using System.Text.RegularExpressions;

namespace NordaLix.Utils
{
    public static class HtmlUtils
    {
        public static string DecodeHtml(string html)
        {
            return WebUtility.HtmlDecode(html);
        }

        /// <summary>
        /// An iframe of the url filling the width and height of the page it is wrapped in.
        /// </summary>
        public static string Iframe(string url)
        {
            return "<iframe src=\"" + WebUtility.HtmlEncode(url) + "\" width=\"100%\" height=\"100%\" frameborder=\"0\" allowfullscreen></iframe>";
        }

        /// <summary>
        /// Every &lt;br&gt;, &lt;br/&gt; or &lt;br /&gt; becomes a line feed.
        /// </summary>
        public static string RemoveBreaks(string html)
        {
            if (html == null) return null;
            return Regex.Replace(html, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
        }

        public static string RemoveTags(string html)
        {
            if (html == null) return null;
            return Regex.Replace(html, @"<[^>]*>", "");
        }

        /// <summary>
        /// A whole HTML document around the fragment, without margins, with the given CSS colour
        /// as the page background, so an embed blends into the view behind it.
        /// </summary>
        public static string Wrap(string html, string colour)
        {
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\">"
                + "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">"
                + "<style>html, body { margin: 0; padding: 0; height: 100%; background-color: " + colour + "; }</style>"
                + "</head><body>" + html + "</body></html>";
        }

        /// <summary>
        /// A CSS colour: "#RRGGBB" when opaque, otherwise "#RRGGBBAA" (CSS puts alpha last).
        /// Channels are clamped to 0-255, so Xamarin's Color.Default (-1 each) gives transparent.
        /// </summary>
        public static string ToHex(int r, int g, int b, int a)
        {
            string hex = "#" + Channel(r) + Channel(g) + Channel(b);
            return a >= 255 ? hex : hex + Channel(a);
        }

        private static string Channel(int value)
        {
            return Math.Max(0, Math.Min(255, value)).ToString("X2");
        }
    }
}
