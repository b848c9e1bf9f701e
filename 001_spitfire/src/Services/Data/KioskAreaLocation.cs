/*
 * Plain data holder for a kiosk area location: its id and whether a first and a second check-in
 * are allowed.
 */
using Spitfire.Sql;
using Spitfire.Services.Contracts;

using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Services.Data
{
    public class KioskAreaLocation
    {
        public bool FirstCheckinAllowed { get; set; }
        public bool SecondCheckinAllowed { get; set; }
        public int KioskAreaLocationId { get; set; }
    }
}
