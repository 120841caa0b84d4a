namespace DorbeDex.Garrerix.Stats
{
    /// <summary>The medal tiers, in the order StarContainer indexes its counts.</summary>
    public enum UnlockCategory
    {
        BRONZE = 0,
        SILVER = 1,
        GOLD = 2
    }
}
