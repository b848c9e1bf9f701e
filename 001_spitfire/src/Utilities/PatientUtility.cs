using System;

namespace Spitfire.Utilities
{
    public class PatientUtility
    {
        /// <summary>
        /// Method to strip out any 'hard to read' characters from a postcode, so that
        /// it can be matched to a postcode on the system.
        /// </summary>
        /// <param name="originalPostcode"></param>
        /// <returns></returns>
        public static string GetSimplePostcode(string originalPostcode)
        {
            string simplePostcode = originalPostcode;
            // Null is returned unchanged rather than turned into an empty string.
            if (simplePostcode != null)
            {
                // The replacements are case-sensitive, so lower-case o and i are kept. Example:
                // "SO1 0AB" becomes "S___AB".
                simplePostcode = simplePostcode.Replace('O', '_');
                simplePostcode = simplePostcode.Replace('0', '_');
                simplePostcode = simplePostcode.Replace('I', '_');
                simplePostcode = simplePostcode.Replace('1', '_');
                simplePostcode = simplePostcode.Replace(" ", "");
            }

            return simplePostcode;
        }
    }
}
