/*
 * Event data that carries the numeric id of a chosen country.
 */
using System;

namespace Spitfire.Domain
{
    public class SelectCountryEventArgs : EventArgs
    {
        public int CountryId { get; set; }
    }
}
