/*
 * Builds one zip of all resources and exposes its URL, the status messages for each item and an
 * error flag as properties.
 */
using System.Collections.Generic;

namespace Spitfire.Services.Contracts
{
    public interface IResourceDownloadService
    {
        Data.ResourcesAdminMessage CreateAllResourcesZip();
        string GeneratedZipFileUrl { get; }
        IList<Data.ResourcesAdminMessage> StatusDetailMessages { get; }
        bool HasErrors { get; }
    }
}
