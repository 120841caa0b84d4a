namespace CoreSkin
{
    /// <summary>
    /// Shared layout measures of skinned screens. Imported statically by fitters; none is read yet.
    /// </summary>
    public static class Metrics
    {
    }
}
