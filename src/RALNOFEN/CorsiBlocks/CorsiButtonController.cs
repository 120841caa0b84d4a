using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace RALNOFEN.CorsiBlocks
{
    /// <summary>
    /// One Corsi block (on the block's button): the block graphic, or an animal that pops up out
    /// of it (a dog, a monkey or a gopher), or in Sequencing Corsi an anonymous cover that hides
    /// which animal sits there until it is revealed.
    /// </summary>
    public class CorsiButtonController : MonoBehaviour
    {
        public enum StimulusType
        {
            Block = 0,
            Dog,
            Monkey,
            Gopher
        }

        [SerializeField]
        private GameObject animalGroup;
        [SerializeField]
        private Image dogImage, monkeyImage, gopherImage, anonymousImage;
        [SerializeField]
        private Color cueColor = Color.yellow;
        /// <summary>
        /// How long a cue holds the block lit or the animal up, in seconds.
        /// </summary>
        [SerializeField]
        private float cueTime = 1.0f;

        public int ButtonID { get; private set; }

        public StimulusType CurrentAnimalType { get; private set; } = StimulusType.Block;

        /// <summary>
        /// Whether the animal is up (shown) rather than down in its hole.
        /// </summary>
        public bool IsUp { get; private set; }

        public bool IsAnonymous { get; private set; }

        private Coroutine cue;

        public void SetButtonID(int buttonID) => ButtonID = buttonID;

        public void SetAnimalType(StimulusType type)
        {
            CurrentAnimalType = type;
            ShowAnimal();
        }

        /// <summary>
        /// Blocks only: the animals are not shown.
        /// </summary>
        public void HideCorsiAnimalGroup()
        {
            animalGroup.SetActive(false);
        }

        public void ActivateGopher()
        {
            animalGroup.SetActive(true);
            SetAnimalType(StimulusType.Gopher);
        }

        public void ActivateDogAndMonkey()
        {
            animalGroup.SetActive(true);
            SetAnimalType(StimulusType.Dog);
        }

        public void ActivateDogAndGopher()
        {
            animalGroup.SetActive(true);
            SetAnimalType(StimulusType.Dog);
        }

        public void GoUp()
        {
            IsUp = true;
            ShowAnimal();
        }

        public void GoDown()
        {
            IsUp = false;
            ShowAnimal();
        }

        /// <summary>
        /// The animal pops up, stays for the cue time and goes down again.
        /// </summary>
        public void GoUpThenGoDown()
        {
            StartCue(UpThenDown());
        }

        /// <summary>
        /// The block lights up in the cue colour for the cue time.
        /// </summary>
        public void WholeBlockCue()
        {
            StartCue(LightBlock());
        }

        /// <summary>
        /// Covers the animal, so its kind can't be told.
        /// </summary>
        public void MakeAnonymous()
        {
            IsAnonymous = true;
            ShowAnimal();
        }

        /// <summary>
        /// Lifts the cover and shows the animal.
        /// </summary>
        public void RevealAnonymous()
        {
            IsAnonymous = false;
            IsUp = true;
            ShowAnimal();
        }

        private void StartCue(IEnumerator routine)
        {
            if (cue != null) StopCoroutine(cue);
            cue = StartCoroutine(routine);
        }

        private IEnumerator UpThenDown()
        {
            GoUp();
            yield return new WaitForSeconds(cueTime);
            GoDown();
            cue = null;
        }

        private IEnumerator LightBlock()
        {
            Image block = GetComponent<Button>().image;
            Color color = block.color;
            block.color = cueColor;
            yield return new WaitForSeconds(cueTime);
            block.color = color;
            cue = null;
        }

        private void ShowAnimal()
        {
            bool animal = CurrentAnimalType != StimulusType.Block;
            dogImage.gameObject.SetActive(animal && IsUp && !IsAnonymous && CurrentAnimalType == StimulusType.Dog);
            monkeyImage.gameObject.SetActive(animal && IsUp && !IsAnonymous && CurrentAnimalType == StimulusType.Monkey);
            gopherImage.gameObject.SetActive(animal && IsUp && !IsAnonymous && CurrentAnimalType == StimulusType.Gopher);
            anonymousImage.gameObject.SetActive(animal && IsAnonymous);
        }
    }
}
