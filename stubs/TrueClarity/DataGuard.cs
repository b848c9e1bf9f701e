// Stand-in for TrueClarity.Data.Common.DataGuard and TrueClarity.Web.Common.QueryStringGuard, which can't be had here.
using System;
using System.Globalization;
using System.Web;

namespace TrueClarity.Data.Common
{
    public static class DataGuard
    {
        /// <summary>Converts a value to T; the default on null, DBNull or a failed conversion.</summary>
        public static T GetSafeValue<T>(object value, T defaultValue)
        {
            T result;
            return TryConvert(value, out result) ? result : defaultValue;
        }

        internal static bool TryConvert<T>(object value, out T result)
        {
            result = default(T);
            if (value == null || value is DBNull)
            {
                return false;
            }
            if (value is T)
            {
                result = (T)value;
                return true;
            }
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target == typeof(Guid))
                {
                    result = (T)(object)new Guid(value.ToString());
                }
                else if (value is string && target == typeof(DateTime))
                {
                    result = (T)(object)DateTime.Parse((string)value, CultureInfo.CurrentCulture);
                }
                else
                {
                    result = (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

namespace TrueClarity.Web.Common
{
    using TrueClarity.Data.Common;

    public static class QueryStringGuard
    {
        public static bool Exists<T>(string key)
        {
            T result;
            return DataGuard.TryConvert(HttpContext.Current.Request.QueryString[key], out result);
        }

        public static T GetSafeValue<T>(string key)
        {
            return DataGuard.GetSafeValue(HttpContext.Current.Request.QueryString[key], default(T));
        }
    }
}
