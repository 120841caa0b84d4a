/*
 * Derives from CoreTaskBuilder without adding or overriding any member.
 */
using JALVOTIA.Core;
using UnityEngine;

namespace JALVOTIA
{
    public class SquaredBaseTaskBuilder : CoreTaskBuilder
    {
    }
}
