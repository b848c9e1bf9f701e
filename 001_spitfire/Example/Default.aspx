<%@ Page Language="C#" Inherits="Spitfire.Web.UI.Dependency.DependencyPage" %>
<%@ Register TagPrefix="sf" Namespace="Spitfire.Web.UI" Assembly="Spitfire" %>
<%@ Import Namespace="Spitfire.Components.Localization" %>
<%@ Import Namespace="Spitfire.Domain" %>
<%@ Import Namespace="Spitfire.Services.Contracts" %>
<%@ Import Namespace="Spitfire.Services.Data" %>
<%@ Import Namespace="Spitfire.Web.Controllers" %>
<%@ Import Namespace="Spitfire.Web.UI" %>
<%@ Import Namespace="TrueClarity.Extensibility.ComponentModel" %>
<%@ Import Namespace="TrueClarity.Extensibility.ComponentModel.Contracts" %>
<script runat="server">
    [Locator] protected IEventBroker _broker;
    [Locator] protected IUserService _userService;
    [Locator] protected ILocalizationComponent _localization;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The rotator's slideshow needs jQuery (and the Cycle plugin, included below).
        ScriptUtility.RegisterJquery(this);
    }

    // A flag's click, forwarded by its ControlBroker: switch the language and show the page again in it.
    [Event(EventNames.SelectLanguage)]
    protected void SelectLanguage(object sender, EventArgs e)
    {
        var language = new SelectLanguageEventArgs { LanguageId = int.Parse(((ImageButton)sender).CommandArgument) };
        _broker.Raise(EventNames.LanguageChanged, this, new EventArgs<SelectLanguageEventArgs>(language));
        Response.Redirect(Request.RawUrl, false);
    }

    // An appointment letter's barcode was scanned: find today's appointment and check the patient in.
    protected void Scanner_ValueEntered(object sender, EventArgs e)
    {
        var state = new CheckinStateData { State = CheckinState.AppointmentLetterInstructions, URL = Request.AppRelativeCurrentExecutionFilePath };
        var user = _userService.GetUserByAppointmentLetterBarcode(scanner.Value);
        if (string.IsNullOrEmpty(user.AppointmentID))
        {
            logging.Log(state, CheckinAction.NotFound, scanner.Value);
            result.Text = _localization.Get().GetString("kiosk_notfound");
            return;
        }

        Session["BarcodeUser"] = user;
        CheckinController.CurrentUser = new CheckinUser { BarcodeId = scanner.Value, BarcodeAccepted = true, LetterRoute = true };
        _userService.CheckUserIn(user, true, true, true, true, true, true, true);
        logging.Log(state, CheckinAction.CheckinSuccess, scanner.Value);
        result.Text = string.Format(_localization.Get().GetString("kiosk_checkedin"), user.Firstname);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Spitfire kiosk</title>
    <link rel="icon" href="data:," />
    <sf:LocalizedStyleSheet runat="server" />
    <sf:HiVisabilityPlaceholder runat="server">
        <link rel="stylesheet" type="text/css" href="Styles/HiVis.css" />
    </sf:HiVisabilityPlaceholder>
</head>
<body>
    <form id="kiosk" runat="server">
        <asp:ScriptManager runat="server" />
        <sf:ScriptReference runat="server" ScriptPath="~/Scripts/jquery.cycle.all.js" />
        <sf:LoggingManager ID="logging" runat="server" />

        <div class="languages">
            <sf:ImageSwappingButton ID="english" runat="server" CommandArgument="1" ImageUrl="~/Images/english.png"
                HoverImageUrl="~/Images/english-clicked.png" AlternateText="<%$ Localize: kiosk_english %>" />
            <sf:ControlBroker runat="server" Source="english.Click" EventNamesClass="Spitfire.Domain.EventNames, Spitfire" EventReference="SelectLanguage" />
            <sf:ImageSwappingButton ID="welsh" runat="server" CommandArgument="2" ImageUrl="~/Images/welsh.png"
                HoverImageUrl="~/Images/welsh-clicked.png" AlternateText="<%$ Localize: kiosk_welsh %>" />
            <sf:ControlBroker runat="server" Source="welsh.Click" EventNamesClass="Spitfire.Domain.EventNames, Spitfire" EventReference="SelectLanguage" />
        </div>

        <h1><asp:Literal runat="server" Text="<%$ Localize: welcome %>" /></h1>
        <sf:FlashPlaceholder runat="server" FlashPath="~/Flash/welcome.swf" ImagePath="~/Images/welcome.png" Width="400" Height="100" />
        <sf:HomepageRotator runat="server" ImagesPath="~/Images/Rotator" Width="400" Height="150" />

        <sf:BarcodeScanner ID="scanner" runat="server" OnValueEntered="Scanner_ValueEntered">
            <LoadingTemplate><asp:Literal runat="server" Text="<%$ Localize: kiosk_loading %>" /></LoadingTemplate>
            <WaitingTemplate><asp:Literal runat="server" Text="<%$ Localize: kiosk_scanletter %>" /></WaitingTemplate>
            <ContentTemplate><asp:Literal runat="server" Text="<%$ Localize: kiosk_checkingin %>" /></ContentTemplate>
        </sf:BarcodeScanner>
        <p><sf:AutosizeLabel ID="result" runat="server" EnableViewState="false" /></p>

        <sf:DemographicsPanel runat="server" Name="ethnicity"><p><asp:Literal runat="server" Text="<%$ Localize: ethnicity %>" /></p></sf:DemographicsPanel>
        <sf:DemographicsPanel runat="server" Name="religion"><p><asp:Literal runat="server" Text="<%$ Localize: religion %>" /></p></sf:DemographicsPanel>
    </form>
</body>
</html>
