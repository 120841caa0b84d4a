/*
 * Scene reference to the container that MuriMultiTaskView shows and hides.
 */
using UnityEngine;
using JALVOTIA.Core;

namespace NewMuriMulti {
  public class MuriMultiTaskViewElements: CoreTaskViewElements {
    public Transform container;
  }
}
