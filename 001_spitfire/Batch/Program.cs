/*
 * Picks a batch job by the first command-line argument, builds its class through the dependency
 * injector from ComponentLocator, and runs it. The six import and export jobs exit with 0 once Run
 * returns. Upload and download report through Print, which writes the main message and each detail
 * message and turns an error result into exit code 1. A missing or unknown command, or upload
 * without a file argument, prints the usage text and exits with 2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Spitfire.Domain;
using Spitfire.Services.Data;
using Spitfire.Services.Implementations;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Batch
{
    /// <summary>
    /// Starts one of Spitfire's batch jobs: the appointment import, the five CSV exports, the translation upload and download.
    /// </summary>
    public class Program
    {
        private const string Usage =
            "usage: Spitfire.Batch.exe import | export-arrivals | export-demographics | export-ethnicity | export-residency" +
            " | export-additional-questions | upload <spreadsheet.xls> [--update] | download";

        public static int Main(string[] args)
        {
            var injector = ComponentLocator.Get<IDependencyInjector>();

            // An empty argument list becomes the empty string, which matches no case and so
            // reaches the usage text.
            switch (args.Length > 0 ? args[0] : string.Empty)
            {
                case "import":
                    ((AppointmentCsvImporter)injector.Create(typeof(AppointmentCsvImporter))).Run();
                    return 0;
                case "export-arrivals":
                    ((ArrivalCsvExporter)injector.Create(typeof(ArrivalCsvExporter))).Run();
                    return 0;
                case "export-demographics":
                    ((DemographicCsvExporter)injector.Create(typeof(DemographicCsvExporter))).Run();
                    return 0;
                case "export-ethnicity":
                    ((EthnicityCsvExporter)injector.Create(typeof(EthnicityCsvExporter))).Run();
                    return 0;
                case "export-residency":
                    ((ResidencyCsvExporter)injector.Create(typeof(ResidencyCsvExporter))).Run();
                    return 0;
                case "export-additional-questions":
                    ((AdditionalQuestionsCsvExporter)injector.Create(typeof(AdditionalQuestionsCsvExporter))).Run();
                    return 0;
                case "upload":
                    if (args.Length < 2)
                    {
                        break;
                    }
                    var upload = (ResourceUploadService)injector.Create(typeof(ResourceUploadService));
                    // The second argument is the spreadsheet path. The update flag is true only
                    // when the third argument is exactly --update, so any other third argument
                    // counts as false.
                    return Print(upload.UploadResources(args[1], args.Length > 2 && args[2] == "--update", false), upload.StatusDetailMessages);
                case "download":
                    // The service maps the appSetting UploadResources.ResourcesCsvFolder through the web site's root: here the current folder.
                    AppDomain.CurrentDomain.SetData(".appVPath", "/");
                    AppDomain.CurrentDomain.SetData(".appPath", Environment.CurrentDirectory);
                    // The request is built after the two SetData calls because its constructor
                    // takes the application's paths from the domain; it lets Server.MapPath below
                    // resolve paths, and its output is discarded.
                    HttpContext.Current = new HttpContext(new SimpleWorkerRequest(string.Empty, string.Empty, TextWriter.Null));
                    var download = (ResourceDownloadService)injector.Create(typeof(ResourceDownloadService));
                    var result = Print(download.CreateAllResourcesZip(), download.StatusDetailMessages);
                    // The URL is mapped and printed only when the service has set one, which turns
                    // it into a physical path against the current folder.
                    if (!string.IsNullOrEmpty(download.GeneratedZipFileUrl))
                    {
                        Console.WriteLine(HttpContext.Current.Server.MapPath(download.GeneratedZipFileUrl));
                    }
                    return result;
            }

            Console.WriteLine(Usage);
            return 2;
        }

        private static int Print(ResourcesAdminMessage result, IEnumerable<ResourcesAdminMessage> details)
        {
            Console.WriteLine(result.Message);
            foreach (var detail in details)
            {
                Console.WriteLine("{0}{1}{2}", detail.Error ? "Error: " : string.Empty, detail.Message,
                    detail.ErrorException == null ? string.Empty : " (" + detail.ErrorException.Message + ")");
            }
            // The exit code follows only the main result, so detail errors are printed but do not
            // change it.
            return result.Error ? 1 : 0;
        }
    }
}
