/*
 * Shows the rules text from the item config when presented and returns false so that presentation
 * finishes at once. ShowElement and HideElement do nothing, and every sequence event is logged and
 * passed on as a tutorial action.
 */
using CoreSequence;
using TaskPattern;
using UnityEngine;

namespace GoNoGo {
    public class GoNoGoTaskStimulusView : GeneralTaskView {
        private GoNoGoTaskStimulusViewElements _elements => Elements as GoNoGoTaskStimulusViewElements;
        private GoNoGoTaskStimulusViewConfig _config => Config as GoNoGoTaskStimulusViewConfig;

        protected override bool DoPresent() {
            _elements.Container.gameObject.SetActive(true);
            _elements.RulesText.text = _config.ItemConfig.GetRuleText();
            return false;
        }

        public override void ShowElement(string key, object content = null) {
        }

        public override void HideElement(string key) {
        }

        public override void HandleSequenceEvent(ISequenceEvent e) {
            Debug.Log(e.Id);

            switch (e.Id) {
                default:
                    TaskEventManager.Instance.TriggerEvent(TaskEvent.DoTutorialAction, e.Id);
                    break;
            }
        }
    }
}
