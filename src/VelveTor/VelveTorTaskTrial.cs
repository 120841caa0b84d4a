using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using TaskPattern;
using Newtonsoft.Json;
using JALVOTIA.Core;
using JALVOTIA;

namespace VelveTor
{
    public class VelveTorTaskTrial : SquaredTaskTrial
    {
        /// <summary>
        /// Set on each trial by NextTrial from the task config's KeyboardConfig.
        /// </summary>
        public NewGeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
    }
}
