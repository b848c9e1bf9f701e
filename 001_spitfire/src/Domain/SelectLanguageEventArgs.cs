using System;

namespace Spitfire.Domain {
    /// <summary>
    /// Carries the chosen language id to the handlers of a language selection.
    /// </summary>
    public class SelectLanguageEventArgs : EventArgs
    {
        public int LanguageId { get; set; }
    }
}
