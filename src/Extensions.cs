using System;

namespace Common.SimpleLogger
{
    public static class Extensions
    {
        /// <summary>
        /// Replaces double and single quotes with underscores; all other characters, including path
        /// separators, pass through unchanged.
        /// </summary>
        public static string ClearPath(this string path)
        {
            string[] substriTorem = new string[] { "\"", "'" };

            string source = path;
            foreach (string substr in substriTorem)
                source = source.Replace(substr, "_");

            return source;
        }
    }
}
