/*
 * Declares CoreIntroView, an empty class with no base type or members.
 */
using MuriMulti;
using UnityEngine;
using UnityEngine.UI;

namespace CoreTP
{
    public class CoreIntroView
    {
    }
}
