/*
 * Assigns the positive and negative clips of a SkinnableAudioFeedback's player from two feedback
 * styles whose keys prefix the selector; for selector "Quiz" the keys are "positive-Quiz" and
 * "negative-Quiz".
 */
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;

namespace CoreSkin
{
    public class GeneralAudioFeedbackSkinner : BaseSkinner
    {
        public override void ApplySkin(ISkinnable skinnable)
        {
            base.ApplySkin(skinnable);

            var player = (skinnable as SkinnableAudioFeedback)?.Player;

            // A missing style leaves that clip as it was, so one side can be skinned without the
            // other.
            var positiveStyle = GetStyle("positive-" + skinnable.Selector);
            if (positiveStyle != null)
                player.positiveFeedbackAudio = positiveStyle.audioclip;
            var negativeStyle = GetStyle("negative-" + skinnable.Selector);
            if (negativeStyle != null)
                player.negativeFeedbackAudio = negativeStyle.audioclip;
        }

        private FeedbackStyle GetStyle(string key)
        {
            return skin?.GetFeedbackStyle(key) as FeedbackStyle;
        }
    }
}
