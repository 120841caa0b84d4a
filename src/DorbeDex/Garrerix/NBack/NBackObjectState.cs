using System;

namespace DorbeDex.Garrerix.NBack
{
    /// <summary>How far an n-back slot has come: given its gem, shown, and answered.</summary>
    [Flags]
    public enum NBackObjectState
    {
        None = 0,
        GemSet = 1,
        Revealed = 2,
        DecidedUpon = 4
    }
}
