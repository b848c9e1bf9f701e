// Client class of the BarcodeScanner control. A barcode reader types the code as keys ended by Enter: the keys are
// collected, the code is put in the control's "_value" hidden field and posted back to the control.
// The loading panel shows until the class is started, the waiting panel while it waits for a code, the content panel
// once a code is read.
Type.registerNamespace("Spitfire.Web.UI");

Spitfire.Web.UI.BarcodeScanner = function(element) {
    Spitfire.Web.UI.BarcodeScanner.initializeBase(this, [element]);
    this._uniqueId = null;
    this._code = "";
    this._keyPressHandler = null;
};

Spitfire.Web.UI.BarcodeScanner.prototype = {
    initialize: function() {
        Spitfire.Web.UI.BarcodeScanner.callBaseMethod(this, "initialize");
        this._keyPressHandler = Function.createDelegate(this, this._onKeyPress);
        $addHandler(document, "keypress", this._keyPressHandler);
        this._show("_waitingItem");
    },

    dispose: function() {
        if (this._keyPressHandler) {
            $removeHandler(document, "keypress", this._keyPressHandler);
            this._keyPressHandler = null;
        }
        Spitfire.Web.UI.BarcodeScanner.callBaseMethod(this, "dispose");
    },

    get_uniqueId: function() {
        return this._uniqueId;
    },

    set_uniqueId: function(value) {
        this._uniqueId = value;
    },

    _show: function(item) {
        var items = ["_waitingItem", "_loadingItem", "_contentItem"];
        for (var i = 0; i < items.length; i++) {
            $get(this.get_id() + "_" + items[i]).style.display = items[i] === item ? "" : "none";
        }
    },

    _onKeyPress: function(e) {
        if (e.charCode === 13) {
            e.preventDefault();
            if (this._code.length > 0) {
                $get(this.get_id() + "_value").value = this._code;
                this._show("_contentItem");
                __doPostBack(this._uniqueId, "");
            }
        }
        else if (e.charCode) {
            this._code += String.fromCharCode(e.charCode);
        }
    }
};

Spitfire.Web.UI.BarcodeScanner.registerClass("Spitfire.Web.UI.BarcodeScanner", Sys.UI.Control);

if (typeof(Sys) !== "undefined") Sys.Application.notifyScriptLoaded();
