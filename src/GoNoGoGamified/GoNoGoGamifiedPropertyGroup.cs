/*
 * Declares the editable settings of the gamified GoNoGo game and how each one is shown. The
 * class-level display attributes give each setting a key, a label and its numbers. Each property
 * carries the same key through DisplayInputField. The two dropdown attributes name, as strings,
 * the static choice methods at the bottom of the class, which build their entries each time they
 * are called. GameSceneName tells the shared gamified base which scene this group uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Localization;
using RALNOFEN.Parameters;
using DG.Tweening.Plugins.Core;
using UnityEngine;

namespace GoNoGoGamified
{
    [PropertyChoiceTitle("GoNoGo Game", "GoNoGoGame", ChoiceRenderingModifier.Normal)]
    [StringDropdownDisplay("RenderingQuality", "Rendering Quality", "default", false, "RenderingQualityChoices", false)]
    [EnumDropdownDisplay("EnvironmentQuality", "Environment Quality", 0, "EnvironmentQualityChoices")]
    [BoolDisplay("UnloadGameSceneOnFinish", "Unload game scene when done", true)]
    [DoubleFieldDisplay("Speed", "Speed", 35, 0.01d, double.MaxValue)]
    [DoubleFieldDisplay("JumpDuration", "Jump Duration", 0.8d)]
    [DoubleFieldDisplay("JumpHeight", "Jump Height", 1.5d)]
    [DoubleFieldDisplay("DuckDuration", "Duck Duration", 0.8d)]
    [DoubleFieldDisplay("LaneSwitchDuration", "Lane Switch Duration", 0.4d)]
    [IntFieldDisplay("MaxObstaclesLaneWidth", "Max Obstacles Lane Width", 4, minValue: 1, maxValue: 4)]
    public class GoNoGoGamifiedPropertyGroup : CommonGamifiedPropertyGroup
    {
        public override string GameSceneName => "GoNoGoGameScene";

        public enum GameQuality
        {
            High, Low
        }
        
        /// <summary>
        /// Each DisplayInputField key matches a key given in one of the class-level display
        /// attributes, which is how a property is tied to its label and numbers.
        /// </summary>
        [DisplayInputField("RenderingQuality")] public string RenderingQuality { get; set; }
        [DisplayInputField("EnvironmentQuality")] public GameQuality EnvironmentQuality { get; set; }
        [DisplayInputField("UnloadGameSceneOnFinish")] public override bool UnloadGameSceneOnFinish {get;set;}
        [DisplayInputField("Speed")] public double Speed { get; set; }
        [DisplayInputField("JumpDuration")] public double JumpDuration { get; set; }
        [DisplayInputField("JumpHeight")] public double JumpHeight { get; set; }
        [DisplayInputField("DuckDuration")] public double DuckDuration { get; set; }
        [DisplayInputField("LaneSwitchDuration")] public double LaneSwitchDuration { get; set; }

        /// <summary>
        /// Builds the list from Unity's configured quality level names, with "default" put first.
        /// For example, names Low and High give default, Low, High.
        /// </summary>
        public static List<string> RenderingQualityChoices() => QualitySettings.names.Prepend("default").ToList();

        public static List<ValueNamePair> EnvironmentQualityChoices() => GetEnumChoices<GameQuality>();

        /// <summary>
        /// Pairs each enum value's integer with its name. For GameQuality this gives 0 for High and
        /// 1 for Low, so the 0 in the EnvironmentQuality attribute pairs with High.
        /// </summary>
        private static List<ValueNamePair> GetEnumChoices<T>() where T : Enum =>
            Enum.GetValues(typeof(T)).Cast<T>()
                .Select(x => new ValueNamePair(Convert.ToInt32(x), x.ToString())).ToList();
    }
}
