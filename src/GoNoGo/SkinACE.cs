/*
 * Gives the Go/No-Go task view its ACE look when Apply is called. Apply first copies the stimulus
 * and button prefab references from the collectible group, then restyles the stimulus prefab and
 * the stimulus layout. It hides the timer-adjacent rule and misc images, moves the score displays
 * and three of the four arrows away by a fixed offset, and leaves the right arrow on screen.
 * Finally it places and sizes the response buttons from the arrows' rectangles. Every move adds to
 * the current position or scale, so calling Apply twice shifts each element twice.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace GoNoGo
{
	public class SkinACE : MonoBehaviour, ISkin
	{
		/// <summary>
		/// Fixed to ACE at construction and has no setter.
		/// </summary>
		public SkinType SkinType { get; } = SkinType.ACE;

		[Header("Background Parameters")]
		public Color backgroundColor = new Color(0.2941177f, 0.2941177f, 0.2941177f);
		
		[SerializeField] public GameObject             controllerViewElements;
		public                  UnityEngine.UI.Image    backgroundImageToReplace;
		public                  UnityEngine.Sprite      backgroundImage;
		
		[Header("UI Element Parameters")]
		public GameObject errorsObject;
		public GameObject accuracyObject;
		public GameObject timerBarObject;
		public GameObject ruleObject;
		public GameObject miscImageObject;
		public GameObject timerImage;
		public UnityEngine.UI.Image timerBar;
		
		[Header("Stimulus UI Parameters")]
		public GameObject stimLayoutGroupObject;
		
		[Header("Response UI Parameters")]
		public UnityEngine.Sprite leftArrow;
		public UnityEngine.Sprite rightArrow;
		public UnityEngine.Sprite topArrow;
		public UnityEngine.Sprite bottomArrow;
		public GameObject leftArrowObject;
		public GameObject rightArrowObject;
		public GameObject topArrowObject;
		public GameObject bottomArrowObject;
		
		public GameObject                                            responseButtonContainer;
		public GameObject                                            responseButton;
		
		public GameObject                                            leftResponseButtonContainer;
		public GameObject                                            leftResponseButton;
		public Sprite                                                responseButtonImage;


		[Header("Collectible Prefabs")]
		public                   GoNoGoTaskViewCollectibleGroup      collectibleViewScript;
		private                  GoNoGoTaskViewCollectibleStim       collectibleStimPrefab;
		private                  GoNoGoTaskResponseViewButton        collectibleResponseViewButtonPrefab;
		
		/// <summary>
		/// Set in Apply to 2000 units along x, which is far enough to push elements out of view.
		/// </summary>
		private                  Vector3                             offScreenVector;

		void Awake()
		{
			
			
		}

		/// <summary>
		/// AssignCollectiblePrefabs must run first, because collectibleStimPrefab and
		/// collectibleResponseViewButtonPrefab stay null until it copies them from
		/// collectibleViewScript.
		/// </summary>
		public void Apply()
		{

			AssignCollectiblePrefabs();

			float textScaling = 1.5f;
			// The two-argument Vector3 constructor sets z to 0, so the scale becomes (1.5, 1.5,
			// 0).
			collectibleStimPrefab.gameObject.transform.localScale = new Vector3(textScaling, textScaling); // Scales the text of the collectible.
			
			collectibleStimPrefab.shape.gameObject.SetActive(true);
			collectibleStimPrefab.glowVisual.gameObject.SetActive(false);

			// With zero top padding and MiddleCenter alignment, stimuli sit centred in the row
			// instead of being pushed down.
			HorizontalLayoutGroup stimLayoutGroup = stimLayoutGroupObject.GetComponent<HorizontalLayoutGroup>();
			stimLayoutGroup.padding.top = 0;
			stimLayoutGroup.childAlignment = TextAnchor.MiddleCenter;
			
			// Errors are moved by +2000 on x and accuracy by -2000, so the two score displays
			// leave on opposite sides.
			offScreenVector = new Vector3(2000f, 0);
			
			timerImage.gameObject.SetActive(true);
			ruleObject.gameObject.SetActive(false);
			miscImageObject.gameObject.SetActive(false);
			if (backgroundImageToReplace != null)
			{
				backgroundImageToReplace.gameObject.SetActive(true);
				backgroundImageToReplace.sprite = backgroundImage;
				backgroundImageToReplace.color = backgroundColor;
			}
			leftArrowObject.GetComponent<UnityEngine.UI.Image>().sprite = leftArrow;
			rightArrowObject.GetComponent<UnityEngine.UI.Image>().sprite = rightArrow;
			topArrowObject.GetComponent<UnityEngine.UI.Image>().sprite = topArrow;
			bottomArrowObject.GetComponent<UnityEngine.UI.Image>().sprite = bottomArrow;
			
			// These are world-space offsets added to the current layout, not absolute placements.
			errorsObject.transform.position          += offScreenVector;
			accuracyObject.transform.position        += -offScreenVector;
			timerBarObject.transform.position        += new Vector3(0, 320f);
			// Adds 0.25 to the x scale only, so a bar at scale 1 becomes 1.25 wide.
			timerBarObject.transform.localScale      += new Vector3(0.25f, 0);
			leftArrowObject.transform.position += offScreenVector;
			// The right arrow is the only arrow left in view, shifted 600 right and 150 down from
			// where it was.
			rightArrowObject.transform.position += new Vector3(600f, -150f);
			topArrowObject.transform.position        += offScreenVector;
			bottomArrowObject.transform.position     += offScreenVector;
			
			timerBar.color = Color.green;
			leftArrowObject.GetComponent<Image>().color  = Color.white;
			rightArrowObject.GetComponent<Image>().color = Color.white;
			topArrowObject.GetComponent<Image>().color    = Color.white;
			bottomArrowObject.GetComponent<Image>().color = Color.white;
			
			//collectible button
			collectibleResponseViewButtonPrefab.GetComponent<Image>().color = new Color( 0, 0, 0, 0 );
			
			// This reads the right arrow's position after its shift above, so the two steps must
			// keep this order. The container's size is taken from the left arrow.
			responseButtonContainer.GetComponent<RectTransform>().position = rightArrowObject.GetComponent<RectTransform>().position;
			responseButtonContainer.GetComponent<RectTransform>().sizeDelta = leftArrowObject.GetComponent<RectTransform>().sizeDelta;
			responseButton.gameObject.SetActive(true);
			responseButton.GetComponent<Image>().sprite = responseButtonImage;
			// Clearing the material makes the Image render with Unity's default UI material.
			responseButton.GetComponent<Image>().material = null;
			
			// The left container gets only a size here; its position is left as laid out.
			leftResponseButtonContainer.GetComponent<RectTransform>().sizeDelta = leftArrowObject.GetComponent<RectTransform>().sizeDelta;
			leftResponseButton.gameObject.SetActive(true);
			leftResponseButton.GetComponent<Image>().sprite = responseButtonImage;
			leftResponseButton.GetComponent<Image>().material = null;
			
		}

		/// <summary>
		/// Returns null if controllerViewElements has no component implementing ITaskViewElements.
		/// </summary>
		public TaskPattern.ITaskViewElements ControllerViewElements()
		{
			return controllerViewElements.GetComponent<TaskPattern.ITaskViewElements>();
		}
		

		#region - Collectibles -

		/// <summary>
		/// Both fields must be filled before Apply touches the prefabs.
		/// </summary>
		void AssignCollectiblePrefabs()
		{
			collectibleStimPrefab               = collectibleViewScript.viewCollectibleStimulusPrefab;
			collectibleResponseViewButtonPrefab = collectibleViewScript.collectibleButtonPrefab;
		}

		#endregion
			
	}
}
