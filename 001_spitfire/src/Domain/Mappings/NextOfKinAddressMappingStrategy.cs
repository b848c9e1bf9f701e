/*
 * Mapping strategy that passes values through unchanged in both directions and builds a
 * next-of-kin address for display. The display text comes from the user data stored in the current
 * HTTP session, not from the value passed in.
 */
using System;
using System.Web;
using Spitfire.Domain.Mappings.Contracts;
using Spitfire.Services.Data;

namespace Spitfire.Domain.Mappings
{
    public class NextOfKinAddressMappingStrategy : IMappingStrategy
    {
        public T GetInternalRepresentation<T>(T externalRepresentation)
        {
            return externalRepresentation;
        }

        public T GetExternalRepresentation<T>(T internalRepresentation)
        {
            return internalRepresentation;
        }

        public string GetResourceKey<T>(T internalValue)
        {
            throw new NotImplementedException();
        }

        public string GetDisplayRepresentation<T>(T internalValue)
        {
            if (HttpContext.Current != null)
            {
                UserData data = HttpContext.Current.Session["MatchingUser"] as UserData;

                if (data != null)
                {
                    // An empty first address line yields an empty string, even when lines two and
                    // three hold text.
                    if (string.IsNullOrEmpty(data.NextOfKinAddress1))
                    {
                        return string.Empty;
                    }

                    return string.Format("{0}, {1}, {2}", data.NextOfKinAddress1, data.NextOfKinAddress2, data.NextOfKinAddress3);
                }
            }

            // Outside a request, or with no user data in the session, the value itself is
            // returned. The cast through object throws InvalidCastException unless T is string or
            // the value is null.
            return (string)(object)internalValue;
        }
    }
}
