/*
 * Stores the settings for one tutorial task as plain public fields: where its resources and images
 * come from, an optional replacement image with fitting options, whether incorrect answers are
 * shown, a preloaded image list with the bundle holding it, and which tutorial to run. The class
 * implements ITaskConfig but has no behavior of its own, so every value here is read and acted on
 * by other code.
 */
namespace CoreTutorial
{
    using System.Collections.Generic;
    using UnityEngine;
    using TaskPattern;
    using CoreTro;
    using Downloadable;

    /// <summary>
    /// No constructor is declared, so the strings, list and downloadable references start null and
    /// showIncorrectAnswers starts false until something assigns them.
    /// </summary>
    public class CoreTutorialTaskConfig : ITaskConfig
    {
        /// <summary>
        /// Values run consecutively from None = 0 in declaration order, so MAX, the last member,
        /// equals the number of members declared above it.
        /// </summary>
        public enum TutorialID {
            None = 0,
            /// <summary>
            /// Only None has an explicit value, so adding or removing a member anywhere above MAX
            /// shifts the integer of every member after it, which matters to anything that stores
            /// or compares these values as numbers.
            /// </summary>
            generic_splash,
            cancellation_dog,
            cancellation_dog_practice,
            cancellation_dog_assessment,
            cancellation_cat,
            cancellation_cat_practice,
            cancellation_cat_assessment,
            cancellation_letter,
            cancellation_mixed,
            cancellation_mixed_practice,
            cancellation_mixed_assessment,
            corsi,
            corsi_tap,
            corsi_practice,
            corsi_practice_simple,
            corsi_assessment,
            flanker,
            flanker_practice,
            flanker_assessment,
            gonogo_nongamified_spatial,
            gonogo_nongamified_spatial_ADHD,
            gonogo_nongamified_nonspatial,
            gonogo_rt,
            knowledge_builder,
            knowledge_builder_practice,
            knowledge_builder_assessment,
            letter_number,
            letter_number_adhd,
            letter_number_practice,
            letter_number_assessment,
            math_fluency,
            mental_rotation,
            mental_rotation_practice,
            mental_rotation_assessment,
            millhill,
            millhill_practice,
            millhill_assessment,
            mot,
            mot_practice,
            mot_assessment,
            nback_n1,
            nback_n2,
            nback_n3,
            nback_circles_n1,
            nback_circles_n2,
            nback_circles_n3,
            nback_practice_n1,
            nback_practice_n2,
            nback_practice_n3,
            nback_assessment,
            paper_folding,
            paper_folding_practice,
            paper_folding_assessment,
            pasat,
            rapm,
            rapm_practice,
            rapm_assessment,
            reading_speed,
            rule_switch_color_tutorial,
            rule_switch_color_practice,
            rule_switch_color_assessment,
            rule_switch_shape,
            rule_switch_shape_practice,
            rule_switch_shape_assessment,
            rule_switch_letter,
            rule_switch_letter_practice,
            rule_switch_letter_assessment,
            rule_switch_number,
            rule_switch_number_practice,
            rule_switch_number_assessment,
            rule_switch_mixed,
            rule_switch_mixed_practice,
            rule_switch_mixed_assessment,
            rule_switch_letter_number,
            shipley,
            shipley_practice,
            shipley_assessment,
            ucmrt,
            ucmrt_practice,
            ucmrt_assessment,
            ufov_face,
            ufov_face_practice,
            ufov_face_assessment,
            ufov_mixed,
            ufov_mixed_practice,
            ufov_mixed_assessment,
            ufov_star,
            ufov_star_practice,
            ufov_star_assessment,
            ufov_distractor,
            ufov_distractor_practice,
            ufov_distractor_assessment,
            verbal_knowledge,
            MAX
        }

        public string resourceSetId;
        public string imageSetProviderId;
        public DownloadableImageFile troImageOverride;
        public ImageFitterOptions imageFitterOptions;
        public bool showIncorrectAnswers;

        // for preloaded images
        public List<(string, string)> sharedImageData; // pairs of (image filepath, variant name)
        public DownloadableAssetBundle sharedImagesBundle; // holds preloaded images
        /// <summary>
        /// Left unassigned, this holds None, because None is the enum's zero value.
        /// </summary>
        public TutorialID tutorialID;
    }
}
