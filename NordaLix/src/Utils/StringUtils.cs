using System.Text.RegularExpressions;

namespace NordaLix.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// Null, empty or only whitespace.
        /// </summary>
        public static bool Blank(this string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        /// <summary>
        /// Turns HTML into plain text for a label: &lt;br&gt; and &lt;/p&gt; become line feeds,
        /// every other tag is dropped and entities are decoded, e.g.
        /// "&lt;p&gt;a&lt;br/&gt;b &amp;amp; c&lt;/p&gt;" gives "a\nb &amp; c".
        /// </summary>
        public static string LineFeeds(this string s)
        {
            if (s == null) return null;
            s = Regex.Replace(s, @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase);
            return HtmlUtils.DecodeHtml(HtmlUtils.RemoveTags(s)).Trim();
        }

        /// <summary>
        /// Drops emoji: characters outside the basic plane (surrogate pairs), the symbol and
        /// dingbat block U+2600-U+27BF, zero-width joiners and variation selector 16; the spaces
        /// they leave behind are collapsed and trimmed.
        /// </summary>
        public static string RemoveEmoij(string s)
        {
            if (s == null) return null;
            s = Regex.Replace(s, @"[\uD800-\uDFFF\u2600-\u27BF\u200D\uFE0F]", "");
            return Regex.Replace(s, @" {2,}", " ").Trim();
        }
    }
}
