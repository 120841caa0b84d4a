/*
 * Draws and animates a pointer arrow on a UI canvas: the first child is the line, whose width is
 * its length, and that line's first child is the arrowhead. Length and angle come either from
 * fixed values or from the distance and direction to a target transform, and the start can first
 * be moved onto another transform. PrepareForPlay resolves the path strings through the
 * TutorialRoot, Start sets the initial length, angle, arrow size and color, and Play grows the
 * line to full length, tweened and optionally delayed. Update hides the object while the line has
 * zero width during play, and in edit mode the full pointer is drawn as a preview.
 */
using UnityEngine;
using DG.Tweening;
using CoreStyle;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace CoreTutorial
{
    /// <summary>
    /// ExecuteInEditMode makes Start and Update run in the editor too, which is why most runtime
    /// steps check Application.isPlaying.
    /// </summary>
    [ExecuteInEditMode]
    public class PointerLineAnimator : StyledContainer, IStyledProxy, ITutorialComponent
    {
        [SerializeField] public Color pointerColor = new (1, 1, 1, 1);
        [field: SerializeField] public float initialSize { get; set; }
        [field: SerializeField] public float targetSize { get; set; }
        public float duration = 0.33f;
        public Ease ease = Ease.OutQuad;
        public float delay = 0.0f;
        public AnimationCurve curve;
        [field: SerializeField][field: Tooltip("The canvas this animator is used in. \n \n Used to get canvas scale factor for accurate positioning when start/end positions are overriden.")] public Canvas canvas { get; set; }
        public string canvasPath { get; set; }
        [field: SerializeField][field: Tooltip("The RectTransform of the target the line's start position will be set to. \n \n If left empty, will use the Pointer Line Animator's position in scene.")] public Transform startPositionTarget { get; set; }
        public string startPositionTargetPath { get; set; }
        [field: SerializeField][field: Tooltip("The offset for the position of the line's new start position \n \n Only used if the startPositionTarget is set.")] public Vector3 startPositionTargetOffset { get; set; }
        [field: SerializeField][field: Tooltip("The RectTransform of the target the line's end position will be calculated to. \n \n If left empty, will use targetSize.")] public Transform target { get; set; }
        public string targetPath { get; set; }
        [field: SerializeField][field: Tooltip("The offset for the position of the line's new start position \n \n Only used if the startPositionTarget is set.")] public Vector3 targetOffset { get; set; }
        [field: SerializeField] public float rotation { get; set; }
        [field: SerializeField] public float lineWidth { get; set; }
        [field: SerializeField] public float arrowHeight { get; set; }
        [field: SerializeField] public float arrowWidth { get; set; }
        /// <summary>
        /// Used by StartAfterDelay to drop a second delayed start while one is still waiting.
        /// </summary>
        bool _isDelaying = false;
        float _delayEndTime = 0f;

        RectTransform pointerLine;
        RectTransform arrowHead;
        protected TutorialRoot _root;
        
        public override string GetComponentType()
        {
            return "PointerLineAnimator";
        }

        public void Start()
        {
            // Moves the object before anything is measured, because both length and angle are
            // taken from transform.position.
            ApplyStartPositionOverride();
            if (Application.isPlaying)
            {
                // GetComponentInChildren also checks the object itself, so this finds child 0's
                // own RectTransform.
                pointerLine = transform.GetChild(0).gameObject.GetComponentInChildren<RectTransform>() as RectTransform;
                // Only the width is set; the line keeps its scene height here, while UpdatePointer
                // sets the height to lineWidth.
                pointerLine.sizeDelta = new Vector2(initialSize, pointerLine.sizeDelta.y);
                pointerLine.transform.rotation = Quaternion.Euler(0, 0, GetRotation());
                arrowHead = (pointerLine.gameObject.transform.GetChild(0)).gameObject.GetComponentInChildren<RectTransform>() as RectTransform;
                arrowHead.sizeDelta = new Vector2(arrowWidth, arrowHeight);

                SetColor(pointerColor);

                // An initialSize of 0 hides the pointer until the tween gives the line some width.
                if (initialSize == 0)
                {
                    gameObject.transform.localScale = Vector3.zero;
                }
                else
                {
                    gameObject.transform.localScale = Vector3.one;
                }


            } else
            {
                UpdatePointer();
            }
        }

        public void PrepareForPlay(StyledRoot root)
        {
            _root = root as TutorialRoot;
            startPositionTarget = _root?.GetProxyTarget(startPositionTargetPath);
            // The canvas is taken from the root's parents; its scaleFactor is read whenever a
            // target or start override is set.
            canvas = _root?.GetComponentInParent<Canvas>();
            target = _root?.GetProxyTarget(targetPath);
        }

        public void Play()
        {
            if (Application.isPlaying)
            {
                StartTween();
            }
        }

        public void StartTween()
        {
            if (Application.isPlaying)
            {
                // A delay of zero or less starts the tween at once.
                if (delay > 0)
                {
                    StartCoroutine(StartAfterDelay());
                } else {
                    DoTween();
                }
            }
        }

        public void Update()
        {

            if (pointerLine == null)
            {
                pointerLine = transform.GetChild(0).gameObject.GetComponentInChildren<RectTransform>() as RectTransform;
            }

            // Runs every frame, so scale follows width: zero while the width is exactly 0 in play
            // mode, and always one when not playing.
            if (pointerLine.sizeDelta.x == 0 && Application.isPlaying)
            {
                gameObject.transform.localScale = Vector3.zero;
            }
            else
            {
                gameObject.transform.localScale = Vector3.one;
            }
        }

        protected virtual void DoTween()
        {
            if (Application.isPlaying)
            {
                // A duration of zero or less sets the final width immediately.
                if (duration > 0)
            {
                if (pointerLine == null)
                {
                    pointerLine = transform.GetChild(0).gameObject.GetComponentInChildren<RectTransform>() as RectTransform;
                }
                // Only the x size is tweened toward the target length; the current height is kept.
                DG.Tweening.DOTweenModuleUI.DOSizeDelta(pointerLine, new Vector2(GetTargetLength(), pointerLine.sizeDelta.y), duration).SetEase(ease);
            } else {
                pointerLine.sizeDelta = new Vector2(GetTargetLength(), pointerLine.sizeDelta.y);;
            }
            }
        }

        protected virtual IEnumerator StartAfterDelay()
        {
            if (Application.isPlaying)
            {
                // While a delay is still pending, a further start returns at once. Example: with
                // delay 1, Play at time 0 and again at 0.5 gives a single tween at time 1.
                if (_isDelaying && Time.time < _delayEndTime) yield break;
                _isDelaying = true;
                _delayEndTime = Time.time + delay;
                yield return new WaitForSeconds(delay);
                _isDelaying = false;
                DoTween();
            }
        }

        private void SetColor(Color color)
        {
            List<Image> images = new List<Image>(this.GetComponentsInChildren<Image>());
            foreach (Image image in images)
            {
                image.color = color;
            }
        }

        public void UpdatePointer()
        {
            ApplyStartPositionOverride();
            gameObject.transform.localScale = Vector3.one;

            if (pointerLine == null)
            {
                pointerLine = transform.GetChild(0).gameObject.GetComponentInChildren<RectTransform>() as RectTransform;
            }

            pointerLine.transform.rotation = Quaternion.Euler(0, 0, GetRotation());
            // Sets the finished pointer at full length for the editor preview, with its thickness
            // from lineWidth.
            pointerLine.sizeDelta = new Vector2(GetTargetLength(), lineWidth);

            if (arrowHead == null)
            {
                arrowHead = (pointerLine.gameObject.transform.GetChild(0)).gameObject.GetComponentInChildren<RectTransform>() as RectTransform;
            }
            arrowHead.sizeDelta = new Vector2(arrowWidth, arrowHeight);
            
            SetColor(pointerColor);
        }

        /// <summary>
        /// Positions are in world space while the width is in canvas units, so the offset is scaled
        /// up by scaleFactor and the distance scaled back down. Example: scaleFactor 2 and a world
        /// distance of 300 give a width of 150.
        /// </summary>
        private float GetTargetLength()
        {
            if (target != null)
            {
                var targetStartPos = transform.position;
                var targetEndPos = (target.position + targetOffset * canvas.scaleFactor);
                return (CalculateLength(targetStartPos, targetEndPos)/canvas.scaleFactor);
            } else {
                return targetSize;
            }
        }

        /// <summary>
        /// Uses the same end point as GetTargetLength, so length and angle both aim at the target
        /// plus offset.
        /// </summary>
        private float GetRotation()
        {
            if (target != null)
            {
                var targetStartPos = transform.position;
                var targetEndPos = (target.position + targetOffset * canvas.scaleFactor);
                return CalculateRotation(targetStartPos, targetEndPos);
            } else {
                return rotation;
            }
        }

        private float CalculateLength(Vector3 start, Vector3 end)
        {
            var difference = end - start;
            var magnitude = Vector3.Magnitude(difference);

            return magnitude;
        }

        /// <summary>
        /// Acos of the dot with the right axis gives 0 to 180 degrees; when the direction points
        /// downward it is mirrored to 360 minus that, so the result runs 0 to 360 counter-clockwise
        /// from the right. Example: straight down gives acos(0) = 90, mirrored to 270; straight
        /// left gives 180. If start and end coincide, Normalize returns a zero vector and the
        /// result is 90.
        /// </summary>
        private float CalculateRotation(Vector3 start, Vector3 end)
        {
            var difference = end - start;
            var diffNormal = Vector3.Normalize(difference);
            float dot = Vector3.Dot(diffNormal, Vector3.right);
            float radians = Mathf.Acos(dot);
            float angle = radians * 180 / Mathf.PI;

            if(Vector3.Dot(diffNormal, Vector3.down) > 0) {
                return 360-angle;
            } else {
                return angle;
            }

        }

        /// <summary>
        /// The offset is in canvas units and is scaled into world space by scaleFactor.
        /// </summary>
        private void ApplyStartPositionOverride() {
            if (startPositionTarget != null) {
                transform.position = startPositionTarget.position + startPositionTargetOffset * canvas.scaleFactor;
            }
        }

        /// <summary>
        /// Walks up from the target, prepending each name with "::", until the first ancestor
        /// carrying a TutorialRoot, or the topmost transform, has been added, for at most 20
        /// levels. Example: Root &gt; Panel &gt; Button with the TutorialRoot on Root gives
        /// "Root::Panel::Button". A null target gives an empty string.
        /// </summary>
        public string GetTargetPath (Transform target)
        {
            if (target == null) return "";
            Transform currentTarget = target;
            string returnPath = "";
            bool found = false;
            int safetyCounter = 20;
            while (!found && safetyCounter-- > 0)
            {
                if (currentTarget.GetComponent<TutorialRoot>() != null || currentTarget.parent == null)
                {
                    found = true;
                }
                returnPath = returnPath == "" ? currentTarget.name : currentTarget.name + "::" + returnPath;
                currentTarget = currentTarget.parent;
            }
            return returnPath;
        }

        public void EditorUpdate()
        {
            UpdatePointer();
        }

        public void EditorShowTo()
        {

       }

        /// <summary>
        /// Only in edit mode, and only while the object is selected, the preview is redrawn each
        /// time gizmos are drawn.
        /// </summary>
        protected virtual void OnDrawGizmosSelected()
        {
            if (Application.isPlaying) return;
            EditorUpdate();
        }
    }
}
