/*
 * Passes the keyboard input component to response views, with key labels off by default.
 */
using UnityEngine;
using TaskPattern;

namespace JALVOTIA.Core
{
    public class NewGeneralTaskResponseKeyboardInputConfig : ITaskResponseViewKeyboardInputConfig
    {
        public NewGeneralTaskResponseKeyboardInput keyboardInputObject;
        public bool keyLabelsEnabled = false;
    }
}
