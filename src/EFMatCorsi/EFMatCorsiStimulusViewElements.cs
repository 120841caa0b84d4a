/*
 * Scene references for the stimulus screen: the container, indicators, title, rotation canvas, the
 * block elements paired by index with itemConfigs, and the distractor view with its congruency
 * image set.
 */
using System.Collections.Generic;
using TMPro;
using EFMatCorsiDistractor;
using TaskPattern;
using UnityEngine;
using EFMat;

namespace EFMatCorsi
{
    public class EFMatCorsiStimulusViewElements: MonoBehaviour, ITaskViewElements
    {
        public Transform container;
		public GameObject practiceIndicator;
		public GameObject watchIndicator;
		public TMP_Text title;
		public GameObject backgroundImage;
		public Transform rotationContainer;
		public List<EFMatCorsiStimulusItemViewElements> stims;
		public EFMatCorsiDistractorStimulusViewElements complexStimulusView;
		public EFMatCongruencyStimulusSet congruencyStimulusSet;
	}
}
