// Stand-in for the QAS Pro address and QAS nearest-practice clients (TrueClarity.QasPro, TrueClarity.QasNearest),
// which can't be had here. Both look up a small XML data file named by the appSetting "Qas.DataFile"
// (a path relative to the application's base folder): <qas><address id line1..line5 postcode/>
// <practice code name address1..address4 postcode/></qas>.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TrueClarity.Qas
{
    internal static class QasData
    {
        public static IEnumerable<XElement> Load(string name)
        {
            var file = ConfigurationManager.AppSettings["Qas.DataFile"];
            if (string.IsNullOrEmpty(file))
            {
                throw new InvalidOperationException("The appSetting Qas.DataFile names no QAS data file.");
            }
            return XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file)).Descendants(name);
        }

        public static string Value(XElement element, string attribute)
        {
            return (string)element.Attribute(attribute) ?? string.Empty;
        }

        /// <summary>Upper case without spaces, as postcodes are compared.</summary>
        public static string Postcode(string postcode)
        {
            return (postcode ?? string.Empty).Replace(" ", string.Empty).ToUpperInvariant();
        }
    }
}

namespace TrueClarity.QasPro
{
    using TrueClarity.Qas;

    public class QasProAddressResult
    {
        public string Id { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string Address5 { get; set; }
        public string Postcode { get; set; }
    }

    public class QasProAddress : IDisposable
    {
        /// <summary>The addresses at a postcode, each with its moniker as Id.</summary>
        public IEnumerable<QasProAddressResult> Search(string postcode)
        {
            var wanted = QasData.Postcode(postcode);
            return Addresses().Where(a => QasData.Postcode(a.Postcode) == wanted).ToList();
        }

        /// <summary>The address a moniker from Search stands for.</summary>
        public IEnumerable<QasProAddressResult> GetFormattedAddress(string moniker)
        {
            return Addresses().Where(a => a.Id == moniker).ToList();
        }

        private static IEnumerable<QasProAddressResult> Addresses()
        {
            return QasData.Load("address").Select(a => new QasProAddressResult
            {
                Id = QasData.Value(a, "id"),
                Address1 = QasData.Value(a, "line1"),
                Address2 = QasData.Value(a, "line2"),
                Address3 = QasData.Value(a, "line3"),
                Address4 = QasData.Value(a, "line4"),
                Address5 = QasData.Value(a, "line5"),
                Postcode = QasData.Value(a, "postcode")
            });
        }

        public void Dispose()
        {
        }
    }
}

namespace TrueClarity.QasNearest
{
    using TrueClarity.Qas;

    public class QasNearestField
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class QasNearestResult
    {
        public IEnumerable<QasNearestField> Fields { get; set; }
    }

    public class QasNearest : IDisposable
    {
        /// <summary>
        /// The GP practices in the postcode's district (its outward code), nearest first: those sharing the longest
        /// start of the postcode come first.
        /// </summary>
        public IEnumerable<QasNearestResult> Search(string postcode)
        {
            var wanted = QasData.Postcode(postcode);
            return QasData.Load("practice")
                .Select(p => new { Practice = p, Postcode = QasData.Postcode(QasData.Value(p, "postcode")) })
                .Where(p => Outward(p.Postcode) == Outward(wanted))
                .OrderByDescending(p => SharedLength(p.Postcode, wanted))
                .Select(p => new QasNearestResult
                {
                    Fields = new[]
                    {
                        Field("Practice Code", p.Practice, "code"),
                        Field("Practice Name", p.Practice, "name"),
                        Field("Address 1", p.Practice, "address1"),
                        Field("Address 2", p.Practice, "address2"),
                        Field("Address 3", p.Practice, "address3"),
                        Field("Address 4", p.Practice, "address4"),
                        Field("Postcode", p.Practice, "postcode")
                    }
                })
                .ToList();
        }

        private static QasNearestField Field(string name, System.Xml.Linq.XElement practice, string attribute)
        {
            return new QasNearestField { Name = name, Value = QasData.Value(practice, attribute) };
        }

        /// <summary>The outward code: a postcode without its last three characters (the inward code).</summary>
        private static string Outward(string postcode)
        {
            return postcode.Length > 3 ? postcode.Substring(0, postcode.Length - 3) : postcode;
        }

        private static int SharedLength(string a, string b)
        {
            var length = 0;
            while (length < a.Length && length < b.Length && a[length] == b[length])
            {
                length++;
            }
            return length;
        }

        public void Dispose()
        {
        }
    }
}
