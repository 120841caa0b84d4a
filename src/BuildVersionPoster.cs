using UnityEngine;
using TMPro;

[RequireComponent(typeof(TMP_Text))]
public class BuildVersionPoster : MonoBehaviour {
    /// <summary>
    /// When set, Start never writes the version, so the text keeps its prefab content.
    /// </summary>
    [SerializeField] private bool postOnDevBuildOnly;
    private TMP_Text text;
    // Use this for initialization
    void Awake() {
        text = GetComponent<TMP_Text>();
    }

    void Start() {

        // Determine if the build version should be posted
        if (!postOnDevBuildOnly) {
            text.text = BuildVersionInfo.GetBuildVersion();
        }
    }
}
