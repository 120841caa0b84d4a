using UnityEngine;

/// <summary>
/// The on-screen gaze marker. The main circle follows the averaged gaze point; the secondary
/// circle is a second ring around it. activeColor is the marker's colour while it is shown.
/// </summary>
public class EyeTrackerBox : MonoBehaviour
{
    public GameObject mainTrackerCircle;
    public GameObject secondaryTrackerCircle;
    public Color activeColor = Color.white;

    public void ActivateBox()
    {
        mainTrackerCircle.SetActive(true);
    }

    public void DeactivateBox()
    {
        mainTrackerCircle.SetActive(false);
    }

    /// <summary>
    /// The point is on the display area, from (0,0) at the top left to (1,1) at the bottom right.
    /// </summary>
    public void UpdateTrackerBoxPosition(Vector2 displayAreaPoint)
    {
        mainTrackerCircle.transform.position = new Vector3(
            displayAreaPoint.x * Screen.width,
            (1f - displayAreaPoint.y) * Screen.height,
            mainTrackerCircle.transform.position.z);
    }
}
