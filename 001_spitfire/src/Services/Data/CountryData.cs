/*
 * Serializable data carrier for a country: numeric id, display name, code and a login-required
 * flag, each a plain get/set property.
 */
namespace Spitfire.Services.Data
{
    using System;

    /// <summary>
    /// [Serializable] lets runtime serializers persist instances, and every field type here is
    /// itself serializable.
    /// </summary>
    [Serializable]
    public class CountryData
    {
        private int _countryID;

        private string _countryName;

        private string _countryCode;

        private bool _requiresLogin;

        public int CountryID
        {
            get => this._countryID;
            set => this._countryID = value;
        }

        public string CountryName
        {
            get => this._countryName;
            set => this._countryName = value;
        }

        public string CountryCode
        {
            get => this._countryCode;
            set => this._countryCode = value;
        }

        public bool RequiresLogin
        {
            get => this._requiresLogin;
            set => this._requiresLogin = value;
        }
    }
}
