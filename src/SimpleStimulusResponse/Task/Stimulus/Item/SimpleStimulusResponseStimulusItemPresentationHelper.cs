/*
 * Displays the resources of a presentation config on one stimulus item's UI parts, sending images,
 * audio, labels and video to separate presenters. SetStimConfig must be called first, because
 * image and label presentation read the stimulus options and render mode from that config. With
 * timing set, presentation runs in a coroutine hosted on the item, which waits out the delay and
 * can clear the item after the duration. Without timing, everything appears at once. ClearConfig
 * undoes what the presenters enable and stops those coroutines, so a pending delayed presentation
 * is cancelled too.
 */
using RALNOFEN.Utility;
using SimpleStimulusResponse.Task.Stimulus.Item;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using SimpleStimulusResponse.Task.Stimulus.Presentation;
using SimpleStimulusResponse.Task.Timing;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using RALNOFEN.Audio;
using RenderHeads.Media.AVProVideo;
using SimpleStimulusResponse.PART.RenderMode;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;
using SimpleStimulusResponseCustomStimOptions = SimpleStimulusResponse.PART.StageInfoOptions.StimOptions.SimpleStimulusResponseCustomStimOptions;


namespace SimpleStimulusResponse.Task.Stimulus.Item {
    public class SimpleStimulusResponseStimulusItemPresentationHelper {
        /// <summary>
        /// Shared by every item presented through this helper; it supplies stimulusOptions and
        /// renderMode.
        /// </summary>
        private SimpleStimulusResponseTaskStimulusViewConfig _config;
        
        public void SetStimConfig(SimpleStimulusResponseTaskStimulusViewConfig config) {
            _config = config;
        }
        
        public void PreparePresentation(SimpleStimulusResponsePresentationConfig presentation, SimpleStimulusResponseStimulusItemViewElements itemElements) {
            if(presentation.timingConfig != null) {
                // presentation of resources after certain amount of time in seconds
                itemElements.StartCoroutine(PresentWithTiming(presentation, itemElements));
                return;
            }
            else {
                // present resource at time 0
                PresentAllResources(presentation, itemElements);
            }
        }
        
        private IEnumerator PresentWithTiming(SimpleStimulusResponsePresentationConfig presentation,
            SimpleStimulusResponseStimulusItemViewElements itemElements) {
            
            // Waits the delay in scaled game time before anything is shown.
            yield return new WaitForSeconds((float) presentation.timingConfig.Delay);
            
            PresentAllResources(presentation, itemElements);
            
            // A duration of zero or less leaves the resources shown until something calls
            // ClearConfig.
            if (presentation.timingConfig.Duration > 0) {
                // object shows up for a certain duration
                yield return new WaitForSeconds((float) presentation.timingConfig.Duration);
                ClearConfig(itemElements);
            }
        }

        public void PresentAllResources(SimpleStimulusResponsePresentationConfig presentation,
            SimpleStimulusResponseStimulusItemViewElements itemElements) {
            
            // Stamped before any resource is shown, so the time marks the start of presentation;
            // with an empty resource list, only this stamp happens.
            presentation.presentedAtTime = Epoch.Time;
            
            // Resources are shown in list order, so later ones can override positions set by
            // earlier ones, such as the label offset.
            foreach (ISimpleStimulusResponseResource r in presentation.resources) {
                PresentResource(r, itemElements, presentation);
            }
        }
        
        public void PresentResource(ISimpleStimulusResponseResource resource,
            SimpleStimulusResponseStimulusItemViewElements itemElements,
            SimpleStimulusResponsePresentationConfig presentation = null) {
            
            // Dispatch by runtime type. Only images use the presentation, so it may be null when a
            // single resource is shown without a config.
            if (resource is SimpleStimulusResponseImageResource) {
                PresentImageResource(presentation, (SimpleStimulusResponseImageResource) resource, itemElements);
                return;
            }
            
            if (resource is SimpleStimulusResponseAudioResource) {
                PresentAudioResource((SimpleStimulusResponseAudioResource) resource, itemElements);
                return;
            }
            
            if (resource is SimpleStimulusResponseLabelResource) {
                PresentLabelResource((SimpleStimulusResponseLabelResource) resource, itemElements);
                return;
            }
            
            if (resource is SimpleStimulusResponseVideoResource) {
                PresentVideoResource((SimpleStimulusResponseVideoResource) resource, itemElements);
                return;
            }
            
            Debug.LogError("Unable to present unrecognized resource: " + resource.GetType().Name);
        }
        
        private void PresentImageResource(SimpleStimulusResponsePresentationConfig presentation, SimpleStimulusResponseImageResource imageResource, SimpleStimulusResponseStimulusItemViewElements itemElements) {
            if (itemElements.image == null || itemElements.imageBackground == null) {
                Debug.LogError("Unable to present image on stim item \"" + itemElements.gameObject.name + "\" because of null reference");
                return;
            }

            // The texture comes from the resource's image handle; a new sprite covering the whole
            // texture with a centred pivot is made on every call.
            Texture2D texture = imageResource.ImageHandle.Texture;

            itemElements.image.enabled = true;
            itemElements.imageBackground.enabled = true;
            
            itemElements.image.sprite = Sprite.Create(texture, 
                new Rect(0, 0, texture.width, texture.height), 
                new Vector2(0.5f, 0.5f));
            
            itemElements.image.preserveAspect = true;
            
            // When a config is given but has no position, a zero position is written back onto it,
            // which changes the caller's config.
            if(presentation != null) {
                // resource prescribes relative position of its item consisting of multiple resources
                
                if (presentation.positionConfig == null) {
                    presentation.positionConfig = new SimpleStimulusResponseTrialItemPositionConfig() {
                        Position = Vector2.zero
                    };
                }
                
                itemElements.imageBackground.rectTransform.localPosition = new Vector3(presentation.positionConfig.Position.x, presentation.positionConfig.Position.y, 0);
            }
            
            // Default options: the background is the fitted image size plus 100 units each way.
            // For example, a fitted image of 275 by 137.5 gets a 375 by 237.5 background.
            if ((object) _config.stimulusOptions is SimpleStimulusResponseDefaultStimOptions) {
                Vector2 imgSize = GetPresentedImageSize(itemElements) + Vector2.one * 100;
                itemElements.imageBackground.rectTransform.sizeDelta = imgSize;
            }
            else if ((object) _config.stimulusOptions is SimpleStimulusResponseCustomStimOptions options) {
                // Custom options: the image is reset to 275 by 275 units and then measured on
                // screen, so it can be rescaled to ImageWidth by ImageHeight screen pixels.
                RectTransform rt = itemElements.image.rectTransform;
                rt.sizeDelta = new Vector2(275f, 275f);
                
                Vector3[] worldCorners = new Vector3[4];
                // Unity returns the corners as bottom-left, top-left, top-right, bottom-right, so
                // indices 0 and 2 are opposite corners.
                rt.GetWorldCorners(worldCorners);
                
                // get screen space coords of bounding box
                Vector3 topLeft, bottomRight;

                // Screen overlay canvases convert with a null camera, while world-space canvases
                // need the item's cam. Any other mode logs and returns, leaving the image at 275
                // by 275 with no background sizing.
                switch ((object) _config.renderMode) {
                    case SimpleStimulusResponseScreenOverlayRenderMode _:
                        topLeft = (Vector3) RectTransformUtility.WorldToScreenPoint(null, worldCorners[0]);
                        bottomRight = (Vector3) RectTransformUtility.WorldToScreenPoint(null, worldCorners[2]);
                        break;
                    case SimpleStimulusResponseWorldSpaceRenderMode _:
                        topLeft = (Vector3) RectTransformUtility.WorldToScreenPoint(itemElements.cam, worldCorners[0]);
                        bottomRight = (Vector3) RectTransformUtility.WorldToScreenPoint(itemElements.cam, worldCorners[2]);
                        break;
                    default:
                        Debug.LogError("Unrecognized render mode");
                        return;
                }

                float desiredRelWidth = bottomRight.x - topLeft.x;
                // Scale factor from the current on-screen width to the wanted width. For example,
                // if 275 units span 550 pixels and ImageWidth is 300, the ratio is about 0.545 and
                // the new width about 150 units.
                float ratioWidth = options.ImageWidth/desiredRelWidth;
                // ratioWidth*x = options.width

                // height
                float desiredRelHeight = bottomRight.y - topLeft.y;
                float ratioHeight = options.ImageHeight/desiredRelHeight;
                
                Vector2 size = new Vector2(rt.sizeDelta.x * ratioWidth, rt.sizeDelta.y * ratioHeight);
                rt.sizeDelta = size;
                
                // Without a config, a local zero position is used; it is not stored anywhere.
                if (presentation == null) {
                    presentation = new SimpleStimulusResponsePresentationConfig {
                        positionConfig = new SimpleStimulusResponseTrialItemPositionConfig() {
                            Position = Vector2.zero
                        }
                    };
                }
                
                // HexToColor accepts the option string with or without a leading #.
                itemElements.imageBackground.color = HexToColor(options.ImageBackgroundHex);

                // The background and the label are placed at their option offsets plus the config
                // position; the image rect itself is not moved here.
                itemElements.imageBackground.rectTransform.localPosition =
                    new Vector3(options.ImageXOffset + presentation.positionConfig.Position.x,
                        options.ImageYOffset + presentation.positionConfig.Position.y, 0);
                if (itemElements.label != null) {
                    itemElements.label.rectTransform.localPosition =
                        new Vector3(options.TextXOffset + presentation.positionConfig.Position.x,
                            options.TextYOffset + presentation.positionConfig.Position.y, 0);
                }

                // Measured after the resize, so the fitted size reflects the new rect.
                Vector2 sizeOfPresentedImage = GetPresentedImageSize(itemElements);

                // set background heights
                Vector2 sizeOfMargin = new Vector2(options.ImageBackgroundXMargin*ratioWidth,
                    options.ImageBackgroundYMargin*ratioHeight);

                Vector2 sizeBg = sizeOfPresentedImage + sizeOfMargin;
                
                itemElements.imageBackground.rectTransform.sizeDelta = sizeBg;
            }
        }

        private void PresentAudioResource(SimpleStimulusResponseAudioResource audioResource, SimpleStimulusResponseStimulusItemViewElements itemElements) {
            if (itemElements.bgcClipPlayer == null) {
                Debug.LogError("Unable to present audio on stim item \"" + itemElements.gameObject.name + "\" because of null reference");
                return;
            }

            // The stream is reset before playing, so each presentation starts from the beginning.
            itemElements.bgcClipPlayer.enabled = true;
            audioResource.Audio.Reset();
            itemElements.bgcClipPlayer.PlayStream(audioResource.Audio, false);
            
            if (itemElements.audioReplayer != null) {
                // presented audio is replayable
                
                itemElements.audioReplayer.gameObject.SetActive(true);
                // Each call adds another listener; ClearConfig removes them all and hides the
                // button.
                itemElements.audioReplayer.onClick.AddListener(() => this.ReplayAudioResource(audioResource, itemElements));
            }
        }

        private void ReplayAudioResource(SimpleStimulusResponseAudioResource audioResource, SimpleStimulusResponseStimulusItemViewElements itemElements) {
            if (itemElements.bgcClipPlayer != null) {
                // stop the audio first, because we don't want overlapping audio to cause weirdness
                itemElements.bgcClipPlayer.Stop(false);
                itemElements.bgcClipPlayer.enabled = true;
                audioResource.Audio.Reset();
                itemElements.bgcClipPlayer.PlayStream(audioResource.Audio, false);
            }
        }

        private void PresentLabelResource(SimpleStimulusResponseLabelResource labelResource, SimpleStimulusResponseStimulusItemViewElements itemElements) {
            if (itemElements.label == null) {
                Debug.LogError("Unable to present label on stim item \"" + itemElements.gameObject.name + "\" because of null reference");
                return;
            }

            itemElements.label.enabled = true;
            itemElements.label.text = labelResource.Label;

            // With custom options the label is placed at the text offset alone. Image presentation
            // with custom options sets its localPosition to the offset plus the position, so
            // whichever runs last wins.
            if ((object) _config.stimulusOptions is SimpleStimulusResponseCustomStimOptions options) {
                itemElements.label.rectTransform.anchoredPosition = new Vector3(options.TextXOffset, options.TextYOffset, 0);
            }
        }
        
        private void PresentVideoResource(SimpleStimulusResponseVideoResource videoResource, SimpleStimulusResponseStimulusItemViewElements itemElements) {
            if (itemElements.mediaPlayer == null || itemElements.displayUGUI == null) {
                Debug.LogError("Unable to present video on stim item \"" + itemElements.gameObject.name + "\" because of null reference");
                return;
            }
            
            itemElements.mediaPlayer.enabled = true;
            itemElements.displayUGUI.enabled = true;
            
            // The video path is resolved relative to the StreamingAssets folder.
            MediaPath p = new MediaPath(videoResource.VideoPath, MediaPathType.RelativeToStreamingAssetsFolder);
            itemElements.mediaPlayer.OpenMedia(p);
            itemElements.mediaPlayer.Play();
            
            itemElements.displayUGUI.SetNativeSize();
        }

        /// <summary>
        /// Resets an item for reuse. Each part is null-checked, so items with only some parts still
        /// clear. The label stays enabled with empty text, and the audio and video players are
        /// stopped but left enabled.
        /// </summary>
        public void ClearConfig(SimpleStimulusResponseStimulusItemViewElements stimItem) {
            if (stimItem.label != null) {
                stimItem.label.text = "";
            }

            if (stimItem.image != null) {
                stimItem.image.enabled = false;
            }
            
            if (stimItem.imageBackground != null) {
                stimItem.imageBackground.enabled = false;
            }
            
            if (stimItem.bgcClipPlayer != null) {
                stimItem.bgcClipPlayer.Stop(false);
            }
            
            if (stimItem.audioReplayer != null) {
                stimItem.audioReplayer.onClick.RemoveAllListeners();
                stimItem.audioReplayer.gameObject.SetActive(false);
            }
            
            if (stimItem.mediaPlayer != null) {
                stimItem.mediaPlayer.Stop();
            }

            if (stimItem.displayUGUI != null) {
                stimItem.displayUGUI.enabled = false;
            }
            
            // Cancels any pending delayed presentation or timed clear started by
            // PreparePresentation, along with any other coroutine on the item.
            stimItem.StopAllCoroutines();
        }
        
        private Color HexToColor(string hexColor)
        {
            // TryParseHtmlString needs the leading # for hex input, so a string like "FF8000"
            // becomes "#FF8000".
            if (!hexColor.StartsWith("#"))
            {
                hexColor = "#" + hexColor;
            }

            Color color;
            if (ColorUtility.TryParseHtmlString(hexColor, out color))
            {
                return color;
            }
            else
            {
                Debug.LogError("Invalid hex color string!");
                return Color.magenta; // It should never get here and will break stuff horribly if it does, so this is effectively an error condition.
            }
        }
        
        /// <summary>
        /// Returns the area a preserve-aspect sprite fills inside the image rect: a wider sprite
        /// fits the width, otherwise it fits the height. For example, a 275 by 275 rect with a 400
        /// by 200 sprite (ratio 2) gives 275 by 137.5, and a 200 by 400 sprite gives 137.5 by 275.
        /// </summary>
        private Vector2 GetPresentedImageSize(SimpleStimulusResponseStimulusItemViewElements itemElements) {
            Vector2 containerDimensions = itemElements.image.rectTransform.rect.size;
            Vector2 imageSize = new Vector2(itemElements.image.sprite.rect.width, itemElements.image.sprite.rect.height);

            Vector2 finalSize;
            float containerAspectRatio = containerDimensions.x/containerDimensions.y;
            float textureAspectRatio = imageSize.x/imageSize.y;
            
            if(textureAspectRatio > containerAspectRatio) {
                finalSize.x = containerDimensions.x;
                finalSize.y = containerDimensions.x / textureAspectRatio;
            }
            else {
                finalSize.y = containerDimensions.y;
                finalSize.x = containerDimensions.y * textureAspectRatio;
            }

            return finalSize;
        }
        
    }
}
