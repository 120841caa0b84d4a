/*
 * Holds inspector references for a user row, with no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserButton : MonoBehaviour {

    public Button userButton;
    public Text userText;
    public Button deleteButton;
    public GameObject deleteButtonFrame;
}
