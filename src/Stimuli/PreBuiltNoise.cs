using RALNOFEN.Audio;

namespace Stimuli.PreBuiltNoise
{
    /// <summary>
    /// The player of the continuous background noise that runs under a task; tasks clear it when
    /// they lose focus.
    /// </summary>
    public static class ContinuousClipPlayer
    {
        /// <summary>The player the noise plays through; null while none was set.</summary>
        public static RALNOFENClipPlayer Player { get; set; }

        /// <summary>Stops the noise and forgets its stream.</summary>
        public static void Clear()
        {
            if (Player != null)
            {
                Player.Clear();
            }
        }
    }
}
