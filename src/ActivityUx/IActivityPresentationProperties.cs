namespace ActivityUx
{
    /// <summary>
    /// Properties that Activity.Begin hands on to the presenter and presentation.
    /// </summary>
    public interface IActivityPresentationProperties
    {
    }
}
