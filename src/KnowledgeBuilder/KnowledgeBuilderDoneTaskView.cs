/*
 * Shows the end-of-task screen with a quit button. Present activates the container and wires the
 * button; a tap notifies the optional delegate, unhooks the button and advances the battery stage
 * through BatteryManager.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
namespace KnowledgeBuilder
{
    public class KBDoneTaskViewElements : MonoBehaviour
    {        
        public Transform container;
        public TMP_Text doneText;
        public Button quitButton;
        
    }

    public class KBDoneTaskView
    {
        public IKBDoneTaskViewDelegate viewDelegate;       
        private KBDoneTaskViewElements _elements;

        public void Present(KBDoneTaskViewElements properties){
            _elements = properties;
            _elements.container.gameObject.SetActive(true);
            _elements.doneText.text = properties.doneText.text;            
            AddListeners();


        
        }

        void AddListeners()
        {
            // Clearing first keeps repeated Present calls from stacking handlers, so one tap fires
            // TappedDone once.
            RemoveListeners();           
            _elements.quitButton.onClick.AddListener(TappedDone);
        }

        void RemoveListeners()
        {
            _elements.quitButton.onClick.RemoveAllListeners();
        }

        public void Dismiss(){
            RemoveListeners();            
            // Hides the elements' own game object, not the container that Present activated.
            _elements.gameObject.SetActive(false);
        }
        public void TappedDone(){
            viewDelegate?.DoneSelected();
            // Unhooking after the first tap stops a second tap from advancing the stage again.
            RemoveListeners();
            BatteryManager.AdvanceBatteryStage();

        }

        public void ChangeDoneText(string doneText){
            _elements.doneText.text = doneText;
        }        


    }
}
