/*
 * Tutorial activity for the flanker task that creates the flanker tutorial view and plays it,
 * logging when playback starts.
 */
using EFMat;
using TaskPattern;
using UnityEngine;
using CoreGame;
using LeafShared;

namespace EFMatFlanker
{
    public class EFMatFlankerTutorialActivity : EFMatTutorialActivity
    {
        #region EFMat.EFMatTutorialActivity
        protected override void PlayTutorial()
        {
            Debug.Log("[EFMatFlankerTutorialActivity] PlayTutorial\n");

            _tutorialView.Play();
        }

        protected override EFMatTutorialView CreateTutorialView()
        {
            return new EFMatFlankerTutorialView();
        }
        #endregion
    }
}
