using System.Web.UI;

// The client scripts embedded in Spitfire.dll, served as web resources to the controls that register them.
[assembly: WebResource("Spitfire.Web.UI.Scripts.BarcodeScanner.js", "text/javascript")]
[assembly: WebResource("Spitfire.Web.UI.Scripts.ImageSwappingButton.js", "text/javascript")]
[assembly: WebResource("Spitfire.Web.UI.Scripts.jquery-1.3.2.min.js", "text/javascript")]
[assembly: WebResource("Spitfire.Web.UI.Scripts.jquery-setselection.js", "text/javascript")]
[assembly: WebResource("Spitfire.Web.UI.Scripts.jquery-dbj-sound.js", "text/javascript")]
[assembly: WebResource("Spitfire.Web.UI.Scripts.swfobject.js", "text/javascript")]
