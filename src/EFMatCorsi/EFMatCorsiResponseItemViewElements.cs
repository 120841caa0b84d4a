/*
 * Scene component holding one response block's container, button, label and integer index.
 */
using TMPro;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatCorsi
{
    public class EFMatCorsiResponseItemViewElements: MonoBehaviour, ITaskViewElements
    {
		public Transform container;
        public Button button;
        public TMP_Text label;
        public int index;
    }
}
