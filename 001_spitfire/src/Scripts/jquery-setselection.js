/*
 * Replacement for the two small jQuery plugins that the focus lock of ScriptUtility.RegisterOnlyFocusControl calls:
 * $(input).setCursorPositionEnd() puts the caret after the input's text, and $(element).delay(ms, fn), the old delay
 * plugin's form, calls fn on the element after ms milliseconds (jQuery's own delay, which takes a queue name instead,
 * is kept for other calls).
 */
(function($) {
    $.fn.setCursorPositionEnd = function() {
        return this.each(function() {
            if (this.setSelectionRange) {
                this.setSelectionRange(this.value.length, this.value.length);
            }
        });
    };

    var queueDelay = $.fn.delay;
    $.fn.delay = function(time, callback) {
        if (!$.isFunction(callback)) {
            return queueDelay.apply(this, arguments);
        }
        return this.each(function() {
            var element = this;
            setTimeout(function() { callback.call(element); }, time);
        });
    };
})(jQuery);
