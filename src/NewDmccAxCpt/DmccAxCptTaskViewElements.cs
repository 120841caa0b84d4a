/*
 * Scene reference for the task view: the container that DoPresent turns on and DoDismiss turns
 * off.
 */
using JALVOTIA.Core;
using UnityEngine;

namespace NewDmccAxCpt {
public class DmccAxCptTaskViewElements : CoreTaskViewElements {
		public Transform container;
	}
}
