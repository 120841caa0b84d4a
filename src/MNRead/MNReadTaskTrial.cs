/*
 * Trial type that adds nothing to its general base class.
 */
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadTaskTrial : GeneralTaskTrial
    {
    }
}
