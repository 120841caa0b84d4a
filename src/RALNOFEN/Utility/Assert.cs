using System;

namespace RALNOFEN.Utility
{
    /// <summary>Checks that throw when a condition the code relies on does not hold.</summary>
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message ?? "Assertion failed.");
            }
        }
    }
}
