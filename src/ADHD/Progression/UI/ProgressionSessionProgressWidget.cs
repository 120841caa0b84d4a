/*
 * A view that shows session progress and exposes its button's clicks. ResetState shows 0 of 1,
 * SetProgress shows the given values, and AddButtonListener forwards clicks to the callback.
 */
using System;
using DorbeDex.Feedback;
using UnityEngine;
using UnityEngine.UI;

namespace ADHD.Progression.UI
{
    public class ProgressionSessionProgressWidget : MonoBehaviour
    {
        [SerializeField] private StatProgressView progressView;
        [SerializeField] private Button button;

        public void ResetState()
        {
            progressView.Init(0, 1);
        }

        public void AddButtonListener(Action callback)
        {
            button.onClick.AddListener(callback.Invoke);
        }

        public void SetProgress(int cur, int max)
        {
            progressView.Init(cur , max);
        }

    }
}
