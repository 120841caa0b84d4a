/*
 * Makes a 3D model follow UI elements on an overlay canvas. Each frame, when lernerCamera is set,
 * the screen position of each assigned RectTransform target is converted to a world point in front
 * of the camera. The matching world-space target transform is then moved to that point. The
 * screen-space targets arrive through the setters, typically from LernerUIImageController. Text
 * messages show or hide the model.
 */
using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CoreTutorial
{
    public class LernerForUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject model;

        [SerializeField]
        private Camera lernerCamera;

        /// <summary>
        /// Assigned in the inspector; the shown methods never call it directly.
        /// </summary>
        [SerializeField]
        private RootMotion.FinalIK.LookAtController lookAtController;

        [SerializeField]
        private Transform worldSpaceLookAtTarget;

        [SerializeField]
        private Transform worldSpacePointAtTarget;

        [SerializeField]
        private LookAtParameters lookAtParameters;

        [SerializeField]
        private LookAtParameters pointAtParameters;

        /// <summary>
        /// Not serialized; these stay null until the setters are called, and Update skips a target
        /// while it is null.
        /// </summary>
        private RectTransform screenSpaceLookAtTarget;
        private RectTransform screenSpacePointAtTarget;

        /// <summary>
        /// Mapping settings from screen position to world point. Look-at and point-at each have
        /// their own instance, so they can be tuned separately.
        /// </summary>
        [System.Serializable]
        public class LookAtParameters
        {
            [Tooltip("An offset to add to the looked-at position on screen (1 unit = 1 screen width/height). Adjust this to move the area of the screen that the Lerner looks at"), SerializeField]
            public Vector2 screenPositionOffset = Vector2.zero;
            [Tooltip("The distance from the lerner camera to place the look-at point when it gets converted from screen space. This controls how far the world space look-at target is placed from the camera. Adjust this to control how much the Lerner has to turn to look at different areas of the screen (the closer the virtual screen is to the Lerner in world space, the more it has to turn to look at different areas of the screen)."), SerializeField]
            public float virtualScreenDistance = 1.5f;
            [Tooltip("An additional, somewhat arbitrary parameter that scales how much the Lerner has to turn to look at different areas of the screen."), SerializeField]
            public float screenPositionScale = 1.0f;
        }

        public void SetScreenSpaceLookAtTarget(RectTransform target)
        {
            screenSpaceLookAtTarget = target;
        }

        public void SetScreenSpacePointAtTarget(RectTransform target)
        {
            screenSpacePointAtTarget = target;
        }

        /// <summary>
        /// Only the exact, case-sensitive strings "show" and "hide" have an effect; every other
        /// message is only logged.
        /// </summary>
        public void ReceiveMessage(string message)
        {
            Debug.Log($"[LernerForUI] { message }");

            switch (message)
            {
                case "show":
                    model.gameObject.SetActive(true);
                    break;
                case "hide":
                    model.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Each target pair updates independently, and a missing camera skips both. An overlay
        /// canvas element's position is in screen pixels, hence the conversion.
        /// </summary>
        private void Update()
        {
            if (lernerCamera != null)
            {
                if (screenSpaceLookAtTarget != null && worldSpaceLookAtTarget != null)
                {
                    worldSpaceLookAtTarget.transform.position = GetWorldPointForOverlayCanvasObject(screenSpaceLookAtTarget.position, lookAtParameters);
                }
                if (screenSpacePointAtTarget != null && worldSpacePointAtTarget != null)
                {
                    worldSpacePointAtTarget.transform.position = GetWorldPointForOverlayCanvasObject(screenSpacePointAtTarget.position, pointAtParameters);
                }
            }
        }

        /// <summary>
        /// Example on a 1920x1080 screen: screenPos (1920, 540) normalizes to (1, 0.5). With scale
        /// 0.5, that becomes ((1, 0.5) - 0.5) * 0.5 + 0.5 = (0.75, 0.5). An offset of (0, 0.1) then
        /// gives (0.75, 0.6), which is placed virtualScreenDistance in front of the camera.
        /// </summary>
        private Vector3 GetWorldPointForOverlayCanvasObject(Vector2 screenPos, LookAtParameters lookAtParameters)
        {
            // Divides by the screen size to get viewport coordinates from 0 to 1; a zero-sized
            // screen would divide by zero.
            Vector2 transformed = new Vector2(screenPos.x / Screen.width, screenPos.y / Screen.height);

            // Scales about the viewport centre, so (0.5, 0.5) stays fixed. A scale above 1 pushes
            // points outward and makes the model turn further.
            transformed = (transformed - 0.5f * Vector2.one) * lookAtParameters.screenPositionScale + 0.5f * Vector2.one;

            // The offset is added after scaling, so it is not scaled, and it is in whole-screen
            // units.
            transformed += lookAtParameters.screenPositionOffset;
            
            // The z component of a viewport point is the distance from the camera in world units,
            // which sets how far away the virtual screen sits.
            return lernerCamera.ViewportToWorldPoint(new Vector3(transformed.x, transformed.y, lookAtParameters.virtualScreenDistance));
        }
    }
}
