namespace DorbeDex.Garrerix.UI
{
    /// <summary>Where the n-back game stands, which the hints read before they show.</summary>
    public static class NBackPrompt
    {
        public enum NBackGameState
        {
            Playing,
            Scoring
        }

        public static NBackGameState currNBackGameState = NBackGameState.Playing;
    }
}
