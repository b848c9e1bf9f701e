namespace Spitfire.Domain
{
    /// <summary>
    /// Plain settings holder with no validation. Both delays are in milliseconds and are not
    /// range-checked here.
    /// </summary>
    public class BarcodeScannerSettings
    {
        private bool _enabled;

        private int _redirectDelay;

        private int _soundDelay;

        /// <summary>
        /// Stays null until set, so callers reading Debug must handle null.
        /// </summary>
        private BarcodeScannerDebugSettings _debug;

        /// <summary>
        /// Gets or sets whether or not the barcode scanners are active.
        /// </summary>
        public bool Enabled
        {
            get => this._enabled;
            set => this._enabled = value;
        }

        /// <summary>
        /// Gets or sets the delay on redirection after a barcode is entered in milliseconds.
        /// </summary>
        public int RedirectDelay
        {
            get => this._redirectDelay;
            set => this._redirectDelay = value;
        }

        /// <summary>
        /// Gets or sets the delay on the sound playing after a barcode is entered in milliseconds.
        /// </summary>
        public int SoundDelay
        {
            get => this._soundDelay;
            set => this._soundDelay = value;
        }

        /// <summary>
        /// No default instance is created, so this returns null unless assigned.
        /// </summary>
        public BarcodeScannerDebugSettings Debug
        {
            get => this._debug;
            set => this._debug = value;
        }
    }
}
