/*
 * Responder output type that adds no members to its general base class.
 */
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadResponderOutput : GeneralTaskResponderOutput
    {
    }
}
