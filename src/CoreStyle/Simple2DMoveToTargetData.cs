/*
 * Snapshots a Simple2DMoveToTarget tween's offset and timing. It can also describe a target
 * transform as a name path up to its tutorial root.
 */
using UnityEngine;
using DG.Tweening;
using CoreTutorial;

namespace CoreStyle
{
    [System.Serializable]
    public class Simple2DMoveToTargetData
    {
        public bool isPartOfPrefab;

        public Vector2 offset;
        public float delay;
        public float duration = 0.33f;
        public Ease ease = Ease.OutQuad;
        public AnimationCurve curve;

        public Simple2DMoveToTargetData(Simple2DMoveToTarget component)
        {
            offset = component.offset;
            delay = component.delay;
            duration = component.duration;
            ease = component.ease;
            curve = component.curve;
        }

        public string TargetPath(Transform target)
        {
            if (target == null) return "";

            var p = target;
            string path = "";
            bool isRoot = false;
            int fuse = 20;
            // Walks up at most 20 levels and stops at the first TutorialRoot or parentless
            // transform, which is included in the path. For Canvas/Panel/Button with the root on
            // Canvas, the result joins Canvas, Panel and Button with PathDelimiter.
            while (!isRoot && fuse-- > 0)
            {
                if (p.GetComponent<TutorialRoot>() != null || p.parent == null)
                {
                    isRoot = true;
                }
                path = path == "" ? p.name : p.name + StyledProxy.PathDelimiter + path;
                p = p.parent;
            }

            return path;
        }
    }
}
