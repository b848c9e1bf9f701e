/*
 * Looks up postal addresses and nearby GP practices through the QasProAddress and QasNearest
 * clients, maps their results into QasAddressData, and formats those records as comma- or
 * pipe-separated strings. Each lookup method clears _lastError first. On any exception it stores
 * the message there and returns an empty array instead of throwing. A caller that gets nothing
 * back reads GetLastError to tell a failure from no matches. Because _lastError is one instance
 * field, the message read always belongs to the most recent lookup on that instance.
 */
using System;
using System.Linq;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using TrueClarity.QasNearest;
using TrueClarity.QasPro;

namespace Spitfire.Services.Implementations
{
    public class QasService : IQasService
    {
        /// <summary>
        /// Holds the last lookup's exception message, or null after a lookup that succeeded.
        /// </summary>
        public string _lastError;

        public QasAddressData[] GetByPostcode(string postcode)
        {
            _lastError = null;
            QasAddressData[] addresses;

            try
            {
                using (var nas = new QasProAddress())
                {
                    // ToArray runs inside the using block so the lazy Select is fully enumerated
                    // before the client is disposed.
                    addresses = nas.Search(postcode).Select(a => AssembleAddress(a)).ToArray();
                }
            }
            catch(Exception ex)
            { 
                _lastError = ex.Message;
                addresses = new QasAddressData[0];
            }

            return addresses;
        }


        public QasAddressData[] GetByMoniker(string moniker)
        {
            _lastError = null;

            QasAddressData[] addresses;

            try
            {
                using (var nas = new QasProAddress())
                {
                    addresses = nas.GetFormattedAddress(moniker).Select(a => AssembleAddress(a)).ToArray();
                }
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                addresses = new QasAddressData[0];
            }

            return addresses;

        }


        public QasAddressData[] GetGPPracticesByPostcode(string postcode)
        {
            _lastError = null;
            try
            {
                using (var nas = new QasNearest())
                {
                    // Only the first ten practices returned are mapped; as above, ToArray inside
                    // the using block finishes enumeration before disposal.
                    var searchResults = nas.Search(postcode).Take(10);

                    return searchResults.Select(r => AssembleAddress(r)).ToArray();
                }
            }
            catch (Exception ex)
            {
                _lastError = ex.Message;
                return new QasAddressData[0];
            }
        }

        public string GetLastError() { return _lastError; }
        
        private QasAddressData AssembleAddress(QasNearestResult result)
        {
            // Keys the fields by name; a duplicate field name makes ToDictionary throw, which the
            // catch in GetGPPracticesByPostcode turns into an empty result.
            var lookUp = result.Fields.ToDictionary(f => f.Name);

            // The practice name fills Address1, shifting each address line down one slot; any
            // field absent from the result becomes an empty string.
            var address = new QasAddressData
            {
                Address1 = lookUp.ContainsKey("Practice Name") ? lookUp["Practice Name"].Value : string.Empty,
                Address2 = lookUp.ContainsKey("Address 1") ? lookUp["Address 1"].Value : string.Empty,
                Address3 = lookUp.ContainsKey("Address 2") ? lookUp["Address 2"].Value : string.Empty,
                Address4 = lookUp.ContainsKey("Address 3") ? lookUp["Address 3"].Value : string.Empty,
                Address5 = lookUp.ContainsKey("Address 4") ? lookUp["Address 4"].Value : string.Empty,
                Postcode = lookUp.ContainsKey("Postcode") ? lookUp["Postcode"].Value : string.Empty,
                AddressCode = lookUp.ContainsKey("Practice Code") ? lookUp["Practice Code"].Value : string.Empty
            };

            // The id is the hash of all fields joined with ", "; string hash codes can differ
            // between processes or runtimes and two addresses can share one, so the id is only
            // comparable within one run.
            address.AddressId = string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}",
                address.AddressCode, address.Address1, address.Address2, address.Address3,
                address.Address4, address.Address5, address.Postcode).GetHashCode().ToString();

            return address;
        }

        /// <summary>
        /// Pro results map field for field and carry their own Id; AddressCode stays unset.
        /// </summary>
        private QasAddressData AssembleAddress(QasProAddressResult proAddressResult)
        {
            var address = new QasAddressData
            {
                Address1 = proAddressResult.Address1,
                Address2 = proAddressResult.Address2,
                Address3 = proAddressResult.Address3,
                Address4 = proAddressResult.Address4,
                Address5 = proAddressResult.Address5,
                AddressId = proAddressResult.Id,
                Postcode = proAddressResult.Postcode,
            };

            return address;
        }

        /// <summary>
        /// Each non-empty piece is prefixed with ", " and the leading separator is trimmed at the
        /// end, e.g. code P1, lines A, empty, C and postcode X with both flags give "P1, A, C, X";
        /// a null address gives an empty string.
        /// </summary>
        public string GetAddressString(QasAddressData address, bool includePostcode, bool includeCode)
        {
            var addressString = string.Empty;

            if (address != null)
            {
                var bits = new[] { address.Address1, address.Address2, address.Address3, address.Address4, address.Address5 };
                

                if (includeCode && !string.IsNullOrEmpty(address.AddressCode))
                {
                    addressString += ", " + address.AddressCode;
                }

                foreach (var bit in bits)
                {
                    if (!string.IsNullOrEmpty(bit))
                    {
                        addressString += ", " + bit;
                    }
                }

                if (includePostcode && !string.IsNullOrEmpty(address.Postcode))
                {
                    addressString += ", " + address.Postcode;
                }
            }

            return addressString.TrimStart(',', ' ');
        }

        /// <summary>
        /// Every line is written even when empty and is followed by a pipe, so positions stay
        /// fixed: lines A, empty, C, empty, empty with postcode X give "A||C|||X".
        /// </summary>
        public string GetAddressStringPIPE(QasAddressData address, bool includePostcode, bool includeCode)
        {
            var addressString = string.Empty;

            if (address != null)
            {
                var bits = new[] { address.Address1, address.Address2, address.Address3, address.Address4, address.Address5 };

                foreach (var bit in bits)
                {
                    addressString += bit + "|";
                }

                if (includePostcode && !string.IsNullOrEmpty(address.Postcode))
                {
                    addressString += address.Postcode;
                }
            }

            return addressString;
        }
    }
}
