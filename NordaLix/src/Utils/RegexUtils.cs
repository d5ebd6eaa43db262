using System;
using System.Text.RegularExpressions;

namespace NordaLix.Utils
{
    public static class RegexUtils
    {
        /// <summary>
        /// Removes every whitespace character, e.g. "Some  mild" gives "Somemild"; null gives "".
        /// </summary>
        public static string StripWhiteSpace(string s)
        {
            if (s == null) return "";
            return Regex.Replace(s, @"\s+", "");
        }

        /// <summary>
        /// Wraps bare http(s):// and www. addresses in &lt;a href="..."&gt; links, the form
        /// AdvancedLabel splits out. Addresses right after a quote, "=", "&gt;" or "/" are taken
        /// to be inside markup already and left alone; trailing punctuation stays outside the link.
        /// </summary>
        public static string Autohyperlink(string text)
        {
            if (text == null) return null;
            return Regex.Replace(text, @"(?<![""'=>/\w])(https?://|www\.)[^\s<>""']+", match =>
            {
                string url = match.Value.TrimEnd('.', ',', ';', ':', '!', '?', ')');
                string href = url.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? "http://" + url : url;
                return "<a href=\"" + href + "\">" + url + "</a>" + match.Value.Substring(url.Length);
            }, RegexOptions.IgnoreCase);
        }
    }
}
