/*
 * Replacement for the jQuery dbj sound plugin, giving what ScriptUtility.RegisterClickSound calls:
 * $.dbj_sound.play(selector) plays the sound file that the link found by selector points to.
 */
(function($) {
    $.dbj_sound = {
        play: function(selector) {
            var playing = new Audio($(selector).attr("href")).play();
            if (playing && playing["catch"]) {
                playing["catch"](function() { });
            }
        }
    };
})(jQuery);
