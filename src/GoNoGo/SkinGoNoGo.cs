/*
 * Gives the Go/No-Go task view its default look. Apply shows the errors, accuracy, rule and misc
 * image objects and hides the replaceable background image when one is assigned. It also sets the
 * stimulus prefab's scale to (1, 1, 0), which replaces the 1.5 scale set by the other skins. It
 * moves no element, so offsets added by another skin's Apply stay in place. ControllerViewElements
 * returns the ITaskViewElements component from the assigned object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GoNoGo
{
public class SkinGoNoGo : MonoBehaviour, ISkin
{
    public SkinType SkinType { get; } = SkinType.GoNoGo;

    [Header("Background Parameters")]
    public Color backgroundColor = new Color(0.2941177f, 0.2941177f, 0.2941177f);

    [SerializeField] public GameObject controllerViewElements;
    public UnityEngine.UI.Image backgroundImageToReplace;
    public UnityEngine.Sprite backgroundImage;

    [Header("UI Element Parameters")]
    public GameObject errorsObject;
    public GameObject accuracyObject;
    public GameObject ruleObject;
    public GameObject miscImageObject;

    [Header("Collectible Prefabs")]
    public GoNoGoTaskViewCollectibleGroup collectibleViewScript;
    private GoNoGoTaskViewCollectibleStim collectibleStimPrefab;
    private GoNoGoTaskResponseViewButton collectibleResponseViewButtonPrefab;

    public void Apply()
    {
        // Needed before the scale change below, which uses collectibleStimPrefab.
        AssignCollectiblePrefabs();

        errorsObject.gameObject.SetActive(true);
        accuracyObject.gameObject.SetActive(true);
        ruleObject.gameObject.SetActive(true);
        miscImageObject.gameObject.SetActive(true);
        // Hidden so that the task view's own background shows instead.
        if (backgroundImageToReplace != null)
        {
            backgroundImageToReplace.gameObject.SetActive(false);
        }
        
        // The two-argument constructor leaves z at 0.
        collectibleStimPrefab.gameObject.transform.localScale = new Vector3(1f, 1f);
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

}
}
