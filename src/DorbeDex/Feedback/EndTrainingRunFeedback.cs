using TMPro;
using UnityEngine;

namespace DorbeDex.Feedback {
    /// <summary>
    /// The panel at the end of a training run, titled with the training's name, which each
    /// training's panel gives.
    /// </summary>
    public abstract class EndTrainingRunFeedback : MonoBehaviour {
        [SerializeField] protected TextMeshProUGUI titleText;

        protected string trainingName = "";

        protected abstract void SetTrainingName();

        protected virtual void OnEnable() {
            SetTrainingName();
            titleText.text = trainingName;
        }
    }
}
