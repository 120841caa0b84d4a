/*
 * Scene references that GoNoGoTaskResponseView uses. The right button is only shown or hidden; it
 * gets no click listener in that view.
 */
using NewMuri;
using TaskPattern;
using UnityEngine.UI;

namespace GoNoGo {
    public class GoNoGoTaskResponseViewElements : GeneralTaskResponseViewElements {
        public GoNoGoTaskViewCollectibleGroup CollectibleGroup;
        public GoNoGoTaskViewNavGroup NavGroup;

        public MuriFeedbackViewElements feedbackElements;

        // Different Button Layouts
        public Button rightResponseButton;
        public Button leftResponseButton;
    }
}
