/*
 * Stores one LoggingData record and returns an integer result.
 */
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    public interface ILoggingService
    {
        int AddLoggingData(LoggingData data);
    }
}
