/// <summary>
/// What a stage's entry point reports when it ends: whether the user quit, and which entry point
/// sent it.
/// </summary>
public class FinishBatteryStageParams
{
    public bool IsAborting { get; set; }

    public object Sender { get; set; }
}
