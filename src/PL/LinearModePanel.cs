using RALNOFEN.UI.Panels;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace PL
{
    /// <summary>
    ///     Linear mode renders the entire screen to a render texture. This was done in the original implementation of the
    ///     Gabor Foraging task in order to handle the problem of displaying textures in linear color space (Unity does not
    ///     support textures in linear color space in GUI rendering mode).
    /// </summary>
    public abstract class LinearModePanel : ModePanel
    {
        [Header("Linear Mode Panel")]
        [SerializeField] Canvas backgroundCanvas = null;
        [SerializeField] Canvas mainCanvas = null;
        [SerializeField] RawImage blitImage = null;
        protected bool IsLinearRendering { get => mainCanvas != null && mainCanvas.renderMode == RenderMode.ScreenSpaceCamera; }
        RenderTexture gaborRenderTexture;

        // Save original camera and canvas settings so they can be restored once focus is lost.
        int origBackgroundSortOrder;
        float origBackgroundPlaneDistance;
        int origMainSortOrder;
        float origMainPlaneDistance;
        int origCullingMask;
        bool origForceIntoRenderTexture;
        List<(Image, Color)> modifiedImageList = new List<(Image, Color)>();

        public override void FocusAcquired()
        {
            // The texture matches the camera's pixel size at the moment focus is acquired and has
            // a 16-bit depth buffer.
            gaborRenderTexture = new RenderTexture(Camera.main.pixelWidth, Camera.main.pixelHeight, 16);

            // Both canvases sit halfway between the clip planes, e.g. near 0.3 and far 1000 gives
            // 500.15, which keeps them inside the camera's range.
            float meanCamDist = ( Camera.main.nearClipPlane + Camera.main.farClipPlane ) / 2;

            // Set Background Canvas camera properties and save original values of modified properties.
            backgroundCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            backgroundCanvas.worldCamera = Camera.main;
            origBackgroundSortOrder = backgroundCanvas.sortingOrder;
            backgroundCanvas.sortingOrder = 2;
            origBackgroundPlaneDistance = backgroundCanvas.planeDistance;
            backgroundCanvas.planeDistance = meanCamDist;

            // Same for main canvas.
            mainCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            mainCanvas.worldCamera = Camera.main;
            origMainSortOrder = mainCanvas.sortingOrder;
            // Sort order 3 against the background's 2 draws the main canvas over the background on
            // the shared camera.
            mainCanvas.sortingOrder = 3;
            origMainPlaneDistance = mainCanvas.planeDistance;
            mainCanvas.planeDistance = meanCamDist;

            // Set up camera to render to texture.
            Camera.main.targetTexture = gaborRenderTexture;
            blitImage.texture = gaborRenderTexture;

            // Save original values before changing.
            origCullingMask = Camera.main.cullingMask;
            // ~0 sets every layer bit, so the camera draws all layers while in this mode.
            Camera.main.cullingMask = ~0;
            origForceIntoRenderTexture = Camera.main.forceIntoRenderTexture;
            Camera.main.forceIntoRenderTexture = true;

            foreach (var im in GetComponentsInChildren<Image>(true))
            {
                // Only images whose material name contains "Gabor" keep their colour. All others,
                // including inactive children, are switched to linear colour, with the original
                // recorded for FocusLost.
                if (im.material == null || !im.material.name.Contains("Gabor"))
                {
                    modifiedImageList.Add((im, im.color));
                    im.color = im.color.linear;
                }
            }
        }

        public override void FocusLost()
        {
            // Unset render texture properties
            blitImage.texture = null;
            Camera.main.targetTexture = null;
            Camera.main.cullingMask = origCullingMask;
            Camera.main.forceIntoRenderTexture = origForceIntoRenderTexture;

            // Restore original camera and canvas properties
            backgroundCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            backgroundCanvas.worldCamera = null;
            backgroundCanvas.sortingOrder = origBackgroundSortOrder;
            backgroundCanvas.planeDistance = origBackgroundPlaneDistance;

            mainCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            mainCanvas.worldCamera = null;
            mainCanvas.sortingOrder = origMainSortOrder;
            mainCanvas.planeDistance = origMainPlaneDistance;

            // The camera and blit image drop their references before the texture is destroyed.
            Destroy(gaborRenderTexture);
            gaborRenderTexture = null;

            foreach (var (im, color) in modifiedImageList)
            {
                im.color = color;
            }
            // Clearing stops the next FocusLost from reapplying these colours.
            modifiedImageList.Clear();
        }
    }
}
