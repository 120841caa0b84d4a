using System.Collections.Generic;
using CoreStyle;
using CoreTP;
using CoreTro;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace CoreTutorial
{
    /// <summary>
    /// What the tutorial intro shows: the tutorial root in the scene, the resource set (and image
    /// sets) it is built from, an image that replaces the set's images, and whether the screens
    /// meant for wrong answers are shown too.
    /// </summary>
    public class CoreTutorialTroConfig : ICoreTaskTrosConfig
    {
        public bool showIncorrectAnswers;
        public string resourceSetId;
        public string imageSetProviderId;

        public Downloadable.DownloadableImageFile troImageOverride;
        public ImageFitterOptions imageFitterOptions;

        public CoreTutorialTaskConfig.TutorialID tutorialID;
        public TutorialRoot tutorialRoot;
        public List<(string, string)> sharedImageData;
        public Downloadable.DownloadableAssetBundle sharedImagesBundle;

        /// <summary>The keys the task's tutorial sequences are named by.</summary>
        public string[] tutorialKeys;
    }

    /// <summary>
    /// A tutorial task's content as its intro: the root is built from its resource set, then its
    /// screens are shown one at a time in order. Each screen plays its elements and stays until
    /// it is tapped (any key or click), or, when it auto-advances, for its delay; a screen that
    /// waits for the task first runs the task sequence it names. The outro shows nothing.
    /// </summary>
    public class CoreTutorialTros : CoreTaskTros
    {
        private CoreTutorialTroConfig _config => Config as CoreTutorialTroConfig;

        protected override async UniTask<bool> DoBeginIntro()
        {
            TutorialRoot root = _config?.tutorialRoot;
            if (root == null)
            {
                Debug.LogError("[CoreTutorialTros] No tutorial root to show.");
                return false;
            }

            ConfigureRoot(root);
            root.Init();
            root.ApplyContent();

            foreach (StyledScreenViewElements screen in root.screenViewElements)
            {
                StyledScreen styledScreen = screen.GetComponent<StyledScreen>();
                if (styledScreen != null && styledScreen.incorrectAnswerScreen && !_config.showIncorrectAnswers)
                    continue;

                screen.gameObject.SetActive(true);
                root.PrepareElementsForPlay();
                root.PlayElements();
                await WaitForScreen(root, styledScreen);
                screen.gameObject.SetActive(false);
            }

            return false;
        }

        private void ConfigureRoot(TutorialRoot root)
        {
            if (!string.IsNullOrEmpty(_config.resourceSetId))
                root.resourceSetId = _config.resourceSetId;
            if (!string.IsNullOrEmpty(_config.imageSetProviderId))
                root.imageSetProviderId = _config.imageSetProviderId;

            root.troImageOverride = _config.troImageOverride;
            root.fitterOptions = _config.imageFitterOptions;
            root.sharedImageData = _config.sharedImageData;
            root.sharedImagesBundle = _config.sharedImagesBundle;
        }

        private async UniTask WaitForScreen(TutorialRoot root, StyledScreen screen)
        {
            // A frame passes first, so the tap that closed the last screen does not close this one.
            await UniTask.NextFrame();

            if (screen != null && screen.waitForTask && root.parallelTutorialCoordinator != null)
            {
                bool taskDone = false;
                root.parallelTutorialCoordinator.EventQueue.RunSequence(screen.waitForTaskSequenceId, () => taskDone = true);
                await UniTask.WaitUntil(() => taskDone);
            }

            if (screen != null && screen.autoAdvance)
            {
                await UniTask.WaitForSeconds(screen.autoAdvanceDelay);
                return;
            }

            await UniTask.WaitUntil(() => Input.anyKeyDown || Input.GetMouseButtonDown(0));
        }
    }
}
