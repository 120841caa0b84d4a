/*
 * Rebuilds tutorial components on a GameObject from JSON entries: AddOtherComponent picks a branch
 * by component key, gets or adds the component (plus any companion such as LeanBox, AudioSource or
 * the screen view-elements marker) and fills its fields from the entry. Some branches copy fields
 * one by one with LightJson casts. Animation, box shape, line animator and memory box entries are
 * first overlaid whole with JsonUtility.FromJsonOverwrite, and then their id and path keys are set
 * so those keys take precedence. Every branch goes through GetOrAdd, so reading an entry onto an
 * object that already has the component reuses it instead of adding a second one.
 */
using System;
using CoreStyle;
using Lean.Gui;
using LightJson;
using UnityEngine;

namespace CoreTutorial
{
    /// <summary>
    /// Reads back the tutorial component entries TutorialComponentSerializer writes, keyed by the
    /// same names. Animation and memory box entries are their components' own fields, so they are
    /// laid onto the component as they are; ids and target paths are set from their keys.
    /// </summary>
    public class TutorialComponentDeserializer : ComponentDeserializer
    {
        protected override void AddOtherComponent(string componentKey, GameObject target, JsonObject jsonObject, bool isPrefab = false)
        {
            // Keys are matched exactly and case-sensitively; a key not listed here falls through
            // the switch and leaves the target unchanged.
            switch (componentKey)
            {
                case "Screen":
                    DeserializeScreen(target, jsonObject);
                    break;
                case "HighlightHolesConfig":
                    DeserializeHighlighter(target, jsonObject);
                    break;
                case "HighlightHole":
                    GetOrAdd<HighlighterHoleProxy>(target).radius = (float)jsonObject["radius"];
                    break;
                case "ExtendedButton":
                    DeserializeStyledRef(GetOrAdd<CoreStyledExtendedButton>(target), jsonObject);
                    break;
                case "StyledBoxShapeRef":
                    // The LeanBox is put on the object before the styled ref is added and
                    // configured, so the box exists alongside it.
                    GetOrAdd<LeanBox>(target);
                    DeserializeStyledRef(GetOrAdd<StyledBoxShapeRef>(target), jsonObject);
                    break;
                case "StyledBoxShape":
                    StyledBoxShape boxShape = GetOrAdd<StyledBoxShape>(target);
                    // The shape is wired to the LeanBox on the same object first, then its other
                    // serialized fields are overlaid from the entry's JSON text.
                    boxShape.box = GetOrAdd<LeanBox>(target);
                    JsonUtility.FromJsonOverwrite(jsonObject.ToString(), boxShape);
                    break;
                case "TutorialPointer":
                    DeserializePointer(target, jsonObject);
                    break;
                case "TransformProxy":
                    DeserializeProxy(GetOrAdd<TransformProxy>(target), jsonObject);
                    break;
                case "StyledImageProxy":
                    StyledImageProxy imageProxy = GetOrAdd<StyledImageProxy>(target);
                    DeserializeProxy(imageProxy, jsonObject);
                    // Beyond the common id and targetPath, the image proxy reads its two layout
                    // flags from the entry.
                    imageProxy.useNativeSize = (bool)jsonObject["useNativeSize"];
                    imageProxy.useStretchedAnchors = (bool)jsonObject["useStretchedAnchors"];
                    break;
                case "StyledCopyTaskImageToTarget":
                    StyledCopyTaskImageToTarget copyImage = GetOrAdd<StyledCopyTaskImageToTarget>(target);
                    DeserializeProxy(copyImage, jsonObject);
                    copyImage.taskSceneObjectKey = (string)jsonObject["taskSceneObjectKey"];
                    copyImage.targetSelf = (bool)jsonObject["targetSelf"];
                    // The delay is in seconds; StyledProxy.Play waits it with WaitForSeconds
                    // before acting, and a value of 0 or less makes it act at once.
                    copyImage.delay = (float)jsonObject["delay"];
                    break;
                case "StyledTextValueProxy":
                    StyledTextValueProxy textProxy = GetOrAdd<StyledTextValueProxy>(target);
                    DeserializeProxy(textProxy, jsonObject);
                    textProxy.Selector = (string)jsonObject["selector"];
                    break;
                case "StyledTextValueByIndexProxy":
                    StyledTextValueByIndexProxy indexProxy = GetOrAdd<StyledTextValueByIndexProxy>(target);
                    DeserializeProxy(indexProxy, jsonObject);
                    // Here the selector is an int index into the tutorial configuration's string
                    // list, unlike the string selector of StyledTextValueProxy.
                    indexProxy.Selector = (int)jsonObject["selector"];
                    break;
                case "Simple2DFromTo":
                    DeserializeAnimation(GetOrAdd<Simple2DFromTo>(target), jsonObject);
                    break;
                case "Simple2DTo":
                    DeserializeAnimation(GetOrAdd<Simple2DTo>(target), jsonObject);
                    break;
                case "Simple2DToV2":
                    DeserializeAnimation(GetOrAdd<Simple2DToV2>(target), jsonObject);
                    break;
                case "Simple2DMoveTo":
                    DeserializeAnimation(GetOrAdd<Simple2DMoveTo>(target), jsonObject);
                    break;
                case "Simple2DMoveToTarget":
                    Simple2DMoveToTarget moveToTarget = GetOrAdd<Simple2DMoveToTarget>(target);
                    DeserializeAnimation(moveToTarget, jsonObject);
                    // These keys are read after the overlay in DeserializeAnimation, so the values
                    // written here are the ones the component keeps.
                    moveToTarget.endTargetPath = (string)jsonObject["endTargetPath"];
                    moveToTarget.endTargetKey = (string)jsonObject["endTargetKey"];
                    moveToTarget.TargetTask = (bool)jsonObject["targetTask"];
                    break;
                case "StyledViewportSender":
                    DeserializeAnimation(GetOrAdd<StyledViewportSender>(target), jsonObject);
                    break;
                case "StyledMessageSender":
                    StyledMessageSender sender = GetOrAdd<StyledMessageSender>(target);
                    DeserializeAnimation(sender, jsonObject);
                    // With TargetTask true the sender runs the task sequence named Message instead
                    // of messaging receivers on its target.
                    sender.TargetTask = (bool)jsonObject["targetTask"];
                    sender.Message = (string)jsonObject["message"];
                    sender.MessageParams = (string)jsonObject["messageParams"];
                    break;
                case "PointerLineAnimator":
                    PointerLineAnimator lineAnimator = GetOrAdd<PointerLineAnimator>(target);
                    // The JSON keys startTargetPath and endTargetPath do not match the field names
                    // startPositionTargetPath and targetPath, so the overlay cannot fill those two
                    // fields and they are copied by hand afterwards.
                    JsonUtility.FromJsonOverwrite(jsonObject.ToString(), lineAnimator);
                    lineAnimator.Id = (string)jsonObject["id"];
                    lineAnimator.startPositionTargetPath = (string)jsonObject["startTargetPath"];
                    lineAnimator.targetPath = (string)jsonObject["endTargetPath"];
                    break;
                case "StyledMessageReceiver":
                    GetOrAdd<StyledMessageReceiver>(target).Id = (string)jsonObject["id"];
                    break;
                case "DelayAudio":
                    // An AudioSource is ensured on the object before DelayAudio is added, so the
                    // two sit together.
                    GetOrAdd<AudioSource>(target);
                    GetOrAdd<DelayAudio>(target).Id = (string)jsonObject["id"];
                    break;
                case "StyledMemoryBox":
                    DeserializeMemoryBox(GetOrAdd<StyledMemoryBox>(target), jsonObject);
                    break;
                case "StyledMemoryBoxBlue":
                    DeserializeMemoryBox(GetOrAdd<StyledMemoryBoxBlue>(target), jsonObject);
                    break;
                case "GenericButton":
                    DeserializeGenericButton(target, jsonObject);
                    break;
            }
        }

        /// <summary>
        /// Unity's overloaded != treats a destroyed component as null, so in that case a fresh one
        /// is added rather than the destroyed one returned.
        /// </summary>
        private static T GetOrAdd<T>(GameObject target) where T : Component
        {
            T component = target.GetComponent<T>();
            return component != null ? component : target.AddComponent<T>();
        }

        /// <summary>
        /// A screen also gets the view-elements marker the tutorial root collects its screens by.
        /// </summary>
        private void DeserializeScreen(GameObject target, JsonObject jsonObject)
        {
            StyledScreen screen = GetOrAdd<StyledScreen>(target);
            GetOrAdd<StyledScreenViewElements>(target);

            screen.Id = (string)jsonObject["id"];
            screen.incorrectAnswerScreen = (bool)jsonObject["incorrectAnswerScreen"];
            screen.autoAdvance = (bool)jsonObject["autoAdvance"];
            // autoAdvanceDelay is optional: when the key is absent the screen keeps whatever delay
            // it already had.
            if (jsonObject.ContainsKey("autoAdvanceDelay"))
                screen.autoAdvanceDelay = (float)jsonObject["autoAdvanceDelay"];
            screen.waitForTask = (bool)jsonObject["waitForTask"];
            // A missing or null waitForTaskSequenceId is stored as "" rather than null.
            screen.waitForTaskSequenceId = (string)jsonObject["waitForTaskSequenceId"] ?? "";
        }

        private void DeserializeHighlighter(GameObject target, JsonObject jsonObject)
        {
            HighlighterProxy highlighter = GetOrAdd<HighlighterProxy>(target);
            // The color is applied only when the entry holds an object, parsed by JsonUtility from
            // its JSON text, for example {"r":1,"g":0,"b":0,"a":0.5}; otherwise the current screen
            // color stays.
            if (jsonObject["screenColor"].IsJsonObject)
                highlighter.screenColor = JsonUtility.FromJson<Color>(jsonObject["screenColor"].ToString());
            highlighter.fadeAmount = (float)jsonObject["fadeAmount"];
            highlighter.blurSize = (float)jsonObject["blurSize"];
            highlighter.forceRadius = (bool)jsonObject["forceRadius"];
            highlighter.radius = (float)jsonObject["radius"];
        }

        private void DeserializeStyledRef(ICoreStyledRef styledRef, JsonObject jsonObject)
        {
            styledRef.Id = (string)jsonObject["refId"];
            // refId is stored as read, while a missing or null refSelector becomes "".
            styledRef.Selector = (string)jsonObject["refSelector"] ?? "";
        }

        /// <summary>An unknown hand name keeps the default hand.</summary>
        private void DeserializePointer(GameObject target, JsonObject jsonObject)
        {
            TutorialPointer pointer = GetOrAdd<TutorialPointer>(target);
            // Enum.TryParse here is case-sensitive: "Left" gives Hand.Left, but "left" or a null
            // name fails and the pointer keeps its current hand.
            if (Enum.TryParse((string)jsonObject["hand"], out TutorialPointer.Hand hand))
                pointer.hand = hand;
        }

        private void DeserializeProxy(StyledContainer container, JsonObject jsonObject)
        {
            // targetPath is reached through IStyledProxy, so the container passed in must
            // implement that interface for the cast to succeed.
            container.Id = (string)jsonObject["id"];
            ((IStyledProxy)container).targetPath = (string)jsonObject["targetPath"];
        }

        private void DeserializeAnimation(StyledContainer container, JsonObject jsonObject)
        {
            // Overlay first, then the id and targetPath keys, so those two keys win over any
            // same-named data the overlay wrote.
            JsonUtility.FromJsonOverwrite(jsonObject.ToString(), container);
            DeserializeProxy(container, jsonObject);
        }

        private void DeserializeMemoryBox(StyledMemoryBox memoryBox, JsonObject jsonObject)
        {
            JsonUtility.FromJsonOverwrite(jsonObject.ToString(), memoryBox);
            // The Id is set after the overlay, so the id key decides it.
            memoryBox.Id = (string)jsonObject["id"];
        }

        private void DeserializeGenericButton(GameObject target, JsonObject jsonObject)
        {
            GenericButton button = GetOrAdd<GenericButton>(target);
            button.Id = (string)jsonObject["id"];
            // Button text is optional; without a text key the label is left as it is.
            if (jsonObject.ContainsKey("text"))
                button.SetButtonText((string)jsonObject["text"]);
            // The four state colors are applied together whenever normalColor is an object; the
            // other three are then read without their own check.
            if (jsonObject["normalColor"].IsJsonObject)
            {
                button.SetButtonColors(
                    JsonUtility.FromJson<Color>(jsonObject["normalColor"].ToString()),
                    JsonUtility.FromJson<Color>(jsonObject["highlightedColor"].ToString()),
                    JsonUtility.FromJson<Color>(jsonObject["pressedColor"].ToString()),
                    JsonUtility.FromJson<Color>(jsonObject["disabledColor"].ToString()));
            }
            // Gradient strength and angle are always read, while each gradient color is applied
            // only when its key holds an object.
            button.gradientStrength = (float)jsonObject["gradientStrength"];
            button.gradientAngle = (float)jsonObject["gradientAngle"];
            if (jsonObject["gradientColor1"].IsJsonObject)
                button.gradientColor1 = JsonUtility.FromJson<Color>(jsonObject["gradientColor1"].ToString());
            if (jsonObject["gradientColor2"].IsJsonObject)
                button.gradientColor2 = JsonUtility.FromJson<Color>(jsonObject["gradientColor2"].ToString());
        }
    }
}
