// Stand-in for Final IK (RootMotion): the look-at controller that turns a rig towards a target.
using UnityEngine;

namespace RootMotion.FinalIK
{
    /// <summary>
    /// Turns a character's head towards a target. No rig here.
    /// </summary>
    public class LookAtController : MonoBehaviour
    {
    }
}
