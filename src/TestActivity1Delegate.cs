using ActivityUx;

/// <summary>
/// What the test screens' presentations ask of their activity: move on to the next screen.
/// </summary>
public interface TestActivity1Delegate : IActivityDelegate
{
    void NavToNext();
}
