// Stand-in for the QAS Pro address and QAS nearest-practice clients (TrueClarity.QasPro, TrueClarity.QasNearest),
// which can't be had here.
using System;
using System.Collections.Generic;

namespace TrueClarity.QasPro
{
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
        public IEnumerable<QasProAddressResult> Search(string postcode)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<QasProAddressResult> GetFormattedAddress(string moniker)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
        }
    }
}

namespace TrueClarity.QasNearest
{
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
        public IEnumerable<QasNearestResult> Search(string postcode)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
        }
    }
}
