namespace Spitfire.Utilities
{
    public static class CsvExtensions
    {
        public static string CsvQuoteString(this string var)
        {
            return CsvQuoteString(var, true);
        }

        /// <summary>
        ///   Converts a quotation mark in a string to a CSV quotation
        ///   character.
        /// </summary>
        /// <param name="var">The variable being modified.</param>
        /// <returns>A propery CSV string.</returns>
        public static string CsvQuoteString(this string var, bool onlyIfRequired)
        {
            // Quotes when forced, or when the value holds a quote, comma, CR or LF. Null input
            // throws.
            if (!onlyIfRequired || var.IndexOfAny("\",\n\r".ToCharArray()) > -1)
            {
                // Embedded quotes are doubled, so a"b becomes "a""b".
                return "\"" + var.Replace("\"", "\"\"") + "\"";
            }

            return var;
        }
    }
}
