/*
 * Gives the Go/No-Go task view its ADHD look when Apply is called. Apply restyles the stimulus
 * prefab and layout the same way as the ACE skin. It hands the scene's response button to the
 * collectible group, and, if SetConfig supplied a SkinADHDConfig first, pins that button's parent
 * to a screen corner. It then hides the timer image, rule and misc image, and paints the plain
 * background only when no skinned background is active. It pushes the scores and all four arrows
 * 6000 units away and gives the left and right arrows a gradient material, filled type and
 * 400-unit width. SetConfig has to run before Apply for the corner placement to happen.
 */
using System;
using CoreSkin;
using UnityEngine;
using UnityEngine.UI;

namespace GoNoGo
{
public class SkinADHD : MonoBehaviour, ISkin
{
    public SkinType SkinType { get; } = SkinType.ADHD;

    [Header("Background Parameters")]
    public Color backgroundColor = new Color(0.7941177f, 0.7941177f, 0.7941177f);

    [SerializeField] public      GameObject                         controllerViewElements;
    /// <summary>
    /// Stays null until SetConfig runs; ApplySkinConfig does nothing while it is null.
    /// </summary>
    private                      SkinADHDConfig                     config;
    /// <summary>
    /// When present and reporting IsSkinned, it keeps Apply from overwriting the background image.
    /// </summary>
    [SerializeField] private     SkinnableComplexBackground         skinnedBackground;
    public                       UnityEngine.UI.Image               backgroundImageToReplace;
    public                       UnityEngine.Sprite                 backgroundImage;

    [Header("UI Element Parameters")]
    public GameObject errorsObject;
    public GameObject accuracyObject;
    public GameObject timerBarObject;
    public GameObject ruleObject;
    public GameObject miscImageObject;
    public GameObject timerImage;
    public Image      timerBar;
    /// <summary>
    /// Set as the material on the left and right arrow images.
    /// </summary>
    public Material   buttonGradient;

    [Header("Stimulus UI Parameters")]
    public Sprite     stimImage; 
    public GameObject stimLayoutGroupObject;

    [Header("Response UI Parameters")]
    public Sprite     leftArrow;
    public Sprite     rightArrow;
    public Sprite     topArrow;
    public Sprite     bottomArrow;
    public GameObject leftArrowObject;
    public GameObject rightArrowObject;
    public GameObject topArrowObject;
    public GameObject bottomArrowObject;
    public GameObject responseButton;

    [Header("Collectible Prefabs")] 
    public GoNoGoTaskViewCollectibleGroup      collectibleViewScript;
    private GoNoGoTaskViewCollectibleStim       collectibleStimPrefab;
    private GoNoGoTaskResponseViewButton        collectibleResponseViewButtonPrefab;

    private Vector3 offScreenVector;

    void Awake()
    {

    }

    /// <summary>
    /// AssignCollectiblePrefabs runs first because the next lines use collectibleStimPrefab.
    /// </summary>
    public void Apply()
    {

        AssignCollectiblePrefabs();

        float textScaling = 1.5f;
        collectibleStimPrefab.gameObject.transform.localScale = new Vector3(textScaling, textScaling); // Scales the text of the collectible.

        collectibleStimPrefab.shape.gameObject.SetActive(true);
        collectibleStimPrefab.glowVisual.gameObject.SetActive(false);

        HorizontalLayoutGroup stimLayoutGroup = stimLayoutGroupObject.GetComponent<HorizontalLayoutGroup>();
        stimLayoutGroup.padding.top = 0;
        stimLayoutGroup.childAlignment = TextAnchor.MiddleCenter;
        
        // Registers the scene responseButton with the collectible group before ApplySkinConfig
        // repositions that button's parent.
        SetCollectibleButton();
        
        // Unlike the ACE skin's 2000 units, this skin uses 6000, and all four arrows are moved by
        // it.
        offScreenVector = new Vector3(6000f, 0);

        ApplySkinConfig();
        
        timerImage.gameObject.SetActive(false);
        ruleObject.gameObject.SetActive(false);
        miscImageObject.gameObject.SetActive(false);
        
        responseButton.gameObject.SetActive(true);
        
        if (backgroundImageToReplace != null)
        {
            // The plain sprite and colour are applied when there is no skinned background, or
            // there is one that is not skinned.
            if (skinnedBackground == null || !skinnedBackground.IsSkinned)
            {
                backgroundImageToReplace.gameObject.SetActive(true);
                backgroundImageToReplace.sprite = backgroundImage;
                backgroundImageToReplace.color  = backgroundColor;
            }
        }

        leftArrowObject.GetComponent<UnityEngine.UI.Image>().sprite   = leftArrow;
        rightArrowObject.GetComponent<UnityEngine.UI.Image>().sprite  = rightArrow;
        topArrowObject.GetComponent<UnityEngine.UI.Image>().sprite    = topArrow;
        bottomArrowObject.GetComponent<UnityEngine.UI.Image>().sprite = bottomArrow;
        
        errorsObject.transform.position += offScreenVector;
        accuracyObject.transform.position += -offScreenVector;
        // Raised 350 units, 30 more than the ACE skin, and widened by 0.25 in x scale.
        timerBarObject.transform.position   += new Vector3(0, 350f);
        timerBarObject.transform.localScale += new Vector3(0.25f, 0);
        
        leftArrowObject.transform.position  += offScreenVector;
        rightArrowObject.transform.position += offScreenVector;
        topArrowObject.transform.position   += offScreenVector;
        bottomArrowObject.transform.position       += offScreenVector;
        rightArrowObject.GetComponent<Image>().material    =  buttonGradient;
        leftArrowObject.GetComponent<Image>().material    =  buttonGradient;
        // Filled type lets the Image draw only part of itself according to its fill amount.
        rightArrowObject.GetComponent<Image>().type        =  Image.Type.Filled;
        leftArrowObject.GetComponent<Image>().type        =  Image.Type.Filled;
        // sizeDelta is a struct copy, so the width is changed on the copy and written back; the
        // height is kept.
        var rightRectTransform = rightArrowObject.GetComponent<RectTransform>();
        var sizeDelta = rightRectTransform.sizeDelta;
        sizeDelta.x = 400f;
        rightArrowObject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
        var leftRectTransform = leftArrowObject.GetComponent<RectTransform>();
        var leftSizeDelta = leftRectTransform.sizeDelta;
        leftSizeDelta.x = 400f;
        leftArrowObject.GetComponent<RectTransform>().sizeDelta = leftSizeDelta;

        // White here, where the ACE skin uses green.
        timerBar.color = Color.white;
        leftArrowObject.GetComponent<Image>().color  = Color.white;
        rightArrowObject.GetComponent<Image>().color = Color.white;
        topArrowObject.GetComponent<Image>().color    = Color.white;
        bottomArrowObject.GetComponent<Image>().color = Color.white;
        
	}

	public TaskPattern.ITaskViewElements ControllerViewElements()
	{
		return controllerViewElements.GetComponent<TaskPattern.ITaskViewElements>();
	}

    #region - Collectibles -

    void AssignCollectiblePrefabs()
    {
        collectibleStimPrefab               = collectibleViewScript.viewCollectibleStimulusPrefab;
        collectibleResponseViewButtonPrefab = collectibleViewScript.collectibleButtonPrefab;
    }

    #endregion
    
    /// <summary>
    /// Throws InvalidCastException for any other ISkinConfig type. A null argument passes the cast
    /// and leaves config null, so no corner placement happens.
    /// </summary>
    public void SetConfig(Skin.ISkinConfig _config)
    {
        config = (SkinADHDConfig)_config;
    }
    /// <summary>
    /// Pins both anchors to one corner and sets anchoredPosition from that corner. Half the
    /// parent's size is added to each offset, so with a centred pivot the offset is the gap from
    /// the corner to the button's edge. For example, offsets 20 and 30 with a 200x100 size give 120
    /// and 80, and TopRight yields (-120, -80).
    /// </summary>
    private void ApplySkinConfig()
    {
        if (config == null)
        {
            return;
        }

        // The parent of responseButton is the rectangle that gets moved, not the button itself.
        var rightButtonTransform = responseButton.transform.parent.GetComponent<RectTransform>();
        var horizontalPosition = config.HorizontalOffset + rightButtonTransform.sizeDelta.x / 2;
        var verticalPosition = config.VerticalOffset + rightButtonTransform.sizeDelta.y / 2;
        // Right corners negate x and top corners negate y, so positive offsets always point into
        // the screen. A Corner value outside the four cases leaves the transform untouched.
        switch (config.AnchorCorner)
        {
            case SkinADHDConfig.Corner.TopLeft:
                rightButtonTransform.anchorMax = new Vector2( 0, 1 );
                rightButtonTransform.anchorMin = new Vector2( 0, 1 );
                rightButtonTransform.anchoredPosition = new Vector2( horizontalPosition, -verticalPosition );
                break;
            case SkinADHDConfig.Corner.TopRight:
                rightButtonTransform.anchorMax = new Vector2( 1, 1 );
                rightButtonTransform.anchorMin = new Vector2( 1, 1 );
                rightButtonTransform.anchoredPosition = new Vector2( -horizontalPosition, -verticalPosition );
                break;
            case SkinADHDConfig.Corner.BottomLeft:
                rightButtonTransform.anchorMax = new Vector2( 0, 0 );
                rightButtonTransform.anchorMin = new Vector2( 0, 0 );
                rightButtonTransform.anchoredPosition = new Vector2( horizontalPosition, verticalPosition );
                break;
            case SkinADHDConfig.Corner.BottomRight:
                rightButtonTransform.anchorMax = new Vector2( 1, 0 );
                rightButtonTransform.anchorMin = new Vector2( 1, 0 );
                rightButtonTransform.anchoredPosition = new Vector2( -horizontalPosition, verticalPosition );
                break;
        }
    }
    
    /// <summary>
    /// Throws if collectibleViewScript is unassigned; passes null if responseButton lacks the
    /// component.
    /// </summary>
    private void SetCollectibleButton() 
    {
        collectibleViewScript.SetResponseButton(responseButton.GetComponent<GoNoGoTaskResponseViewButton>());
    }

}
}
