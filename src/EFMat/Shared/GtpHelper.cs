namespace _Tasks._EFMat.Shared.GTP
{
    /// <summary>
    /// Casts the engine's interface-typed values (trial, output, result, config, logger ...) to the
    /// task's own class. Callable as GtpHelper.CastToConcreteType&lt;T&gt;(value) or value.CastToConcreteType&lt;T&gt;().
    /// </summary>
    public static class GtpHelper
    {
        /// <summary>The value as T, or null when it is null or not a T.</summary>
        public static T CastToConcreteType<T>(this object value) where T : class
        {
            return value as T;
        }
    }
}
