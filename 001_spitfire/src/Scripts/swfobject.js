/*
 * Replacement for SWFObject 1.5 (the npm package swfobject is 2.x, with another API), giving the part of its API that
 * FlashPlaceholder calls: new SWFObject(swf, id, width, height, version, bgcolor), addParam(name, value) and
 * write(elementId). write puts the movie into the element when a Flash player of that major version is installed;
 * otherwise it leaves the element's own content (the fallback image) and returns false.
 */
var SWFObject = function(swf, id, width, height, version, bgcolor) {
    this.swf = swf;
    this.id = id;
    this.width = width;
    this.height = height;
    this.version = parseInt(version, 10);
    this.params = { bgcolor: bgcolor };
};

SWFObject.getPlayerVersion = function() {
    var plugin = navigator.plugins && navigator.plugins["Shockwave Flash"];
    var match = plugin && /(\d+)\./.exec(plugin.description);
    return match ? parseInt(match[1], 10) : 0;
};

SWFObject.prototype = {
    addParam: function(name, value) {
        this.params[name] = value;
    },

    getSWFHTML: function() {
        var html = '<object type="application/x-shockwave-flash" data="' + this.swf + '" id="' + this.id +
            '" width="' + this.width + '" height="' + this.height + '">';
        for (var name in this.params) {
            html += '<param name="' + name + '" value="' + this.params[name] + '" />';
        }
        return html + '</object>';
    },

    write: function(elementId) {
        if (SWFObject.getPlayerVersion() < this.version) {
            return false;
        }
        document.getElementById(elementId).innerHTML = this.getSWFHTML();
        return true;
    }
};
