using System;
using System.Web;
using Spitfire.Domain.Mappings.Contracts;
using Spitfire.Services.Data;

namespace Spitfire.Domain.Mappings
{
    /// <summary>
    ///  Received name mapping strategy 
    /// </summary>
    public class NameMappingStrategy : IMappingStrategy
    {
        /// <summary>
        /// Names pass through unchanged in both directions.
        /// </summary>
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

        /// <summary>
        /// This will return the first, middle and last name if the matching user was found
        /// in the session, otherwise it will return the internal value as a string.
        /// </summary>
        public string GetDisplayRepresentation<T>(T internalValue)
        {
            // Outside a web request, or with no matching user in the session, the stored value is
            // shown as it is.
            if (HttpContext.Current != null)
            {
                var user = HttpContext.Current.Session["MatchingUser"] as UserData;

                if (user != null)
                {
                    // The second first name is included when set, giving "First Second Surname";
                    // otherwise the result is "First Surname".
                    return string.Format("{0} {1}",
                                         string.IsNullOrEmpty(user.Firstname2)
                                             ? user.Firstname
                                             : string.Format("{0} {1}", user.Firstname, user.Firstname2), user.Surname);
                }
            }

            return (string)(object)internalValue;
        }
    }
}
