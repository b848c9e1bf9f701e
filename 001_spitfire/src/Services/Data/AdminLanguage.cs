/*
 * Holds one country and language pairing as plain values. Each property reads and writes its own
 * backing field with no checks, so an unset ID reads as 0 and an unset name reads as null.
 */
namespace Spitfire.Services.Data
{
    public class AdminLanguage
    {
        private int _CountryId;
        private int _LanguageId;
        private string _CountryName;
        private string _LanguageName;

        public int CountryID {
            get { return _CountryId; }
            set { _CountryId = value; }
        }
        public int LanguageID
        {
            get { return _LanguageId; }
            set { _LanguageId = value; }
        }
        public string CountryName
        {
            get { return _CountryName; }
            set { _CountryName = value; }
        }
        public string LanguageName
        {
            get { return _LanguageName; }
            set { _LanguageName = value; }
        }
    }
}
