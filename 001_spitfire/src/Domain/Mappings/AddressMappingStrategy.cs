/*
 * Passes addresses through unchanged between internal and external forms. Only the display form
 * differs, preferring the address of the user held in session.
 */
using System;
using Spitfire.Domain.Mappings.Contracts;
using System.Web;
using Spitfire.Services.Data;

namespace Spitfire.Domain.Mappings
{
    public class AddressMappingStrategy : IMappingStrategy
    {
        #region IMappingStrategy Members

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
            // Outside a web request, or when the session holds no UserData under MatchingUser, the
            // stored value itself is shown; it must be a string or null, or the cast throws.
            if (HttpContext.Current != null)
            {
                UserData matchingUser = HttpContext.Current.Session["MatchingUser"] as UserData;

                if (matchingUser != null)
                {
                    return string.Format("{0}, {1}, {2}", matchingUser.Address1, matchingUser.Address2, matchingUser.Address3);
                }
            }

            return (string) (object) internalValue;
        }

        #endregion
    }
}
