using System;
using RALNOFEN.Scripting;
using Stimuli;

/// <summary>
/// A panel that the BatteryManager hands a stage to: it is set up with the battery's context and a
/// finish callback, optionally given a bootstrapper, and then begun with the stage.
/// </summary>
public interface IBatteryStageEntryPoint
{
    void Setup(Guid contextId, GlobalRuntimeContext scriptContext, Action<FinishBatteryStageParams> finishCallback);

    void SetBootstrapper(GeneralTaskBootstrapper bootstrapper);

    void BeginTask(GeneralBatteryStageInfo stageInfo);
}
