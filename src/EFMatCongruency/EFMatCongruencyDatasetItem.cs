/*
 * Describes one trial's attributes as enum and string fields, together with the enums that name
 * the possible values of each attribute.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyDatasetItem
    {
        public TrialType trialType;
        public Direction direction;
        public ProblemType problemType;
        public StimType stimType;
        public StimImage stimImage;
        public StimShape stimShape;
        public StimColor stimColor;
        public Stim stim;
        public FirstAssessment firstAssessment;
        public string problemValueStimA;
        public string problemValueStimB;
        public string letterNumTrialType;
        public string letterNumProblemType;

        /// <summary>
        /// Each MAX member follows the real values, so it equals their count; TrialType.MAX is 2,
        /// for example, and can serve as a loop bound.
        /// </summary>
        public enum TrialType
        {
            Congruent = 0,
            Incongruent,
            MAX
        }

        public enum Direction
        {
            Left = 0,
            Right,
            MAX,
            // The flanker task's names for a response: a timeout, or the side of the button pressed.
            TIMEOUT,
            /// <summary>
            /// These are aliases, not new values: TARGET_LEFT equals Left (0) and TARGET_RIGHT
            /// equals Right (1), while TIMEOUT is 3 and so lies outside a 0 to MAX-1 loop.
            /// </summary>
            TARGET_LEFT = Left,
            TARGET_RIGHT = Right
        }

        public enum ProblemType
        {
            Color = 0,
            Shape,
            MAX
        }

        public enum Stim
        {
            TargetLeft = 0,
            TargetRight,
            NonTargetLeft,
            NonTargetRight,
            MAX
        }

        public enum StimType
        {
            Shapes = 0,
            CatsAndDogs,
            LetterNumbers,
            Images,
            MAX
        }

        public enum StimImage
        {
            A = 0,
            B,
            MAX
        }

        public enum StimShape
        {
            Square,
            Circle,
            MAX
        }

        public enum StimColor
        {
            Red,
            Blue,
            MAX
        }
        /// <summary>
        /// FirstAssessment.Color is 1 while ProblemType.Color is 0, so converting between these two
        /// enums by integer value does not keep matching names.
        /// </summary>
        public enum FirstAssessment
        {
            Shapes = 0,
            Colors,
            MAX,
            // The rule-switch sequence generator's and rule switch stage's names.
            Shape = Shapes,
            Color = Colors
        }

    }
}
