using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoNoGo
{
    /// <summary>
    /// A navigation direction. The compass names and the screen names are the same four values,
    /// in the order of the nav group's buttons (North, East, South, West).
    /// </summary>
    public enum GoNoGoDirection
    {
        North = 0,
        East = 1,
        South = 2,
        West = 3,

        Up = North,
        Right = East,
        Down = South,
        Left = West,
    }

    /// <summary>
    /// Which nav buttons are shown.
    /// </summary>
    public enum NavButtonLayout
    {
        LeftRight,
        UpDown,
        UpDownLeftRight,
    }

    /// <summary>
    /// How nav responses are given: by buttons, or by dragging/swiping the draggable.
    /// </summary>
    public enum NavInputMethod
    {
        Button,
        Tap,
        Swipe,
    }

    /// <summary>
    /// Which collectible response buttons are shown.
    /// </summary>
    public enum GoNoGoButtonLayout
    {
        Both,
        Left,
        Right,
    }

    /// <summary>
    /// The difficulty class that selects the crash-score table of GoNoGoTaskOutput.
    /// </summary>
    public enum GoNoGoDifficultyClass
    {
        Easy,
        Medium,
        Hard,
    }

    /// <summary>
    /// The height a runner is at: jumping (High), ducking (Low) or on the ground (Normal).
    /// </summary>
    public enum GoNoGoLevel
    {
        Normal,
        High,
        Low,
    }

    /// <summary>
    /// A view that collects a trial's responses: the collectible one and the nav one, each null
    /// until given.
    /// </summary>
    public interface IGoNoGoResponseSource
    {
        GoNoGoCollectibleResponse GetCollectibleResponse();
        GoNoGoNavResponse GetNavResponse();
    }

    /// <summary>Response values a GoNoGo view sends to the sequence.</summary>
    public static class Nav
    {
        public static class Direction
        {
            /// <summary>A response not tied to one nav direction, such as a collectible tap.</summary>
            public const int Any = 0;
        }
    }

    /// <summary>The look a GoNoGo stage is given.</summary>
    public enum SkinType
    {
        GoNoGo,
        ACE,
        ADHD,
    }

    /// <summary>A component that gives the task's scene one look when applied.</summary>
    public interface ISkin
    {
        SkinType SkinType { get; }
        void Apply();
    }

    /// <summary>Holds what skins share: the settings a skin can be given.</summary>
    public class Skin
    {
        /// <summary>Settings of one skin (layout offsets and the like).</summary>
        public interface ISkinConfig
        {
        }
    }

    public static class GoNoGoDirectionUtils
    {
        /// <summary>
        /// The direction the drag delta points to among those the layout allows, and how close it
        /// is to it: the cosine of the angle between them times the drag length, so a short or
        /// off-axis drag gives a small closeness. A zero delta gives closeness 0.
        /// </summary>
        public static (GoNoGoDirection direction, float closeness) GetClosestDirection(Vector2 delta, NavButtonLayout layout)
        {
            var best = GoNoGoDirection.North;
            float bestCloseness = float.MinValue;
            foreach (var direction in AllowedDirections(layout))
            {
                float closeness = Vector2.Dot(delta, ToVector(direction));
                if (closeness > bestCloseness)
                {
                    bestCloseness = closeness;
                    best = direction;
                }
            }
            return (best, Math.Max(0f, bestCloseness));
        }

        public static IEnumerable<GoNoGoDirection> AllowedDirections(NavButtonLayout layout)
        {
            if (layout != NavButtonLayout.LeftRight)
            {
                yield return GoNoGoDirection.North;
                yield return GoNoGoDirection.South;
            }
            if (layout != NavButtonLayout.UpDown)
            {
                yield return GoNoGoDirection.East;
                yield return GoNoGoDirection.West;
            }
        }

        public static Vector2 ToVector(GoNoGoDirection direction)
        {
            switch (direction)
            {
                case GoNoGoDirection.North: return Vector2.up;
                case GoNoGoDirection.South: return Vector2.down;
                case GoNoGoDirection.East: return Vector2.right;
                default: return Vector2.left;
            }
        }
    }
}
