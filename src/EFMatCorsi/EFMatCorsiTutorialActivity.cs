/*
 * Plays the Corsi tutorial by calling Play on its tutorial view. That view is created as an
 * EFMatCorsiTutorialView by the factory override.
 */
using EFMat;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatCorsi
{
   public class EFMatCorsiTutorialActivity : EFMatTutorialActivity
   {

      protected override void PlayTutorial()
      {
         Debug.Log("[EFMatCorsiTutorialActivity] PlayTutorial\n");
         _tutorialView.Play();
      }

      protected override EFMatTutorialView CreateTutorialView()
      {
         return new EFMatCorsiTutorialView();
      }
   }
}
