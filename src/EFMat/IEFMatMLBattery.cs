/*
 * Declares interfaces only: a battery holds a config and a result, and a runner steps through a
 * list of batteries.
 */
using System;
using System.Collections.Generic;

namespace EFMat
{
public interface IEFMatMLBattery
{
    IEFMatMLBatteryConfig Config { get; set; }
    IEFMatMLBatteryResult Result { get; set; }
}

public interface IEFMatMLBatteryResult
{
}

public interface IEFMatMLBatteryRunnerConfig
{
}

/// <summary>
/// Steps through a list of batteries.
/// </summary>
public interface IEFMatMLBatteryRunner
{
    List<IEFMatMLBattery> Batteries();
    IEFMatMLBatteryRunner Configure(IEFMatMLBatteryRunnerConfig config);
    bool IsDone();
    int Count();
    void Reset();
    IEFMatMLBattery Previous();
    IEFMatMLBattery Current();
    IEFMatMLBattery Next();
    void Update(IEFMatMLBatteryResult result);
    /// <summary>
    /// Reports completion through loadDone, which receives the runner, instead of returning a
    /// value.
    /// </summary>
    void LoadNext(Action<IEFMatMLBatteryRunner> loadDone);
}
}
