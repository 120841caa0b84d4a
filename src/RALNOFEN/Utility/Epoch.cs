using System;

namespace RALNOFEN.Utility
{
    /// <summary>
    /// Milliseconds since 1970-01-01 UTC. It starts from the wall clock when first read and then
    /// advances with the engine's unscaled time, so time stamps follow the frames that ran.
    /// </summary>
    public static class Epoch
    {
        private static readonly long startMilliseconds =
            DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - (long)(UnityEngine.Time.realtimeSinceStartupAsDouble * 1000.0);

        public static long Time => startMilliseconds + (long)(UnityEngine.Time.realtimeSinceStartupAsDouble * 1000.0);
    }
}
