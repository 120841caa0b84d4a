using System.Collections;
using CoreStyle;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoreTutorial
{
    /// <summary>
    /// A tutorial element that acts on another object of the tutorial, its target. The target is
    /// saved as a path of names from the tutorial root and found again through
    /// TutorialRoot.GetProxyTarget when the tutorial is prepared for play.
    /// </summary>
    public interface IStyledProxy
    {
        Transform target { get; set; }
        string targetPath { get; set; }

        void PrepareForPlay(StyledRoot root);

        /// <summary>
        /// The names from the nearest TutorialRoot (or scene root) down to the target, joined by
        /// StyledProxy.PathDelimiter. Without a target the saved path is kept.
        /// </summary>
        string TargetPath() => target != null ? StyledProxy.PathOf(target) : targetPath ?? "";
    }

    /// <summary>A tutorial element that sends a message when it plays.</summary>
    public interface ICoreMessageSender
    {
        /// <summary>True: the message goes to the task (runs the task sequence named Message).</summary>
        bool TargetTask { get; set; }
        string Message { get; set; }
        string MessageParams { get; set; }
    }

    /// <summary>A tutorial element that reacts to messages sent to its object.</summary>
    public interface ICoreMessageReceiver
    {
        void ReceiveMessage(Transform sender, string message, string messageParams = null);
    }

    /// <summary>
    /// Base of the proxies: holds the target and its path and resolves the target from the root.
    /// Play waits the delay, then acts.
    /// </summary>
    public class StyledProxy : StyledContainer, IStyledProxy, ITutorialComponent
    {
        public const string PathDelimiter = "::";

        [field: SerializeField]
        public Transform target { get; set; }

        [field: SerializeField]
        public string targetPath { get; set; }

        public float delay;

        protected TutorialRoot _root;

        public override string GetComponentType() => GetType().Name;

        public string TargetPath() => target != null ? PathOf(target) : targetPath ?? "";

        /// <summary>
        /// The names from the nearest TutorialRoot (or scene root) down to t, joined by
        /// PathDelimiter; at most 20 levels.
        /// </summary>
        public static string PathOf(Transform t)
        {
            Transform p = t;
            string path = "";
            bool isRoot = false;
            int fuse = 20;
            while (!isRoot && fuse-- > 0)
            {
                if (p.GetComponent<TutorialRoot>() != null || p.parent == null)
                    isRoot = true;

                path = path == "" ? p.name : p.name + PathDelimiter + path;
                p = p.parent;
            }

            return path;
        }

        public virtual void PrepareForPlay(StyledRoot root)
        {
            _root = root as TutorialRoot;
            Transform found = _root?.GetProxyTarget(targetPath);
            if (found != null)
                target = found;
        }

        public void Play()
        {
            if (target == null && _root != null)
                target = _root.GetProxyTarget(targetPath);

            if (delay > 0 && isActiveAndEnabled)
                StartCoroutine(ActAfterDelay());
            else
                Act();
        }

        private IEnumerator ActAfterDelay()
        {
            yield return new WaitForSeconds(delay);
            Act();
        }

        /// <summary>What the proxy does to its target when it plays.</summary>
        protected virtual void Act()
        {
        }
    }

    /// <summary>Puts the target where this object is, with this object's size.</summary>
    public class TransformProxy : StyledProxy
    {
        public override string GetComponentType() => "TransformProxy";

        protected override void Act()
        {
            if (!(transform is RectTransform from) || !(target is RectTransform to))
                return;

            to.anchoredPosition = from.anchoredPosition;
            to.sizeDelta = from.sizeDelta;
            to.localEulerAngles = from.localEulerAngles;
        }
    }

    /// <summary>
    /// Shows this object's (styled) sprite on the target's Image, at the sprite's native size or
    /// stretched over the target's parent when asked.
    /// </summary>
    public class StyledImageProxy : StyledProxy
    {
        public bool useNativeSize;
        public bool useStretchedAnchors;

        public override string GetComponentType() => "StyledImageProxy";

        protected override void Act()
        {
            Image source = GetComponent<Image>();
            Image image = target != null ? target.GetComponent<Image>() : null;
            if (source == null || image == null)
                return;

            image.sprite = source.sprite;
            image.color = source.color;
            if (useNativeSize)
                image.SetNativeSize();

            if (useStretchedAnchors)
            {
                image.rectTransform.anchorMin = Vector2.zero;
                image.rectTransform.anchorMax = Vector2.one;
                image.rectTransform.sizeDelta = Vector2.zero;
                image.rectTransform.anchoredPosition = Vector2.zero;
            }
        }
    }

    /// <summary>Where a task shows the image of one of its objects, by key.</summary>
    public interface ITutorialSceneImageProvider
    {
        bool TryGetSpriteWithKey(string key, out Sprite sprite);
    }

    /// <summary>
    /// Copies the image of a task object (by key, once the trial has started) onto the target's
    /// Image, or onto this object's own Image when targetSelf is set.
    /// </summary>
    public class StyledCopyTaskImageToTarget : StyledProxy
    {
        public string taskSceneObjectKey;
        public bool targetSelf;

        public override string GetComponentType() => "StyledCopyTaskImageToTarget";

        protected override void Act()
        {
            ParallelTutorialCoordinator coordinator = _root?.parallelTutorialCoordinator;
            if (coordinator == null)
                return;

            coordinator.EventQueue.WaitUntilTrialStart(CopyImage);
        }

        private void CopyImage()
        {
            var provider = _root?.parallelTutorialCoordinator?.SceneObjectProvider as ITutorialSceneImageProvider;
            Transform destination = targetSelf ? transform : target;
            Image image = destination != null ? destination.GetComponent<Image>() : null;
            if (provider == null || image == null)
                return;

            if (provider.TryGetSpriteWithKey(taskSceneObjectKey, out Sprite sprite))
                image.sprite = sprite;
        }
    }

    /// <summary>Writes the resource set's text for Selector into the target's label.</summary>
    public class StyledTextValueProxy : StyledProxy
    {
        [field: SerializeField]
        public string Selector { get; set; } = "";

        public override string GetComponentType() => "StyledTextValueProxy";

        protected override void Act()
        {
            TextMeshProUGUI text = target != null ? target.GetComponent<TextMeshProUGUI>() : null;
            CoreTextValueProvider provider = _root != null ? _root.ResourceSet()?.textValueProvider : null;
            if (text == null || provider == null)
                return;

            string value = provider.GetText(Selector);
            if (value != null)
                text.text = value;
        }
    }

    /// <summary>
    /// Writes the battery's tutorial configuration text at index Selector into the target's label,
    /// as CoreStyledTextValueByIndex does for its own.
    /// </summary>
    public class StyledTextValueByIndexProxy : StyledProxy
    {
        [field: SerializeField]
        public int Selector { get; set; }

        public override string GetComponentType() => "StyledTextValueByIndexProxy";

        protected override void Act()
        {
            TextMeshProUGUI text = target != null ? target.GetComponent<TextMeshProUGUI>() : null;
            if (text == null || !BatteryManager.HasConfiguration<CoreTutorialConfigurationOptions>())
                return;

            var options = BatteryManager.GetConfiguration<CoreTutorialConfigurationOptions>().ReturnConfigStringList();
            text.text = options[Selector];
        }
    }

    /// <summary>Gives the target this object's anchors (its viewport within the parent).</summary>
    public class StyledViewportSender : StyledProxy
    {
        public override string GetComponentType() => "StyledViewportSender";

        protected override void Act()
        {
            if (!(transform is RectTransform from) || !(target is RectTransform to))
                return;

            to.anchorMin = from.anchorMin;
            to.anchorMax = from.anchorMax;
        }
    }

    /// <summary>
    /// Sends Message (with MessageParams) to every receiver on the target, or, with TargetTask,
    /// asks the task to run its sequence named Message.
    /// </summary>
    public class StyledMessageSender : StyledProxy, ICoreMessageSender
    {
        [field: SerializeField]
        public bool TargetTask { get; set; }

        [field: SerializeField]
        public string Message { get; set; }

        [field: SerializeField]
        public string MessageParams { get; set; }

        public override string GetComponentType() => "StyledMessageSender";

        protected override void Act()
        {
            if (TargetTask)
            {
                _root?.parallelTutorialCoordinator?.EventQueue.RunSequence(Message);
                return;
            }

            if (target == null)
                return;

            foreach (ICoreMessageReceiver receiver in target.GetComponents<ICoreMessageReceiver>())
                receiver.ReceiveMessage(transform, Message, MessageParams);
        }
    }

    /// <summary>Base of the elements that react to messages; by itself it ignores them.</summary>
    public class StyledMessageReceiver : StyledContainer, ICoreMessageReceiver
    {
        public override string GetComponentType() => "StyledMessageReceiver";

        public virtual void ReceiveMessage(Transform sender, string message, string messageParams = null)
        {
        }
    }

    /// <summary>The pointing hand of a tutorial screen; hand says which one is drawn.</summary>
    public class TutorialPointer : StyledContainer
    {
        public enum Hand
        {
            Right,
            Left
        }

        public Hand hand = Hand.Right;

        public override string GetComponentType() => "TutorialPointer";
    }

    /// <summary>
    /// Marks one screen of a tutorial. The root collects them after building and hides them; the
    /// tutorial view shows one at a time.
    /// </summary>
    public class StyledScreenViewElements : MonoBehaviour
    {
    }

    /// <summary>
    /// The blue memory box: a memory box whose border-and-fill and focus border can be turned off.
    /// </summary>
    public class StyledMemoryBoxBlue : StyledMemoryBox
    {
        public bool enableBorderAndFill = true;
        public bool enableFocusBorder = true;

        public override string GetComponentType() => "StyledMemoryBoxBlue";

        public override void ApplyBase()
        {
            if (border != null)
                border.gameObject.SetActive(enableBorderAndFill);
            if (focusBorder != null)
                focusBorder.gameObject.SetActive(enableFocusBorder);

            base.ApplyBase();
        }
    }
}
