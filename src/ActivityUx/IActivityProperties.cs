namespace ActivityUx
{
    /// <summary>
    /// Properties handed to Activity.Begin, read back with a cast.
    /// </summary>
    public interface IActivityProperties
    {
    }
}
