/*
 * Serializable record holding a prefab-membership flag and a delay, associated with a
 * StyledViewportSender component.
 */
using CoreTutorial;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CoreStyle {

    [Serializable]
    public class StyledViewportSenderData {
        public bool isPartOfPrefab;
        public float delay;
        public StyledViewportSenderData(StyledViewportSender component) {
        }
    }
}
