/*
 * Switches and tests the current check-in language by writing and comparing the CountryId and
 * LanguageId pair on CheckinContext.Current. English is fixed at country 1 and language 1; every
 * other language reads its pair from appSettings keys on each call. Setters pass 1 as the
 * GetSafeValue default while the Is checks pass 99, so if the Poland keys are absent and
 * GetSafeValue returns its default, SetPolish stores 1,1, IsPolish compares against 99,99 and
 * returns false, and IsEnglish returns true. Several languages share one country key, so only
 * their language id keys tell them apart.
 */
using System;
using System.Configuration;
using TrueClarity.Data.Common;
using TrueClarity.Web.Common;
using Spitfire.Web;

namespace Spitfire.Utilities
{
    /// <summary>
    /// The Obsolete attribute has no error flag, so each use gives a compiler warning, not a build
    /// error.
    /// </summary>
    [Obsolete("Use and die")]
    public static class LanguageUtility
    {
        public static void SetEnglish()
        {
            // English uses hard-coded ids rather than configuration.
            CheckinContext.Current.CountryId = 1;
            CheckinContext.Current.LanguageId = 1;
        }

        public static Boolean IsEnglish()
        {
            // Both ids must match; country 1 with any other language id is not English.
            return CheckinContext.Current.CountryId == 1 && CheckinContext.Current.LanguageId == 1;
        }

        public static void SetPolish()
        {
            // A default of 1 here means that, without configuration, the context is left holding
            // English's pair.
            CheckinContext.Current.CountryId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Poland.CountryID"], 1);
            CheckinContext.Current.LanguageId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Poland.Polish.LanguageID"], 1);
        }

        public static Boolean IsPolish()
        {
            // The default 99 differs from the setter's 1, so without configuration this check
            // cannot match the 1,1 pair that SetPolish stored.
            return CheckinContext.Current.CountryId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Poland.CountryID"], 99) &&
                CheckinContext.Current.LanguageId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Poland.Polish.LanguageID"], 99);
        }

        


        //
        // chinese support.
        //

        public static void SetChinese()
        {
            // Same pattern as SetPolish, reading the China keys with a fallback of 1.
            CheckinContext.Current.CountryId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["China.CountryID"], 1);
            CheckinContext.Current.LanguageId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["China.Chinese.LanguageID"], 1);
        }

        public static Boolean IsChinese()
        {
            // Requires both China keys to match; the 99 defaults keep an unconfigured Chinese from
            // matching English's 1,1.
            return CheckinContext.Current.CountryId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["China.CountryID"], 99) &&
                CheckinContext.Current.LanguageId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["China.Chinese.LanguageID"], 99);
        }



        //
        // somali support.
        //

        public static void SetSomalian()
        {
            // Same pattern, reading the Somali keys with a fallback of 1.
            CheckinContext.Current.CountryId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Somali.CountryID"], 1);
            CheckinContext.Current.LanguageId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Somali.Somalian.LanguageID"], 1);
        }

        public static Boolean IsSomalian()
        {
            // Both Somali ids must match, with 99 as the fallback for each.
            return CheckinContext.Current.CountryId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Somali.CountryID"], 99) &&
                CheckinContext.Current.LanguageId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Somali.Somalian.LanguageID"], 99);
        }



        //
        // Iran support
        //

        //
        // kurdish
        //
        public static void SetKurdish()
        {
            // Shares the Iran.CountryID key with Farsi; only the language id key differs.
            CheckinContext.Current.CountryId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Iran.CountryID"], 1);
            CheckinContext.Current.LanguageId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Iran.Kurd.LanguageID"], 1);
        }

        public static Boolean IsKurdish()
        {
            // If the Kurd and Farsi language ids held the same value, IsKurdish and IsFarsi would
            // both return true.
            return CheckinContext.Current.CountryId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Iran.CountryID"], 99) &&
                CheckinContext.Current.LanguageId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Iran.Kurd.LanguageID"], 99);
        }


        //
        // Farsi
        //
        public static void SetFarsi()
        {
            // Stores the same country id as SetKurdish, so switching between the two changes only
            // LanguageId.
            CheckinContext.Current.CountryId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Iran.CountryID"], 1);
            CheckinContext.Current.LanguageId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Iran.Farsi.LanguageID"], 1);
        }

        public static Boolean IsFarsi()
        {
            // Tells Farsi apart from Kurdish only through Iran.Farsi.LanguageID.
            return CheckinContext.Current.CountryId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Iran.CountryID"], 99) &&
                CheckinContext.Current.LanguageId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Iran.Farsi.LanguageID"], 99);
        }


        //
        // Pakistan support.
        //

        //
        // Urdu
        //
        public static void SetUrdu()
        {
            // Shares the Pakistan.CountryID key with Punjabi.
            CheckinContext.Current.CountryId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Pakistan.CountryID"], 1);
            CheckinContext.Current.LanguageId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Pakistan.Urdu.LanguageID"], 1);
        }

        public static Boolean IsUrdu()
        {
            // Both Pakistan ids must match, with 99 as the fallback for each.
            return CheckinContext.Current.CountryId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Pakistan.CountryID"], 99) &&
                CheckinContext.Current.LanguageId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Pakistan.Urdu.LanguageID"], 99);
        }

        //
        // Punjabi
        //
        public static void SetPunjabi()
        {
            // Differs from SetUrdu only in the language id key.
            CheckinContext.Current.CountryId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Pakistan.CountryID"], 1);
            CheckinContext.Current.LanguageId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Pakistan.Punjabi.LanguageID"], 1);
        }

        public static Boolean IsPunjabi()
        {
            // Matches only while Pakistan.Punjabi.LanguageID differs from the Urdu one to be
            // distinct.
            return CheckinContext.Current.CountryId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Pakistan.CountryID"], 99) &&
                CheckinContext.Current.LanguageId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["Pakistan.Punjabi.LanguageID"], 99);
        }


        //
        // India support.
        //

        //
        // Gujarati
        //
        public static void SetGujarati()
        {
            // Shares the India.CountryID key with Bangali.
            CheckinContext.Current.CountryId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["India.CountryID"], 1);
            CheckinContext.Current.LanguageId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["India.Gujarati.LanguageID"], 1);
        }

        public static Boolean IsGujarati()
        {
            // Both India ids must match, with 99 as the fallback for each.
            return CheckinContext.Current.CountryId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["India.CountryID"], 99) &&
                CheckinContext.Current.LanguageId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["India.Gujarati.LanguageID"], 99);
        }

        //
        // Bangali
        //
        public static void SetBangali()
        {
            // Differs from SetGujarati only in the language id key.
            CheckinContext.Current.CountryId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["India.CountryID"], 1);
            CheckinContext.Current.LanguageId = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["India.Bangali.LanguageID"], 1);
        }

        public static Boolean IsBangali()
        {
            // Bangali is told apart from Gujarati only by India.Bangali.LanguageID.
            return CheckinContext.Current.CountryId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["India.CountryID"], 99) &&
                CheckinContext.Current.LanguageId == DataGuard.GetSafeValue(ConfigurationManager.AppSettings["India.Bangali.LanguageID"], 99);
        }
    }
}
