/*
 * Mutable holder for an enabled flag and a barcode id string; the fields start as false and null
 * until set.
 */
namespace Spitfire.Domain
{
    public class BarcodeScannerDebugSettings
    {
        private bool _enabled;

        private string _barcodeId;

        public bool Enabled
        {
            get => this._enabled;
            set => this._enabled = value;
        }

        public string BarcodeId
        {
            get => this._barcodeId;
            set => this._barcodeId = value;
        }
    }
}
