/*
 * Scene references for the response view: the two answer slots, the drag responder, and the curves
 * that shape swap motion.
 */
using DG.Tweening;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace PolyRules
{
    public class PolyRulesTaskResponseViewElements : GeneralTaskResponseViewElements
    {
        public PolyRulesTaskResponseItemView ResponseView1;
        public PolyRulesTaskResponseItemView ResponseView2;

        public Draggable DraggableResponder;

        /// <summary>
        /// The ease curve maps time to horizontal progress, and the height curve's output scales
        /// the arc lift.
        /// </summary>
        public AnimationCurve SwapEaseCurve;
        public AnimationCurve SwapHeightCurve;
        
        void Awake()
        {
            // The container starts hidden until the view's DoPresent activates it.
            container.gameObject.SetActive(false);
        }
    }
}
