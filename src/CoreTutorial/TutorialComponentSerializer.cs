/*
 * Writes tutorial-specific component state into a LightJson object, one entry per supported
 * component found on the target GameObject. SerializeOthers runs a fixed list of per-type writers.
 * Each writer fetches its component, returns without touching jsonObject when the component is
 * absent, and otherwise stores an entry, mostly under the component's GetComponentType() name.
 * Entries are built in one of two ways: a hand-made JsonObject of chosen fields, or a Data wrapper
 * turned into text by Unity's JsonUtility, parsed back with JsonReader, then extended with id and
 * target paths. The inherited _isPartOfPrefab flag is stamped into most entries.
 */
using CoreStyle;
using LightJson;
using LightJson.Serialization;
using UnityEngine;

namespace CoreTutorial
{
    public class TutorialComponentSerializer : ComponentSerializer
    {
        /// <summary>
        /// Order matters only when two writers use the same key: assigning through the JsonObject
        /// indexer replaces the earlier value, so the later call wins.
        /// </summary>
        protected override void SerializeOthers(GameObject target, JsonObject jsonObject)
        {
            SerializeScreen(target, jsonObject);
            SerializeTransformProxy(target, jsonObject);
            SerializeHighlighter(target, jsonObject);
            SerializeHighlightHole(target, jsonObject);
            SerializeExtendedButton(target, jsonObject);
            SerializePointer(target, jsonObject);
            SerializeSimple2DFromTo(target, jsonObject);
            SerializeStyledImageProxy(target, jsonObject);
            SerializeStyledCopyTaskImageToTarget(target, jsonObject);
            SerializeStyledTextValueProxy(target, jsonObject);
            SerializeStyledTextValueByIndexProxy(target, jsonObject);
            SerializeStyledBoxShapeRef(target, jsonObject);
            SerializeStyledBoxShape(target, jsonObject);
            SerializeSimple2DTo(target, jsonObject);
            SerializeSimple2DToV2(target, jsonObject);
            SerializeMessageSender(target, jsonObject);
            SerializeMessageReceiver(target, jsonObject);
            SerializeDelayAudio(target, jsonObject);
            SerializeStyledMemoryBox(target, jsonObject);
            SerializePointerLineAnimator(target, jsonObject);
            SerializeSimple2DMoveTo(target, jsonObject);
            SerializeSimple2DMoveToTarget(target, jsonObject);
            SerializeStyledViewportSender(target, jsonObject);
            SerializeGenericButton(target, jsonObject);
        }

        /// <summary>
        /// Unlike the other writers, this one uses the fixed key "Screen". It also puts
        /// autoAdvance, autoAdvanceDelay, waitForTask and waitForTaskSequenceId straight onto
        /// jsonObject, beside the Screen entry rather than inside it.
        /// </summary>
        private void SerializeScreen(GameObject target, JsonObject jsonObject)
        {
            StyledScreen screen = target.GetComponent<StyledScreen>();
            if (screen == null)
                return;
            // The wrapper is built with a default ComponentInfo, and its isPartOfPrefab ends up as
            // the serializer's flag.
            StyledScreenData componentData = new StyledScreenData(screen, default(ComponentInfo));
            componentData.isPartOfPrefab = false;
            componentData.isPartOfPrefab = _isPartOfPrefab;
            // JsonUtility produces text, and JsonReader.Parse turns that text into a LightJson
            // value that can be nested into jsonObject. This text round trip bridges the two
            // libraries throughout the class.
            string propertiesJson = JsonUtility.ToJson(componentData);
            jsonObject["Screen"] = JsonReader.Parse(propertiesJson);
            jsonObject["autoAdvance"] = screen.autoAdvance;
            // Float fields are cast to double throughout this class before being stored as JSON
            // numbers.
            jsonObject["autoAdvanceDelay"] = (double)screen.autoAdvanceDelay;
            jsonObject["waitForTask"] = screen.waitForTask;
            jsonObject["waitForTaskSequenceId"] = screen.waitForTaskSequenceId;
        }

        private void SerializeHighlightHole(GameObject target, JsonObject jsonObject)
        {
            HighlighterHoleProxy highligher = target.GetComponent<HighlighterHoleProxy>();
            if (highligher == null)
                return;

            // Stores only the hole radius, nested under the proxy's component type name.
            jsonObject[highligher.GetComponentType()] = new JsonObject()
            {
                { "radius", (double)highligher.radius }
            };
        }

        private void SerializeHighlighter(GameObject target, JsonObject jsonObject)
        {
            HighlighterProxy highligher = target.GetComponent<HighlighterProxy>();
            if (highligher == null)
                return;
            // The color goes through JsonUtility, so it lands as a nested object with r, g, b and
            // a fields rather than as a string.
            JsonValue obj = JsonReader.Parse(JsonUtility.ToJson(highligher.screenColor));

            jsonObject[highligher.GetComponentType()] = new JsonObject()
            {
                { "screenColor", obj },
                { "fadeAmount", (double)highligher.fadeAmount },
                { "blurSize", (double)highligher.blurSize },
                { "forceRadius", highligher.forceRadius },
                { "radius", (double)highligher.radius }
            };
        }
        /// <summary>
        /// Writes a reference entry made of refId, refType and refSelector, the same shape used for
        /// StyledBoxShapeRef below.
        /// </summary>
        private void SerializeExtendedButton(GameObject target, JsonObject jsonObject)
        {
            CoreStyledExtendedButton button = target.GetComponent<CoreStyledExtendedButton>();
            if (button == null)
                return;
            jsonObject[button.GetComponentType()] = new JsonObject()
            {
                { "refId", button.Id },
                { "refType", (JsonValue) button.RefType },
                { "refSelector", (JsonValue) button.Selector }
            };
        }

        private void SerializePointer(GameObject target, JsonObject jsonObject)
        {
            TutorialPointer component = target.GetComponent<TutorialPointer>();
            if (component == null)
                return;
            // The hand value is stored as its ToString text, not as a number.
            jsonObject[component.GetComponentType()] = new JsonObject()
            {
                { "hand", (JsonValue) component.hand.ToString() }
            };
        }

        private void SerializeSimple2DFromTo(GameObject target, JsonObject jsonObject)
        {
            Simple2DFromTo component = target.GetComponent<Simple2DFromTo>();
            if (component == null)
                return;
            // The flag is set on the wrapper before JsonUtility runs, so it is part of the text
            // that gets parsed.
            string json = JsonUtility.ToJson(new Simple2DFromToData(component) { isPartOfPrefab = _isPartOfPrefab });
            JsonValue jsonValue = JsonReader.Parse(json);

            // Only this writer checks the interface at run time. In the other writers, the plain
            // assignment to IStyledProxy compiles only because the type implements it, so id and
            // targetPath are always added there.
            if (component is IStyledProxy styledComponent)
            {
                jsonValue["id"] = component.Id;
                // TargetPath is called through the interface variable throughout the class, which
                // also reaches an explicit interface implementation.
                jsonValue["targetPath"] = styledComponent.TargetPath();
            }
            jsonObject[component.GetComponentType()] = jsonValue;
        }

        private void SerializeTransformProxy(GameObject target, JsonObject jsonObject)
        {
            TransformProxy component = target.GetComponent<TransformProxy>();
            if (component == null)
                return;
            // Carries just the identity and the target path, with no prefab flag.
            jsonObject[component.GetComponentType()] = new JsonObject()
            {
                { "id", component.Id },
                { "targetPath", component.TargetPath() }
            };
        }

        private void SerializeStyledImageProxy(GameObject target, JsonObject jsonObject)
        {
            StyledImageProxy component = target.GetComponent<StyledImageProxy>();
            if (component == null)
                return;

            // refSelector comes from the image reference that GetImageRef finds on the target, not
            // from the proxy itself.
            ICoreStyledRef imageRef = GetImageRef(target);
            IStyledProxy styledComponent = component;

            jsonObject[component.GetComponentType()] = new JsonObject()
            {
                { "id", component.Id },
                { "targetPath", styledComponent.TargetPath() },
                { "useNativeSize", component.useNativeSize },
                { "useStretchedAnchors", component.useStretchedAnchors },
                { "refSelector", imageRef.Selector }
            };
        }
        
        
        private void SerializeStyledCopyTaskImageToTarget(GameObject target, JsonObject jsonObject)
        {
            StyledCopyTaskImageToTarget component = target.GetComponent<StyledCopyTaskImageToTarget>();
            if (component == null)
                return;
            IStyledProxy styledComponent = component;

            // Writes the task scene object key, targetSelf and delay alongside the usual id and
            // target path.
            jsonObject[component.GetComponentType()] = new JsonObject()
            {
                { "id", component.Id },
                { "taskSceneObjectKey", component.taskSceneObjectKey },
                { "targetSelf", component.targetSelf },
                { "targetPath", styledComponent.TargetPath() },
                { "delay", (double)component.delay }
            };
        }
        


        private void SerializeStyledTextValueProxy(GameObject target, JsonObject jsonObject)
        {
            StyledTextValueProxy component = target.GetComponent<StyledTextValueProxy>();
            if (component == null)
                return;
            IStyledProxy styledComponent = component;
            jsonObject[component.GetComponentType()] = new JsonObject()
            {
                { "id", component.Id },
                { "targetPath", styledComponent.TargetPath() },
                { "selector", component.Selector }
            };
        }

        /// <summary>
        /// Same shape as SerializeStyledTextValueProxy, except the selector is numeric and stored
        /// as a double.
        /// </summary>
        private void SerializeStyledTextValueByIndexProxy(GameObject target, JsonObject jsonObject)
        {
            StyledTextValueByIndexProxy component = target.GetComponent<StyledTextValueByIndexProxy>();
            if (component == null)
                return;
            IStyledProxy styledComponent = component;
            jsonObject[component.GetComponentType()] = new JsonObject()
            {
                { "id", component.Id },
                { "targetPath", styledComponent.TargetPath() },
                { "selector", (double)component.Selector }
            };
        }

        private void SerializeStyledBoxShapeRef(GameObject target, JsonObject jsonObject)
        {
            StyledBoxShapeRef component = target.GetComponent<StyledBoxShapeRef>();
            if (component == null)
                return;
            // Same reference shape as the extended button: refId from Id, plus refType and
            // refSelector.
            jsonObject[component.GetComponentType()] = new JsonObject()
            {
                { "refId", component.Id },
                { "refType", (JsonValue) component.RefType },
                { "refSelector", (JsonValue) component.Selector }
            };
        }

        private void SerializeStyledBoxShape(GameObject target, JsonObject jsonObject)
        {
            StyledBoxShape component = target.GetComponent<StyledBoxShape>();
            if (component == null)
                return;
            // Only the box data is stored; this entry carries no id and no prefab flag.
            string json = JsonUtility.ToJson(new BoxShapeData(component.box));
            jsonObject[component.GetComponentType()] = JsonReader.Parse(json);
        }

        private void SerializeSimple2DTo(GameObject target, JsonObject jsonObject)
        {
            Simple2DTo component = target.GetComponent<Simple2DTo>();
            if (component == null)
                return;
            string json = JsonUtility.ToJson(new Simple2DToData(component) { isPartOfPrefab = _isPartOfPrefab });
            JsonValue jsonValue = JsonReader.Parse(json);
            IStyledProxy styledComponent = component;
            // id and targetPath are added after parsing, so they overwrite any same-named fields
            // the wrapper produced.
            jsonValue["id"] = component.Id;
            jsonValue["targetPath"] = styledComponent.TargetPath();
            jsonObject[component.GetComponentType()] = jsonValue;
        }
        
        /// <summary>
        /// Identical to SerializeSimple2DTo apart from the component and wrapper types; the entry
        /// is stored under the V2 component's own type name.
        /// </summary>
        private void SerializeSimple2DToV2(GameObject target, JsonObject jsonObject)
        {
            Simple2DToV2 component = target.GetComponent<Simple2DToV2>();
            if (component == null)
                return;
            string json = JsonUtility.ToJson(new Simple2DToV2Data(component) { isPartOfPrefab = _isPartOfPrefab });
            JsonValue jsonValue = JsonReader.Parse(json);
            IStyledProxy styledComponent = component;
            jsonValue["id"] = component.Id;
            jsonValue["targetPath"] = styledComponent.TargetPath();
            jsonObject[component.GetComponentType()] = jsonValue;
        }

        private void SerializeSimple2DMoveTo(GameObject target, JsonObject jsonObject)
        {
            Simple2DMoveTo component = target.GetComponent<Simple2DMoveTo>();
            if (component == null)
                return;
            string json = JsonUtility.ToJson(new Simple2DMoveToData(component) { isPartOfPrefab = _isPartOfPrefab });
            JsonValue jsonValue = JsonReader.Parse(json);
            IStyledProxy styledComponent = component;
            jsonValue["id"] = component.Id;
            jsonValue["targetPath"] = styledComponent.TargetPath();
            jsonObject[component.GetComponentType()] = jsonValue;
        }

        private void SerializeSimple2DMoveToTarget(GameObject target, JsonObject jsonObject)
        {
            Simple2DMoveToTarget component = target.GetComponent<Simple2DMoveToTarget>();
            if (component == null)
                return;
            // The wrapper is kept in a variable because its TargetPath method is also used to turn
            // endTarget into endTargetPath.
            var data = new Simple2DMoveToTargetData(component)
                { isPartOfPrefab = _isPartOfPrefab };
            string json = JsonUtility.ToJson(data);
            JsonValue jsonValue = JsonReader.Parse(json);
            IStyledProxy styledComponent = component;
            jsonValue["id"] = component.Id;
            jsonValue["targetPath"] = styledComponent.TargetPath();
            jsonValue["endTargetPath"] = data.TargetPath(component.endTarget);
            jsonValue["endTargetKey"] = component.endTargetKey;
            jsonValue["targetTask"] = component.TargetTask;
            jsonObject[component.GetComponentType()] = jsonValue;
        }

        private void SerializeStyledViewportSender(GameObject target, JsonObject jsonObject)
        {
            StyledViewportSender component = target.GetComponent<StyledViewportSender>();
            if (component == null)
                return;
            // Follows the wrapper-plus-path pattern with no extra fields.
            string json = JsonUtility.ToJson(new StyledViewportSenderData(component) { isPartOfPrefab = _isPartOfPrefab });
            JsonValue jsonValue = JsonReader.Parse(json);
            IStyledProxy styledComponent = component;
            jsonValue["id"] = component.Id;
            jsonValue["targetPath"] = styledComponent.TargetPath();
            jsonObject[component.GetComponentType()] = jsonValue;
        }

        private void SerializeMessageSender(GameObject target, JsonObject jsonObject)
        {
            StyledMessageSender component = target.GetComponent<StyledMessageSender>();
            if (component == null)
                return;
            string json = JsonUtility.ToJson(new StyledMessageSenderData(component) { isPartOfPrefab = _isPartOfPrefab });
            JsonValue jsonValue = JsonReader.Parse(json);
            IStyledProxy styledComponent = component;
            // The component is viewed through both interfaces to read TargetPath and the sender's
            // task, message and message parameters.
            ICoreMessageSender coreComponent = component;
            jsonValue["id"] = component.Id;
            jsonValue["targetPath"] = styledComponent.TargetPath();
            jsonValue["targetTask"] = coreComponent.TargetTask;
            jsonValue["message"] = coreComponent.Message;
            jsonValue["messageParams"] = coreComponent.MessageParams;
            jsonObject[component.GetComponentType()] = jsonValue;
        }
        private void SerializeMessageReceiver(GameObject target, JsonObject jsonObject)
        {
            // Looks the component up by interface, so it matches a component of any class that
            // implements ICoreMessageReceiver.
            ICoreMessageReceiver component = target.GetComponent<ICoreMessageReceiver>();
            if (component == null)
                return;
            // The entry is keyed by that component's own type name and holds only the prefab flag
            // and id.
            StyledContainer receiver = component as StyledContainer;
            jsonObject[receiver.GetComponentType()] = new JsonObject()
            {
                { "isPartOfPrefab", _isPartOfPrefab },
                { "id", receiver.Id }
            };
        }

        private void SerializeDelayAudio(GameObject target, JsonObject jsonObject)
        {
            DelayAudio component = target.GetComponent<DelayAudio>();
            if (component == null)
                return;
            // Writes the same minimal shape as the receiver entry, prefab flag and id, under the
            // DelayAudio type name.
            StyledContainer container = component; 
            jsonObject[container.GetComponentType()] = new JsonObject()
            {
                { "isPartOfPrefab", _isPartOfPrefab },
                { "id", container.Id }
            };
        }

        private void SerializeStyledMemoryBox(GameObject target, JsonObject jsonObject)
        {
            // The blue variant is checked first, and when it is present the method returns before
            // looking for a plain StyledMemoryBox, so this method writes at most one memory box
            // entry.
            if (target.GetComponent<StyledMemoryBoxBlue>() != null)
            {
                StyledMemoryBoxBlue component0 = target.GetComponent<StyledMemoryBoxBlue>();
                if (component0 == null)
                    return;
                var jsonValue0 = JsonReader.Parse(JsonUtility.ToJson(new StyledMemoryBoxBlueData(component0) { isPartOfPrefab = _isPartOfPrefab }));
                jsonValue0["id"] = component0.Id;
                // The blue entry gets an id but, like the plain one, no target path.
                jsonObject[component0.GetComponentType()] = jsonValue0;
                return;
            }

            StyledMemoryBox component = target.GetComponent<StyledMemoryBox>();
            if (component == null)
                return;
            string json = JsonUtility.ToJson(new StyledMemoryBoxData(component) { isPartOfPrefab = _isPartOfPrefab });
            var jsonValue = JsonReader.Parse(json);
            jsonValue["id"] = component.Id;
            
            jsonObject[component.GetComponentType()] = jsonValue;
        }

        private void SerializePointerLineAnimator(GameObject target, JsonObject jsonObject)
        {
            PointerLineAnimator component = target.GetComponent<PointerLineAnimator>();
            if (component == null)
                return;

            string json = JsonUtility.ToJson(new PointerLineAnimatorData(component) { isPartOfPrefab = _isPartOfPrefab });

            JsonValue jsonValue = JsonReader.Parse(json);
            jsonValue["id"] = component.Id;
            IStyledProxy styledComponent = component;
            // The line's start comes from startPositionTarget via GetTargetPath, while its end is
            // the proxy's own target path.
            jsonValue["startTargetPath"] = component.GetTargetPath(component.startPositionTarget);
            jsonValue["endTargetPath"] = styledComponent.TargetPath();
            jsonObject[component.GetComponentType()] = jsonValue;
        }

        private void SerializeGenericButton(GameObject target, JsonObject jsonObject)
        {
            GenericButton component = target.GetComponent<GenericButton>();
            if (component == null)
                return;
            // Adds only id on top of the wrapper's fields.
            string json = JsonUtility.ToJson(new GenericButtonData(component) { isPartOfPrefab = _isPartOfPrefab });
            JsonValue jsonValue = JsonReader.Parse(json);
            jsonValue["id"] = component.Id;
            jsonObject[component.GetComponentType()] = jsonValue;
        }
    }
}
