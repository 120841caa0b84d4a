/*
 * Empty task config type for XRPsys; it adds no settings to ITaskConfig.
 */
using ModuleControllerPassDataBetweenSites;
using JALVOTIA.Core;
using TaskPattern;
using Random = UnityEngine.Random;
using UnityEngine;

namespace XRPsys
{
    public class XRPsysBaseTaskConfig : ITaskConfig
    {
        
    }
}
