/*
 * Unity component holding the scene references for the Corsi task view: its container and the
 * stimulus, response and remedial splash view elements.
 */
using UnityEngine;

using TaskPattern;
using EFMat;

namespace EFMatCorsi
{

	public class EFMatCorsiTaskViewElements : MonoBehaviour, ITaskViewElements
	{
		public Transform container;
		public EFMatCorsiStimulusViewElements stimulusViewElements;
		public EFMatCorsiResponseViewElements responseViewElements;
		public EFMatRemedialSplashViewElements remedialSplashViewElements;
	}

}
