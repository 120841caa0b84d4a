using System;
using CoreTP;
using Cysharp.Threading.Tasks;
using UnityEngine;

using KDictionary;

namespace JALVOTIA
{
    /*
     * The idea of this class is to combine several groups of views in the same place, and display them sequentially.
     * For example, bring the compound view for task, full of controls, screens that instruct about the task, etc.
     */
    public class JalvotiaTutorialTros : CoreTaskTros
    {
        protected bool _isDone;

        protected JalvotiaTutorialScreenView _view;

        protected TutorialElementsProvider _elementsProvider;

        protected int _currentTutorialIndex;

        /// <summary>
        /// Null if Config is not a JalvotiaTutorialsTrosConfig.
        /// </summary>
        protected JalvotiaTutorialsTrosConfig _config => Config as JalvotiaTutorialsTrosConfig;

        /// <summary>
        /// Waits, polling every frame, until ShowNext runs past the last tutorial key.
        /// </summary>
        protected override async UniTask<bool> DoBeginIntro()
        {
            _isDone = false;
            StartSequence();
            await UniTask.WaitUntil(() => _isDone);
            return false;
        }

        private void SetElementsProvider()
        {
            if (_elementsProvider != null)
            {
                return;
            }
            // Looked up once by name and cached; later sequences reuse the same provider.
            _elementsProvider = GameObject.Find(_config.elementsProviderName)?.GetComponent<TutorialElementsProvider>();
        }

        protected void CreateView()
        {
            if (_view == null)
            {
                _view = new JalvotiaTutorialScreenView();
            }
            _view.SetDefaultTapHandler(Tapped);
        }

        protected void StartSequence()
        {
            SetElementsProvider();
            CreateView();
            // Starts at -1 so the first ShowNext dismisses nothing and shows index 0.
            _currentTutorialIndex = -1;
            ShowNext();
        }

        protected void ShowNext()
        {
            if (_currentTutorialIndex >= 0)
            {
                _view.Dismiss();
            }
            _currentTutorialIndex++;
            // An empty key list finishes at once without presenting any screen.
            if (_currentTutorialIndex >= _config.tutorialKeys.Length)
            {
                _isDone = true;
                return;
            }
            _view.SetElements(_elementsProvider.ElementsWithKey(_config.tutorialKeys[_currentTutorialIndex]));
            _view.SetDefaultTapHandler(Tapped);
            _view.Present();
        }

        //Control what happens when complete a trial
        public void Tapped(object obj, int index)
        {
            // Any tap advances one screen; sender and index are ignored.
            this.ShowNext();
        }
    }
}
