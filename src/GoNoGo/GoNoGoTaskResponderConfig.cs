/*
 * Adds nothing to the general responder config and only gives GoNoGo its own config type.
 */
using PolyRules;
using UnityEngine;
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskResponderConfig : GeneralTaskResponderConfig
    {
    }
}
