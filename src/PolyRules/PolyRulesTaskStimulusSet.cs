/*
 * Declares an empty stimulus set type with no members or behavior.
 */
using LightJson;
using MoreMountains.Tools;
using NewMuri;
using UnityEngine;

namespace PolyRules
{
    public class PolyRulesTaskStimulusSet
    {
        
    }
}
