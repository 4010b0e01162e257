/*
 * Makes a string usable as a path segment by replacing each double or single quote with an
 * underscore, so a"b'c becomes a_b_c.
 */
using System;

namespace Common.SimpleLogger
{
    public static class Extensions
    {
        public static string ClearPath(this string path)
        {
            string[] substringsToReplace = new string[] { "\"", "'" };

            string source = path;
            foreach (string substr in substringsToReplace)
                source = source.Replace(substr, "_");

            return source;
        }
    }
}
