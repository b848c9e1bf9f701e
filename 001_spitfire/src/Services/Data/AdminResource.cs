/*
 * Holds one localized resource entry: a key, its text value, and integer country and language
 * codes, each a plain get/set property with no checks.
 */
using System;

namespace Spitfire.Services.Data
{
    public class AdminResource
    {
        private String _resourceKey;

        public String ResourceKey
        {
            get { return _resourceKey; }
            set { _resourceKey = value; }
        }

        /// <summary>
        /// Country and Language are bare integers that default to 0 until set.
        /// </summary>
        private int _country;

        public int Country
        {
            get { return _country; }
            set { _country = value; }
        }

        private String _resourceValue;

        public String ResourceValue
        {
            get { return _resourceValue; }
            set { _resourceValue = value; }
        }

        private int _language;

        public int Language
        {
            get { return _language; }
            set { _language = value; }
        }
    }
}
