/*
 * A battery with a settable config and result; the config class and EFMatML declare no members.
 */
using TaskPattern;
using UnityEngine;

// ReSharper disable StringLiteralTypo

namespace EFMat
{
public class EFMatMLBattery: IEFMatMLBattery
{
    public IEFMatMLBatteryConfig Config { get; set; }
    public IEFMatMLBatteryResult Result { get; set; }
}

public class IEFMatMLBatteryConfig
{
}

public class EFMatML
{
}
}
