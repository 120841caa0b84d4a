/*
 * Scene component exposing task view elements and a view elements provider; field: SerializeField
 * lets Unity serialize both properties' backing fields.
 */
using UnityEngine;
using CoreTP;

namespace JALVOTIA.Core {
	public class CoreTaskControllerViewElements : MonoBehaviour, ICoreTaskControllerViewElements {
		[field: SerializeField]
		public CoreTaskViewElements TaskElements { get; set; }
		[field: SerializeField]
		public CoreViewElementsProvider ViewElementsProvider { get; set; }
	}
}
