namespace ActivityUx
{
    /// <summary>
    /// What an activity is to its presenter and presentation; screens extend it with the calls their presentations make.
    /// </summary>
    public interface IActivityDelegate
    {
    }
}
