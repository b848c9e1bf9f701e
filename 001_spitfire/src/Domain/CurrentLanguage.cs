namespace Spitfire.Domain
{
    public class CurrentLanguage
    {
        /// <summary>
        /// Gets or sets the current UI language in use.
        /// </summary>
        public Language Language { get; set; }
    }
}
