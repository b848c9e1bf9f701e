/*
 * Copies the "spitfire/kioskConfiguration" section into a KioskSettings object when configuration
 * is supplied, and returns that stored object from Get. SetConfiguration must run before Get
 * returns populated settings. The TimeframeBeforeAppointment and TimeframeAfterAppointment values
 * of KioskSettings are what AppointmentUtility falls back to when a clinic has no check-in limits
 * of its own.
 */
using Spitfire.Configuration;
using Spitfire.Domain;
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.Kiosk
{
    public class KioskSettingsComponent : IKioskSettingsComponent, IComponentConfigurationConsumer
    {
        private KioskSettings _kioskSettings;

        public KioskSettings Get()
        {
            return this._kioskSettings;
        }

        /// <summary>
        /// Builds a complete new KioskSettings on every call, so no value from an earlier
        /// configuration survives a later one.
        /// </summary>
        public void SetConfiguration(IComponentConfiguration configuration)
        {
            var kioskConfiguration = configuration.GetSection<KioskConfigurationSection>("spitfire/kioskConfiguration", true);
            // Each nested ImageSettings is built anew from its own element, pairing ImageHeight
            // with Height and ImageWidth with Width. The reception image reads
            // ReceptionImageElement and the demographic image reads DemographicsImageElement, so
            // the two sizes are configured independently.
            this._kioskSettings = new KioskSettings()
            {
                ImpersonateKiosk = kioskConfiguration.ImpersonateKiosk,
                TimeframeAfterAppointment = kioskConfiguration.TimeframeAfterAppointment,
                TimeframeBeforeAppointment = kioskConfiguration.TimeframeBeforeAppointment,
                ImpersonateArea = kioskConfiguration.ImpersonateArea,
                Area = kioskConfiguration.Area,
                ForceHiVisability = kioskConfiguration.ForceHiVisability,
                HiVisabilityEnabled = kioskConfiguration.HiVisabilityEnabled,
                LanguageSelectionEnabled = kioskConfiguration.LanguageSelectionEnabled,
                FindKioskAreaInAppointment = kioskConfiguration.FindKioskAreaInAppointment,
                ReceptionImage = new ImageSettings() { Height = kioskConfiguration.ReceptionImageElement.ImageHeight, Width = kioskConfiguration.ReceptionImageElement.ImageWidth },
                DemographicImage = new ImageSettings() { Height = kioskConfiguration.DemographicsImageElement.ImageHeight, Width = kioskConfiguration.DemographicsImageElement.ImageWidth },
                KioskId = kioskConfiguration.KioskId,
                ShowDisclaimerIfNoArea = kioskConfiguration.ShowDisclaimerIfNoArea,
                EnableResidency = kioskConfiguration.EnableResidency,
                EnableCustomQuestions = kioskConfiguration.EnableCustomQuestions,
                EnableDemographics = kioskConfiguration.EnableDemographics,
                DemographicQuestionsPerPage = kioskConfiguration.DemographicQuestionsPerPage,
                QuestionGroups = kioskConfiguration.QuestionGroups,
                EnableHospitalNumberEntry = kioskConfiguration.EnableHospitalNumberEntry,
                UsePostCodeOrYear = kioskConfiguration.UsePostCodeOrYear,
                EnableCheckDemogsQ = kioskConfiguration.EnableCheckDemogsQ,
                EnableCheckTodaysMobile = kioskConfiguration.EnableCheckTodaysMobile,
                EnableAppointmentsList = kioskConfiguration.EnableAppointmentsList,
                EnableInterrupt = kioskConfiguration.EnableInterrupt,
                EnableQAS = kioskConfiguration.EnableQAS,
                EnableSignaturePage = kioskConfiguration.EnableSignaturePage,
                PDFFilePath = kioskConfiguration.PDFFilePath,
                ReverseBirthDay = kioskConfiguration.ReverseBirthDay,
                NumericHospitalNumberEntry = kioskConfiguration.NumericHospitalNumberEntry
            };
        }
    }
}
