/*
 * Lets a scene object be dragged with the mouse across a plane facing the camera, tracking the
 * collider it overlaps and calling optional begin, drag and end callbacks. Init records the
 * starting position once and leaves dragging off until EnableDrag(true). Cancel turns dragging
 * off, moves the object home and clears the overlap. Unity's OnMouse and OnTrigger messages drive
 * the rest, and each mouse handler does nothing while dragging is disabled.
 */
using System;
using UnityEngine;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseItemDragAndDropper : MonoBehaviour
    {
        private Vector3 mousePositionOffset;
        private System.Action _beginDragAction;
        private System.Action _dragAction;
        private System.Action _endDragAction;
        private bool _canDrag;
        private bool _taskIsUsingDrag;
        /// <summary>
        /// Nullable so that Init records the first position only once; later Init calls keep it.
        /// </summary>
        private Vector3? _homePos;
        private GameObject _selected;
        public Camera camera;

        public void SetActions(Action beginDragAction, Action dragAction, Action endDragAction)
        {
            _beginDragAction = beginDragAction;
            _dragAction = dragAction;
            _endDragAction = endDragAction;
        }

        public void Init()
        {
            if (_homePos == null)
            {
                _homePos = this.transform.position;
            }
            _canDrag = false;
            _taskIsUsingDrag = true;
        }

        public void EnableDrag(bool enable)
        {
            _canDrag = enable;
        }

        public void Cancel()
        {
            EnableDrag(false);
            ReturnToHome();
            _selected = null;
        }

        /// <summary>
        /// Does nothing until Init has set _taskIsUsingDrag; after that it moves the object to the
        /// recorded home position.
        /// </summary>
        public void ReturnToHome(float duration = 0f)
        {
            if(_taskIsUsingDrag)
                transform.position = _homePos.Value;
        }

        public GameObject SelectedObject()
        {
            return _selected;
        }

        private Vector3 GetMouseWorldPosition()
        {
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            Vector3 pos = transform.position;
            Vector3 normal = -camera.transform.forward;
            // Intersects the mouse ray with the plane through the object's current position whose
            // normal faces the camera, so dragging keeps the object's depth; e.g. dot products of
            // -10 and -0.5 give a distance of 20 along the ray.
            float distance = Vector3.Dot(pos - ray.origin, normal) / Vector3.Dot(ray.direction, normal);
            return ray.origin + ray.direction * distance;
        }

        private void OnMouseDown()
        {
            if (!_canDrag)
            {
                return;
            }
            // Stores the grab offset so the object keeps its position relative to the cursor
            // instead of jumping its pivot onto it when dragging starts.
            mousePositionOffset = transform.position - GetMouseWorldPosition();
            _beginDragAction?.Invoke();
        }

        private void OnMouseUp()
        {
            if (!_canDrag)
            {
                return;
            }
            Debug.Log($"done: _selected: {_selected}\n");
            _endDragAction?.Invoke();
        }

        private void OnMouseDrag()
        {
            if (!_canDrag)
            {
                return;
            }
            transform.position = GetMouseWorldPosition() + mousePositionOffset;
            _dragAction?.Invoke();
        }

        private void OnTriggerEnter(Collider other)
        {
            Debug.Log($"entered: {other}\n");
            // Remembers the last collider entered; OnTriggerExit clears it on leaving any
            // collider.
            _selected = other.gameObject;
        }

        private void OnTriggerExit(Collider other)
        {
            _selected = null;
        }
    }
}
