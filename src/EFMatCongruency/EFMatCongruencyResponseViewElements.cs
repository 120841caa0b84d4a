/*
 * Response view elements type that adds nothing to the general response elements.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatCongruency
{
    public class EFMatCongruencyResponseViewElements : GeneralTaskResponseViewElements
	{
	}
}
