/*
 * Checks three things resolved through ComponentLocator: kiosk settings read from storage, a
 * localized style sheet whose rendered link follows a language change raised on the event broker,
 * and a barcode scanner settings component that fails with a configuration error. Each test calls
 * WebRequest.Begin before it resolves anything. Render turns a control's output into a string, and
 * the tests search that string.
 */
using System.Configuration;
using System.IO;
using System.Web.UI;
using Spitfire.Components.BarcodeScanner;
using Spitfire.Domain;
using Spitfire.Web.UI;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;
using TrueClarity.Extensibility.Data.Contracts;
using Xunit;

namespace Spitfire.Tests
{
    public class ComponentModelTests
    {
        [Fact]
        public void KioskSettingsComeFromTheKioskSectionThroughTheirActivator()
        {
            WebRequest.Begin();

            var settings = ComponentLocator.Get<IStorage>().Get<KioskSettings>();

            Assert.Equal("A1", settings.Area);
            Assert.True(settings.ImpersonateArea);
        }

        [Fact]
        public void StoredLanguageIsActivatedAfreshWhenTheLanguageChanges()
        {
            WebRequest.Begin();
            var styleSheet = new LocalizedStyleSheet();
            // The style sheet is built with new, so Decorate is handed this instance and its
            // runtime type, and the injector works on this object rather than making another.
            ComponentLocator.Get<IDependencyInjector>().Decorate(styleSheet, styleSheet.GetType());
            Assert.Contains("/css/en.css", Render(styleSheet));

            // The same control is rendered again below, so the switch to cy.css has to reach it
            // through this broker event and not through a new instance.
            ComponentLocator.Get<IEventBroker>().Raise("LanguageChanged", this,
                new EventArgs<SelectLanguageEventArgs>(new SelectLanguageEventArgs { LanguageId = 2 }));

            Assert.Contains("/css/cy.css", Render(styleSheet));
        }

        [Fact]
        public void MissingRequiredSectionIsReported()
        {
            WebRequest.Begin();
            // The exception is expected from resolving the component itself, and its message must
            // name the missing section's path.
            var error = Assert.Throws<ConfigurationErrorsException>(() => ComponentLocator.Get<IBarcodeScannerSettingsComponent>());

            Assert.Contains("spitfire/barcodeConfiguration", error.Message);
        }

        private static string Render(Control control)
        {
            // RenderControl writes through an HtmlTextWriter into this StringWriter, which is then
            // returned as text.
            var text = new StringWriter();
            control.RenderControl(new HtmlTextWriter(text));
            return text.ToString();
        }
    }
}
