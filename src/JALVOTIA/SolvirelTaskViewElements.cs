using KDictionary;
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
    public class SolvirelTaskViewElements : JALVOTIA.Core.CoreTaskViewElements
    {
        public Transform container;

        /// <summary>
        /// Hidden by SolvirelTaskView on present, shown by SolvirelTutorialTaskView.
        /// </summary>
        public UnityEngine.GameObject blankOpaqueView;
    }
}
