using System.Collections.Generic;

namespace NordaLix.Utils
{
    public static class ArrayUtils
    {
        /// <summary>
        /// Comma-separated values without spaces, e.g. 1,2,3; an empty list gives "".
        /// </summary>
        public static string ToCSV(List<long> list)
        {
            return string.Join(",", list);
        }
    }
}
