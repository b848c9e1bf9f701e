/*
 * Reads database values without exceptions by falling back to a default when a value is null,
 * DBNull or not exactly the requested type. It can also relabel a date as UTC and test for null or
 * DBNull.
 */
using System;

namespace Spitfire.Sql
{
    public static class SqlGuard
    {
        public static string GetSafeString(this object value)
        {
            return GetSafeValue<string>(value, "");
        }
        public static T GetSafeValue<T>(object value, T defaultValue)
        {
            // The type must match exactly and no conversion is tried. A boxed int read as long
            // returns the default, not the number.
            if (value == null || value == DBNull.Value || value.GetType() != typeof (T))
            {
                return defaultValue;
            }
            return (T) value;
        }
        public static DateTime GetUtcDateTime(this object value, DateTime defaultValue)
        {
            DateTime dateTime = GetSafeValue<DateTime>(value, defaultValue);
            // Only the Kind changes, not the clock time: 10:00 read from the value stays 10:00 and
            // is labelled UTC.
            DateTime utcDateTime = new DateTime(dateTime.Ticks, DateTimeKind.Utc);
            return utcDateTime;
        }
        public static bool IsNull(object o)
        {
            if (o == null)
            {
                return true;
            }
            else if (DBNull.Value.Equals(o))
            {
                return true;
            }
            else
                return false;
        }

    }
}
