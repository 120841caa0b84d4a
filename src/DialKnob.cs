using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The draggable knob of a TaskDial. A drag around the knob's centre turns the dial: clockwise
/// gives a positive angle. GetDeltaAngle hands the degrees turned since its last call.
/// </summary>
public class DialKnob : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    TaskDial dial;
    double pendingAngle;

    public void Initialize(TaskDial dial)
    {
        this.dial = dial;
        pendingAngle = 0;
    }

    public double GetDeltaAngle()
    {
        double delta = pendingAngle;
        pendingAngle = 0;
        return delta;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        pendingAngle = 0;
        dial?.NotifyDraggingStarted();
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 center = RectTransformUtility.WorldToScreenPoint(null, transform.position);
        Vector2 from = eventData.position - eventData.delta - center;
        Vector2 to = eventData.position - center;
        if (from.sqrMagnitude == 0f || to.sqrMagnitude == 0f)
            return;

        // Screen y points up, so a clockwise turn lowers the atan2 angle.
        double turn = (System.Math.Atan2(from.y, from.x) - System.Math.Atan2(to.y, to.x)) * 180 / System.Math.PI;
        if (turn > 180) turn -= 360;
        else if (turn < -180) turn += 360;
        pendingAngle += turn;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dial?.NotifyDraggingStopped();
    }
}
