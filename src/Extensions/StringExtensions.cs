/*
 * Extension methods that read a keyed token out of a delimited string and turn text into numbers,
 * with fallbacks instead of exceptions unless one is asked for.
 */
using System;
using System.Globalization;

using ILVSLib;

namespace Extensions
{
    public static class StringExtensions
    {
        public static string ReadToken(this string buffer, string key, string sep)
        {
            // The arguments are reordered here: ilLIB.ReadToken takes the key first and the text
            // to search second.
            return ilLIB.ReadToken(key, buffer, sep);
        }

        public static int toInt(this string s, bool throwOnError)
        {
            int i;
            // TryParse leaves i at 0 when it fails, so "abc" without throwOnError returns 0.
            if (!int.TryParse(s, out i) && throwOnError)
                throw new FormatException(s);
            return i;
        }

        // a number written with "." or with the culture's separator; 0 when empty
        public static double ToDoubleV2(this string s)
        {
            double d;
            // The invariant culture is tried first, so "1.5" reads as 1.5 in every culture. Only
            // when that fails is the current culture tried, so "1,5" gives 1.5 under a
            // comma-decimal culture.
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) || double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d) ? d : 0;
        }
    }
}
