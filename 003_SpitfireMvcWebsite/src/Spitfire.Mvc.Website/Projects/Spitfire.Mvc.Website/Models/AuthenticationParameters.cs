/*
 * Holds the answers the login wizard gathers across requests in session. CookieRoute marks a login
 * started from the site cookie, where only the reference and the day of birth are filled.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace Spitfire.Mvc.Website.Models
{
    public class AuthenticationParameters
    {
        #region Properties

        [Required]
        public string VisitReference { get; set; }

        public GenderEnum? Gender { get; set; }
        
        public int? MonthOfBirth { get; set; }

        public int? DayOfBirth { get; set; }
        
        [Required]
        [StringLength(8)]
        public string Postcode { get; set; }

        public bool CookieRoute { get; set; }

        #endregion

        #region Enumerations

        public enum GenderEnum
        {
            Male, 
            Female
        }
        #endregion

    }
}
