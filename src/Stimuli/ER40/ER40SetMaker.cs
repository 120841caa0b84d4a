namespace Stimuli.ER40 {
    /// <summary>Builds ER40 face sets; the emotions the images are grouped by.</summary>
    public static class ER40SetMaker {
        public enum Emotion {
            Happy = 0,
            Sad,
            Angry,
            Fearful,
            Neutral,
            MAX
        }
    }
}
