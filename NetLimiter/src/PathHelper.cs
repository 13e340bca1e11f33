using System;
using System.Text.RegularExpressions;

namespace NetLimiter
{
    public static class PathHelper
    {
        /// <summary>
        /// Matches path against pattern, where '*' stands for any run of characters and '?' for
        /// one; case is ignored.
        /// </summary>
        public static bool IsWildEqual(string pattern, string path)
        {
            var regex = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return Regex.IsMatch(path, regex, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline);
        }

        /// <summary>
        /// True when path holds any of the parts; case is ignored.
        /// </summary>
        public static bool ContainsAny(string path, string[] parts)
        {
            foreach (var part in parts)
            {
                if (path.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0)
                    return true;
            }

            return false;
        }
    }
}
