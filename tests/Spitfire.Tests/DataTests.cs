/*
 * Tests the data services that Service<T> fetches from the IServiceLocator held by
 * ComponentLocator. The services covered are visit authentication, patient update and read-back,
 * import code and picklist mappings, and localized resource lookup with fallback. The visit test
 * builds its rows with Data.AddDueAppointment and then runs Data.ImportVisit, which calls
 * PatientVisitImporter. The other tests work on fixed codes and keys.
 */
using Spitfire.Components.Localization;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;
using Xunit;

namespace Spitfire.Tests
{
    public class DataTests
    {
        private static T Service<T>()
        {
            return ComponentLocator.Get<IServiceLocator>().Get<T>();
        }

        [Fact]
        public void VisitIsAuthenticatedByGenderBirthDayAndPostcode()
        {
            WebRequest.Begin();
            // The appointment is stored with dob 19800315, sex F and postcode BS1 4DJ. The check
            // below passes month 3, day 15 and "bs14dj", in lower case with no space, so the
            // postcode match must not depend on case or spacing.
            var reference = Data.ImportVisit(Data.AddDueAppointment("19800315", "F", "BS1 4DJ"));
            var visits = Service<IVisitService>();

            Assert.NotNull(visits.AuthenticateVisit(reference, "Female", 3, 15, "bs14dj"));
            // Day 16 is one off the stored 15, so a wrong day alone must give null.
            Assert.Null(visits.AuthenticateVisit(reference, "Female", 3, 16, "bs14dj"));
        }

        [Fact]
        public void UpdatedPatientIsReadBack()
        {
            WebRequest.Begin();
            var patients = Service<IPatientService>();
            // The PatientId gets a fresh random suffix, so each run writes a new patient instead
            // of updating an earlier one.
            var appointment = new ExtendedAppointmentData { PatientId = "PX" + System.Guid.NewGuid().ToString("N").Substring(0, 8), Surname = "Jones", Postcode = "BS2 0JA", GpSurname = "Hart", GpPrefix = "Dr" };

            patients.UpdatePatient(appointment);
            var patient = patients.GetPatient(appointment.PatientId);

            Assert.Equal("Jones", patient.Surname);
            Assert.Equal("BS2 0JA", patient.Postcode);
        }

        [Fact]
        public void MappingsTurnImportCodesIntoValuesAndPicklistsIntoResourceKeys()
        {
            WebRequest.Begin();
            var mappings = Service<IMappingService>();

            Assert.Equal("F", mappings.GetGenderValue("2"));
            // A code with no mapping yields "U" rather than null or an exception.
            Assert.Equal("U", mappings.GetGenderValue("no such code"));
            Assert.Equal("title_mr", mappings.GetAllPickListMappings("Title")["Mr"]);
        }

        [Fact]
        public void ResourcesFallBackToTheDefaultLanguage()
        {
            WebRequest.Begin();
            var provider = ComponentLocator.Get<ILocalizationComponent>().Get();

            // "welcome" comes back in Welsh. "title_mr" comes back as "Mr", which the test name
            // treats as the default-language text. A key that is missing altogether returns the
            // literal marker, not null.
            Assert.Equal("Croeso", provider.GetString("welcome", 1, 2));
            Assert.Equal("Mr", provider.GetString("title_mr", 1, 2));
            Assert.Equal("RESOURCE NOT FOUND", provider.GetString("no_such_key", 1, 2));
        }
    }
}
