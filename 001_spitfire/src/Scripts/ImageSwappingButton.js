// Client class of the ImageSwappingButton control: the button shows its hover image on the swap event (mousedown
// unless set) and its own image again when the pointer leaves it.
Type.registerNamespace("Spitfire.Web.UI");

Spitfire.Web.UI.ImageSwappingButton = function(element) {
    Spitfire.Web.UI.ImageSwappingButton.initializeBase(this, [element]);
    this._hoverImageUrl = null;
    this._swapEventName = "mousedown";
    this._imageUrl = null;
    this._swapHandler = null;
    this._restoreHandler = null;
};

Spitfire.Web.UI.ImageSwappingButton.prototype = {
    initialize: function() {
        Spitfire.Web.UI.ImageSwappingButton.callBaseMethod(this, "initialize");
        this._imageUrl = this.get_element().src;
        this._swapHandler = Function.createDelegate(this, this._onSwap);
        this._restoreHandler = Function.createDelegate(this, this._onRestore);
        $addHandler(this.get_element(), this._swapEventName, this._swapHandler);
        $addHandler(this.get_element(), "mouseout", this._restoreHandler);
    },

    dispose: function() {
        if (this._swapHandler) {
            $removeHandler(this.get_element(), this._swapEventName, this._swapHandler);
            $removeHandler(this.get_element(), "mouseout", this._restoreHandler);
            this._swapHandler = null;
            this._restoreHandler = null;
        }
        Spitfire.Web.UI.ImageSwappingButton.callBaseMethod(this, "dispose");
    },

    get_hoverImageUrl: function() {
        return this._hoverImageUrl;
    },

    set_hoverImageUrl: function(value) {
        this._hoverImageUrl = value;
    },

    get_swapEventName: function() {
        return this._swapEventName;
    },

    set_swapEventName: function(value) {
        this._swapEventName = value;
    },

    _onSwap: function() {
        this.get_element().src = this._hoverImageUrl;
    },

    _onRestore: function() {
        this.get_element().src = this._imageUrl;
    }
};

Spitfire.Web.UI.ImageSwappingButton.registerClass("Spitfire.Web.UI.ImageSwappingButton", Sys.UI.Control);

if (typeof(Sys) !== "undefined") Sys.Application.notifyScriptLoaded();
