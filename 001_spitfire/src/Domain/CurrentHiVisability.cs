using System;

namespace Spitfire.Domain
{
    public class CurrentHiVisability
    {
        /// <summary>
        /// Gets or sets a boolean indicating whether high visability support is enabled.
        /// </summary>
        public Boolean Enabled { get; set; }
    }
}
