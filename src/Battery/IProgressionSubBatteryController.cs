using System.Threading.Tasks;
using Stimuli;

/// <summary>
/// Runs a progression sub battery: picks, one after another, which of the battery's stages runs
/// next (null when the progression is over) and hears when each has finished.
/// </summary>
public interface IProgressionSubBatteryController
{
    Task InitializeAsync();

    Task<BatteryStageInfo> GetNextStageToRun();

    Task OnStageFinished(BatteryStageInfo stageInfo);

    void CleanUp();
}
