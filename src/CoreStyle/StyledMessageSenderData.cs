/*
 * Snapshots a StyledMessageSender's delay, copied from the component in the constructor.
 * isPartOfPrefab stays false.
 */
using UnityEngine;
using TMPro;
using CoreStyle;
using CoreTutorial;
using DG.Tweening;

namespace CoreStyle
{
    [System.Serializable]
    public class StyledMessageSenderData
    {
        public bool isPartOfPrefab;
        public float delay;

        public StyledMessageSenderData(StyledMessageSender component)
        {
            delay = component.delay;
        }
    }
}
