/*
 * Base battery runner whose virtual members return defaults: Count is 0, Previous, Current and
 * Next are null, IsDone is false, and Reset, Update and LoadNext do nothing. Configure stores the
 * config and returns the runner, so calls can be chained. Batteries returns the held list, which
 * stays null unless a subclass fills it.
 */
using System;
using System.Collections.Generic;
using TaskPattern;

namespace EFMat {
    
public class EFMatMLBatteryRunner: IEFMatMLBatteryRunner
{
    protected List<IEFMatMLBattery> _batteries;
    protected IEFMatMLBatteryRunnerConfig Config;

    public virtual List<IEFMatMLBattery> Batteries()
    {
        return _batteries;
    }
    
    public virtual IEFMatMLBatteryRunner Configure(IEFMatMLBatteryRunnerConfig config)
    {
        Config = config;
        return this;
    }

    public virtual bool IsDone()
    {
        return false;
    }
    
    public virtual int Count()
    {
        return 0;
    }
    
    public virtual void Reset()
    {
        
    }
    
    public virtual IEFMatMLBattery Previous()
    {
        return null;
    }
    
    public virtual IEFMatMLBattery Current()
    {
        return null;
    }
    
    public virtual IEFMatMLBattery Next()
    {
        return null;
    }
    
    public virtual void Update(IEFMatMLBatteryResult result)
    {
        
    }
    
    public virtual void LoadNext(Action<IEFMatMLBatteryRunner> loadDone){
        
    }
}


}
