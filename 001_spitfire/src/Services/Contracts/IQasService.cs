/*
 * Address lookup contract: it searches by postcode or by moniker, finds GP practices by postcode,
 * and formats an address as a string, optionally including the postcode and code. GetLastError
 * returns the last error as a string.
 */
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    /// <summary>
    /// Interface for Quick Address Search Pro.
    /// </summary>
    public interface IQasService
    {
        string GetLastError();
        QasAddressData[] GetByPostcode(string postcode);
        QasAddressData[] GetByMoniker(string Moniker);
        QasAddressData[] GetGPPracticesByPostcode(string postcode);
        string GetAddressString(QasAddressData address, bool includePostcode, bool includeCode);
        string GetAddressStringPIPE(QasAddressData address, bool includePostcode, bool includeCode);

    }
}
