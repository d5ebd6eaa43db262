/*
 * Formats, parses and converts dates and durations as static helpers. The FormatRelative overloads
 * chain down to the TimeSpan version, which picks the largest unit that fits. The FormatSeconds
 * and FormatMilliseconds overloads all end in the TimeSpan version, which builds a "1d 2h 3m 4.5s"
 * style string. The other methods convert between DateTime, tick differences and Unix epoch
 * seconds or milliseconds, and parse RSS-style or general date strings.
 */
using System;
using System.Globalization;

namespace NordaLix.Utils
{
    public static class DateUtils
    {
        //Date utils
        //date functions
        public const long   ONEDAY = 86400;
        
        public static string FormatRelative(DateTime date, TimeSpan cutoff)
        {
            return FormatRelative(date, cutoff, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        }

        /// <summary>
        /// A date no older than cutoff gets relative text, while an older one is printed with
        /// format: a date 10 days old with a 7-day cutoff prints as date.ToString(format). A future
        /// date gives a negative span, which fits within any non-negative cutoff.
        /// </summary>
        public static string FormatRelative(DateTime date, TimeSpan cutoff, string format)
        {
            TimeSpan ts = DateTime.Now - date;
            if (ts.Ticks <= cutoff.Ticks) return FormatRelative(date);
            else return date.ToString(format);
        }

        public static string FormatRelative(DateTime date)
        {
            return FormatRelative(DateTime.Now - date);
        }

        /// <summary>
        /// The checks run from the smallest unit up, and the int cast truncates each count: 10 days
        /// gives 10 / 7 = 1.43, so "1 Week ago", and 45 days gives 45 / 30.4368 = 1.48, so "1 Month
        /// ago". Negative spans fall into "just now".
        /// </summary>
        public static string FormatRelative(TimeSpan ts)
        {
            if (ts.TotalMinutes < 1) return "just now";
            if (ts.TotalHours < 1) return ((int)ts.TotalMinutes == 1) ? "1 Minute ago" : (int)ts.TotalMinutes + " Minutes ago";
            if (ts.TotalDays < 1) return ((int)ts.TotalHours == 1) ? "1 Hour ago" : (int)ts.TotalHours + " Hours ago";
            if (ts.TotalDays < 7) return ((int)ts.TotalDays == 1) ? "1 Day ago" : (int)ts.TotalDays + " Days ago";

            if (ts.TotalDays < 30.4368) return ((int)(ts.TotalDays / 7) == 1) ? "1 Week ago" : (int)(ts.TotalDays / 7) + " Weeks ago";
            if (ts.TotalDays < 365.242) return ((int)(ts.TotalDays / 30.4368) == 1) ? "1 Month ago" : (int)(ts.TotalDays / 30.4368) + " Months ago";


            return ((int)(ts.TotalDays / 365.242) == 1) ? "1 Year ago" : (int)(ts.TotalDays / 365.242) + " Years ago";
        }

        public static string FormatSeconds(long seconds)
        {
            return DateUtils.FormatMilliseconds(seconds * 1000, 0);
        }

        public static string FormatMilliseconds(long milliseconds)
        {
            return DateUtils.FormatMilliseconds(milliseconds, 4);
        }

        public static string FormatMilliseconds(long milliseconds, int decimals)
        {
            return DateUtils.FormatMilliseconds(new TimeSpan(milliseconds * 10000), decimals);
        }

        /// <summary>
        /// Once a larger unit is present, every smaller unit is written as well, so 1 day and 5 s
        /// gives "1d 0h 0m 5s". For the fraction, 10000 + Milliseconds gives a five-digit string
        /// such as "10045" for 45 ms, and the first decimals characters after the leading 1 are
        /// kept. More than four decimals makes Substring throw.
        /// </summary>
        public static string FormatMilliseconds(TimeSpan ts, int decimals)
        {
            string output = "";
            if (ts.TotalDays >= 1)
            {
                output = ts.Days.ToString() + "d ";
            }
            else
            {
                output = "";
            }

            if (ts.TotalDays >= 1 || ts.Hours >= 1)
            {
                output += ts.Hours.ToString() + "h ";
            }

            if (ts.TotalDays >= 1 || ts.TotalHours >= 1 || ts.Minutes >= 1)
            {
                output += ts.Minutes.ToString() + "m ";
            }

            output += ts.Seconds.ToString();
            if (decimals > 0) output += "." + ((10000 + ts.Milliseconds) + "").Substring(1, decimals);
            output += "s";
            return output.Trim();
        }
        
        public static bool Blank(DateTime date)
        {
            // True only for default(DateTime), which has the same tick count as DateTime.MinValue.
            return date.Ticks == 0;
        }

        public static string FormatMedium(DateTime date)
        {
            //Aug 1, 2020
            return date.ToString("MMM d, yyyy");
        }
        public static DateTime ParseRSS(string date)
        {
            // Throws FormatException when the text does not match the RSS pattern exactly.
            return DateTime.ParseExact(date, RSS, CultureInfo.InvariantCulture);
        }

        public static DateTime Parse8601(string date)
        {
            return DateTime.Parse(date);
        }
        /// <summary>
        /// ParseRSS reads this pattern on every call, and the field is public and writable, so a
        /// change affects every later parse.
        /// </summary>
        public static string RSS = "ddd, dd MMM yyyy HH:mm:ss zzz";

        public static long Diff(DateTime from, DateTime to)
        {
            return from.Ticks - to.Ticks;
        }
        
        public static long DiffSeconds(DateTime from, DateTime to)
        {
            return (from.Ticks - to.Ticks) / TimeSpan.TicksPerSecond;
        }
        
        public static string DiffTime(DateTime from, DateTime to)
        {
            // The tick difference is read as a DateTime, so from must be at or after to, because
            // negative ticks make the constructor throw. Only the time of day is printed, so a 25
            // h difference shows as 1:00:00.
            DateTime date = new DateTime(Diff(from, to));
            return date.ToString("H:mm:ss");
        }


        public static long TimeStamp()
        {
            return TimeStamp(DateTime.UtcNow);
        }

        public static long TimeStamp(DateTime date)
        {
            // The DateTimeOffset conversion treats a Utc-kind date as UTC and any other kind as
            // local time before it counts seconds since the Unix epoch.
            return ((DateTimeOffset)date).ToUnixTimeSeconds();
        }

        public static long Milliseconds()
        {
            return Milliseconds(DateTime.UtcNow);
        }

        public static long Milliseconds(DateTime date)
        {
            return ((DateTimeOffset)date).ToUnixTimeMilliseconds();
        }

        public static DateTime TimeStamp(long seconds)
        {
            return Milliseconds(seconds * 1000);
        }

        public static DateTime Milliseconds(long milliseconds)
        {
            TimeSpan time = TimeSpan.FromMilliseconds(milliseconds);
            // The result has Unspecified kind and is counted from the Unix epoch.
            return new DateTime(1970, 1, 1) + time;
        }
    }
    
}
