/*
 * Holds whether a disclaimer should be shown and its message text, as plain get and set
 * properties.
 */
namespace Spitfire.Services.Data
{
	public class Disclaimer
	{
		private bool _showDisclaimer;
		private string _disclaimerMessage;

		public bool ShowDisclaimer { get { return _showDisclaimer; } set { _showDisclaimer = value; } }
		public string DisclaimerMessage { get { return _disclaimerMessage; } set { _disclaimerMessage = value; } }
	}
}
