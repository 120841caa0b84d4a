/*
 * Empty MonoBehaviour implementing ICoreViewElements and ITaskViewElements, with no members.
 */
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;
namespace CoreTP
{
    public class CoreViewElements : MonoBehaviour, ICoreViewElements, ITaskViewElements
    {
    }
}
