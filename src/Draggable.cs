/*
 * Lets a UI graphic be dragged by the pointer and snapped back afterward. OnBeginDrag records
 * where the pointer grabbed it, and OnDrag keeps that grab point under the mouse. OnEndDrag
 * reports the local drop position to the callback set by InitializeDraggable, then restores the
 * home location captured in Awake or set later.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
public class Draggable : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    /// <summary>
    /// Screen-space gap between the mouse and the object's position at drag start, so the object
    /// doesn't jump to centre itself on the pointer.
    /// </summary>
    Vector3 offset;
    /// <summary>
    /// Where the object returns after every drag; each snap back uses localPosition.
    /// </summary>
    Vector3 homeLocation;
    Action<Vector2> dropAction;

    void Awake()
    {
        UpdateHomeLocation();
    }

    public void InitializeDraggable(Action<Vector2> dropAction)
    {
        this.dropAction = dropAction;
    }

    public void RemoveListener()
    {
        dropAction = null;
    }

    public void UpdateHomeLocation()
    {
        homeLocation = transform.localPosition;
    }

    public void SetHomeLocation(Vector3 newLocation)
    {
        homeLocation = newLocation;
    }

    public Vector3 GetHomeLocation()
    {
        return homeLocation;
    }

    public Vector3 ReturnToHomeLocation()
    {
        return transform.localPosition = homeLocation;
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        transform.position = Input.mousePosition - offset;
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        // The drop is reported before the snap back, and the Vector3 is passed as a Vector2, so z
        // is dropped.
        dropAction?.Invoke(transform.localPosition);
        
        transform.localPosition = homeLocation;
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        offset = Input.mousePosition - transform.position;
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
    }
}
