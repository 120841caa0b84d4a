/*
 * Root of a tutorial object tree that builds itself from JSON, using tutorial-specific serializer
 * and deserializer types. Init runs a fixed sequence: take a resource provider from the active
 * skin, build, apply base and style, then collect the screen view elements and deactivate them.
 * Other methods resolve proxy target paths under the root and fan out preparation and play calls
 * to descendant components.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreSkin;
using CoreStyle;
using Skin.Data;
using UnityEngine;

namespace CoreTutorial
{
    public class TutorialRoot : StyledRoot
    {
        public string TaskResourceId;
        public List<StyledScreenViewElements> screenViewElements;
        public ParallelTutorialCoordinator parallelTutorialCoordinator;

        protected override void SetComponentSerializer()
        {
            _componentSerializer = new TutorialComponentSerializer();
        }

        protected override void SetComponentDeserializer()
        {
            _componentDeserializer = new TutorialComponentDeserializer();
        }

        /// <summary>
        /// Screens are collected before they are deactivated. GetComponentsInChildren without
        /// includeInactive skips inactive objects, so swapping the last two steps would miss the
        /// deactivated screens.
        /// </summary>
        public void Init()
        {
            LoadResourceSetFromSkin();
            BuildFromJson();
            ApplyBase();
            ApplyStyle();
            SetViewElements();
            DeactivateScreens();
        }

        private void LoadResourceSetFromSkin()
        {
            // Swaps the provider only in play mode, and only when the skin found under the "skin"
            // key for this object's context has a tutorial provider different from the current
            // one.
            if (Application.isPlaying)
            {
                if (GlobalServiceProvider.TryGetResourceFromContext(GlobalServiceProvider.GetContextId(this), "skin",
                        out SkinManager skinManager) &&
                    skinManager.Skin.tutorialResourceSetProvider != null &&
                    resourceSetProvider != skinManager.Skin.tutorialResourceSetProvider)
                {
                    Debug.Log("[TutorialRoot] Using resource provider from skin: " +
                              skinManager.Skin.skinID);
                    resourceSetProvider = skinManager.Skin.tutorialResourceSetProvider;
                }
            }
        }


        /// <summary>
        /// Resolves a delimited path one child name at a time, starting from this transform.
        /// Segment 0 is never looked up. Example: the segments Root, Screens, Intro, Button walk
        /// Screens, Intro, Button when this root has a Screens child; without one, the walk starts
        /// at Intro directly under the root. A null or empty path, fewer than two segments, or any
        /// missing child returns null.
        /// </summary>
        public Transform GetProxyTarget(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            string[] strArray = path.Split(StyledProxy.PathDelimiter);
            if (strArray.Length < 2)
                return null;
            bool flag = true;
            Transform transform = this.transform;
            int index = 1;
            if (strArray[1] == "Screens" && this.transform.Find("Screens") == null)
            {
                index = 2;
            }

            for (int length = strArray.Length; index < length; ++index)
            {
                Transform childTransform = transform.Find(strArray[index]);
                if (childTransform == null)
                {
                    flag = false;
                    break;
                }

                transform = childTransform;
            }

            if (!flag)
                return null;
            return transform;
        }

        public void SetViewElements()
        {
            screenViewElements = new List<StyledScreenViewElements>(GetComponentsInChildren<StyledScreenViewElements>());
        }

        private void DeactivateScreens()
        {
            foreach (StyledScreenViewElements screenViewElement in screenViewElements)
            {
                screenViewElement.gameObject.SetActive(false);
            }
        }

        public void PrepareElementsForPlay()
        {
            // This walk and the one in PlayElements use GetComponentsInChildren, which includes
            // this object and skips inactive descendants, so deactivated screens are not reached.
            IStyledProxy[] componentsInChildren = gameObject.GetComponentsInChildren<IStyledProxy>();

            foreach (IStyledProxy styledProxy in componentsInChildren)
            {
                styledProxy.PrepareForPlay(this);
            }
        }

        /// <summary>
        /// Reapplies base and style and adds content, without rebuilding from JSON or recollecting
        /// screens.
        /// </summary>
        public void UpdateElements()
        {
            ApplyBase();
            ApplyStyle();
            ApplyContent();
        }

        public void PlayElements()
        {
            ITutorialComponent[] componentsInChildren = gameObject.GetComponentsInChildren<ITutorialComponent>();
            foreach (var tutorialComponent in componentsInChildren)
                tutorialComponent.Play();
        }
    }
}
