/*
 * Declares an empty class in the Layout namespace, with no members.
 */
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA.Layout
{
    
    public class JalvotiaStyleRadialLayoutObserver
    {
    }
}
