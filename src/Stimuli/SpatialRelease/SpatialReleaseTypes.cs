/*
 * Defines the values that spatial-release and pipes trials draw on (callsigns, colors, numbers,
 * talkers and languages) and the selectable property groups that pick them. Each enum ends in MAX.
 * RandomSelectionBase.All treats MAX as the upper bound of the real values, and the masker types
 * return it to mean "none". Fixed selections return their one configured value. Random selections
 * draw from the full list or from the ticked subset, using the randomizer handed in through
 * IRandomizer. A masking track remembers its last talker and callsign so that two maskers picked
 * in turn avoid the target's choices and each other's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Transforms;

namespace Stimuli.SpatialRelease
{
    /// <summary>Callsigns in recording-file order; MAX means none.</summary>
    public enum Callsign
    {
        /// <summary>
        /// The values run from 0 in declaration order and index the tick array of
        /// CustomRandomCallsign (Charlie is slot 0, Baron slot 7). Reordering the members changes
        /// which checkbox controls which callsign.
        /// </summary>
        Charlie = 0,
        Ringo,
        Laker,
        Hopper,
        Arrow,
        Tiger,
        Eagle,
        Baron,
        /// <summary>
        /// MAX equals the number of real callsigns (8). It sizes the tick array, and All keeps only
        /// the values below it, so it must stay the largest value.
        /// </summary>
        MAX
    }

    public enum SelectionColor
    {
        Color0 = 0,
        Color1,
        Color2,
        Color3,
        /// <summary>
        /// MAX is 4, the count of real colors, and sizes CustomRandomColorSelection's tick array.
        /// </summary>
        MAX
    }

    public enum SelectionNumber
    {
        /// <summary>
        /// _1 has the value 0, so a member's value is one less than the number in its name.
        /// </summary>
        _1 = 0,
        _2,
        _3,
        _4,
        _5,
        _6,
        _7,
        _8,
        MAX
    }

    /// <summary>Talkers 0-3 are male, 4-7 female.</summary>
    public enum Talker
    {
        /// <summary>
        /// The values 0 to 7 index CustomRandomTalker's tick array in the same order as its Talker0
        /// to Talker7 checkboxes.
        /// </summary>
        _0 = 0,
        _1,
        _2,
        _3,
        _4,
        _5,
        _6,
        _7,
        MAX
    }

    public enum TalkerLanguage
    {
        /// <summary>
        /// English is 0, which the language dropdowns use as their default; MAX is the language a
        /// disabled masker reports.
        /// </summary>
        English = 0,
        Spanish,
        Greek,
        MAX
    }

    /// <summary>The recording a track plays in one trial.</summary>
    public class SpatialReleaseTrackInfo
    {
        public Callsign callsign;
        public SelectionNumber number;
        public SelectionColor color;
        public Talker talker;
        public TalkerLanguage language;
        public bool enabled;

        /// <summary>
        /// Each enum is written as its member name instead of its number; for example, Talker._4
        /// becomes "_4".
        /// </summary>
        public LightJson.JsonObject Serialize() => new LightJson.JsonObject
        {
            ["Callsign"] = callsign.ToString(),
            ["Number"] = number.ToString(),
            ["Color"] = color.ToString(),
            ["Talker"] = talker.ToString(),
            ["Language"] = language.ToString(),
            ["Enabled"] = enabled
        };
    }

    public interface ISpatialReleaseLanguageUser
    {
        bool GetUsesLanguage(TalkerLanguage language);
    }

    /// <summary>
    /// In the shown implementations, GetTalkers lists every talker that GetTalker could return: one
    /// for a fixed choice, or all or the ticked ones for a random choice.
    /// </summary>
    public interface ITalkerSelection
    {
        Talker GetTalker();
        TalkerLanguage GetTalkerLanguage();
        List<Talker> GetTalkers();
    }

    public interface ICallsignSelection
    {
        Callsign GetCallsign();
        List<Callsign> GetCallsigns();
    }

    public interface INumberSelection
    {
        SelectionNumber GetSelectionNumber();
        List<SelectionNumber> GetSelectionNumbers();
    }

    public interface IColorSelection
    {
        SelectionColor GetSelectionColor();
        List<SelectionColor> GetSelectionColors();
    }

    /// <summary>What the target track of a spatial-release trial gives.</summary>
    public interface ICommonTargetTrack
    {
        bool HasLevelRegulation();
        Talker GetTalker();
        TalkerLanguage GetTalkerLanguage();
        Callsign GetCallsign();
        List<Talker> GetTalkers();
        List<Callsign> GetCallsigns();
        IBGCStream ApplyTransforms(IBGCStream inputStream, bool target);
    }

    public interface ITargetTrack : ICommonTargetTrack
    {
        TransformCollection GetTargetTransforms();
        SelectionColor GetColor();
        SelectionNumber GetNumber();
        List<SelectionColor> GetColors();
        List<SelectionNumber> GetNumbers();
    }

    public interface ITargetPipesTrack : ICommonTargetTrack
    {
        TransformCollection GetTargetTransforms();
    }

    /// <summary>A masking track of the pipes task: picks a talker and callsign other than the target's and the other masker's.</summary>
    public interface IMaskingPipesTrack
    {
        bool GetEnabled();
        bool HasLevelRegulation();
        TransformCollection GetMaskerTransforms();
        TalkerLanguage GetTalkerLanguage();
        /// <summary>
        /// The otherMasker argument lets two maskers avoid each other's picks. MaskingPipesTrack
        /// reads it only when the other masker is also a MaskingPipesTrack.
        /// </summary>
        Talker GenerateTalker(ICommonTargetTrack target, IMaskingPipesTrack otherMasker);
        Callsign GenerateCallsign(ICommonTargetTrack target, IMaskingPipesTrack otherMasker);
        IBGCStream ApplyTransforms(IBGCStream inputStream, bool target);
    }

    /// <summary>Base of the selections that draw from the renderer's randomizer.</summary>
    public abstract class RandomSelectionBase : StimulusPropertyGroup, IRandomizer
    {
        /// <summary>
        /// Set through IRandomizer so that draws use a randomizer the owner supplies; it is null
        /// until assigned.
        /// </summary>
        private Func<Random> randomizerGetter;
        /// <summary>
        /// If no getter was assigned, or the getter returns null, a new Random is created on every
        /// access, so the draws are then not tied to any shared generator.
        /// </summary>
        protected Random Randomizer => randomizerGetter?.Invoke() ?? new Random();

        void IRandomizer.AssignRandomizer(Func<Random> randomizerGetter) => this.randomizerGetter = randomizerGetter;

        /// <summary>
        /// Lists every value whose integer is below max, in enum order; for example,
        /// All(SelectionColor.MAX) gives Color0, Color1, Color2 and Color3.
        /// </summary>
        protected static List<T> All<T>(T max) where T : struct, Enum =>
            Enum.GetValues(typeof(T)).Cast<T>().Where(v => Convert.ToInt32(v) < Convert.ToInt32(max)).ToList();
    }

    [PropertyChoiceTitle("Fixed Talker", "")]
    [EnumDropdownDisplay("Talker", "Talker", 0)]
    [EnumDropdownDisplay("TalkerLanguage", "Language", (int)TalkerLanguage.English)]
    public class FixedTalker : StimulusPropertyGroup, ITalkerSelection
    {
        [DisplayInputField("Talker")] public Talker Talker { get; set; }
        [DisplayInputField("TalkerLanguage")] public TalkerLanguage TalkerLanguage { get; set; }

        Talker ITalkerSelection.GetTalker() => Talker;
        TalkerLanguage ITalkerSelection.GetTalkerLanguage() => TalkerLanguage;
        /// <summary>
        /// A fixed choice reports a one-item list holding its configured talker.
        /// </summary>
        List<Talker> ITalkerSelection.GetTalkers() => new List<Talker> { Talker };
    }

    [PropertyChoiceTitle("Random Talker", "")]
    [EnumDropdownDisplay("TalkerLanguage", "Language", (int)TalkerLanguage.English)]
    public class RandomTalker : RandomSelectionBase, ITalkerSelection
    {
        [DisplayInputField("TalkerLanguage")] public TalkerLanguage TalkerLanguage { get; set; }

        /// <summary>
        /// Draws from all eight talkers. The Language setting is reported separately and does not
        /// narrow the draw.
        /// </summary>
        Talker ITalkerSelection.GetTalker() => All(Talker.MAX).GetRandomElement(Randomizer);
        TalkerLanguage ITalkerSelection.GetTalkerLanguage() => TalkerLanguage;
        List<Talker> ITalkerSelection.GetTalkers() => All(Talker.MAX);
    }

    /// <summary>A random talker among the ticked ones.</summary>
    [PropertyChoiceTitle("Custom Random Talker", "")]
    [BoolDisplay("Talker0", "Talker 0 (Male)", true)]
    [BoolDisplay("Talker1", "Talker 1 (Male)", true)]
    [BoolDisplay("Talker2", "Talker 2 (Male)", true)]
    [BoolDisplay("Talker3", "Talker 3 (Male)", true)]
    [BoolDisplay("Talker4", "Talker 4 (Female)", true)]
    [BoolDisplay("Talker5", "Talker 5 (Female)", true)]
    [BoolDisplay("Talker6", "Talker 6 (Female)", true)]
    [BoolDisplay("Talker7", "Talker 7 (Female)", true)]
    [EnumDropdownDisplay("TalkerLanguage", "Language", (int)TalkerLanguage.English)]
    public class CustomRandomTalker : RandomSelectionBase, ITalkerSelection
    {
        /// <summary>
        /// Indexed by talker value and sized by Talker.MAX. Every slot starts true, matching the
        /// checkbox defaults.
        /// </summary>
        private readonly bool[] talkers = Enumerable.Repeat(true, (int)Talker.MAX).ToArray();

        /// <summary>
        /// Each checkbox property reads and writes one array slot, so the array is the only store
        /// of the ticks.
        /// </summary>
        [DisplayInputField("Talker0")] public bool Talker0 { get => talkers[0]; set => talkers[0] = value; }
        [DisplayInputField("Talker1")] public bool Talker1 { get => talkers[1]; set => talkers[1] = value; }
        [DisplayInputField("Talker2")] public bool Talker2 { get => talkers[2]; set => talkers[2] = value; }
        [DisplayInputField("Talker3")] public bool Talker3 { get => talkers[3]; set => talkers[3] = value; }
        [DisplayInputField("Talker4")] public bool Talker4 { get => talkers[4]; set => talkers[4] = value; }
        [DisplayInputField("Talker5")] public bool Talker5 { get => talkers[5]; set => talkers[5] = value; }
        [DisplayInputField("Talker6")] public bool Talker6 { get => talkers[6]; set => talkers[6] = value; }
        [DisplayInputField("Talker7")] public bool Talker7 { get => talkers[7]; set => talkers[7] = value; }
        [DisplayInputField("TalkerLanguage")] public TalkerLanguage TalkerLanguage { get; set; }

        /// <summary>
        /// Keeps the ticked talkers in enum order; if no box is ticked, the list is empty.
        /// </summary>
        private List<Talker> Ticked() => All(Talker.MAX).Where(t => talkers[(int)t]).ToList();

        /// <summary>
        /// The ticked list is rebuilt on every call, so a change to the boxes applies from the next
        /// draw.
        /// </summary>
        Talker ITalkerSelection.GetTalker() => Ticked().GetRandomElement(Randomizer);
        TalkerLanguage ITalkerSelection.GetTalkerLanguage() => TalkerLanguage;
        List<Talker> ITalkerSelection.GetTalkers() => Ticked();
    }

    [PropertyChoiceTitle("Fixed Callsign", "")]
    [EnumDropdownDisplay("Callsign", "Callsign", 0)]
    public class FixedCallsign : StimulusPropertyGroup, ICallsignSelection
    {
        [DisplayInputField("Callsign")] public Callsign Callsign { get; set; }

        Callsign ICallsignSelection.GetCallsign() => Callsign;
        /// <summary>
        /// A fixed choice reports a one-item list holding its configured callsign.
        /// </summary>
        List<Callsign> ICallsignSelection.GetCallsigns() => new List<Callsign> { Callsign };
    }

    /// <summary>A random callsign among the ticked ones.</summary>
    [PropertyChoiceTitle("Custom Random Callsign", "")]
    [BoolDisplay("Charlie", "Charlie", true)]
    [BoolDisplay("Ringo", "Ringo", true)]
    [BoolDisplay("Laker", "Laker", true)]
    [BoolDisplay("Hopper", "Hopper", true)]
    [BoolDisplay("Arrow", "Arrow", true)]
    [BoolDisplay("Tiger", "Tiger", true)]
    [BoolDisplay("Eagle", "Eagle", true)]
    [BoolDisplay("Baron", "Baron", true)]
    public class CustomRandomCallsign : RandomSelectionBase, ICallsignSelection
    {
        /// <summary>
        /// Indexed by callsign value, with every slot starting true, matching the checkbox
        /// defaults.
        /// </summary>
        private readonly bool[] callsigns = Enumerable.Repeat(true, (int)Callsign.MAX).ToArray();

        [DisplayInputField("Charlie")] public bool Charlie { get => callsigns[0]; set => callsigns[0] = value; }
        [DisplayInputField("Ringo")] public bool Ringo { get => callsigns[1]; set => callsigns[1] = value; }
        [DisplayInputField("Laker")] public bool Laker { get => callsigns[2]; set => callsigns[2] = value; }
        [DisplayInputField("Hopper")] public bool Hopper { get => callsigns[3]; set => callsigns[3] = value; }
        [DisplayInputField("Arrow")] public bool Arrow { get => callsigns[4]; set => callsigns[4] = value; }
        [DisplayInputField("Tiger")] public bool Tiger { get => callsigns[5]; set => callsigns[5] = value; }
        [DisplayInputField("Eagle")] public bool Eagle { get => callsigns[6]; set => callsigns[6] = value; }
        [DisplayInputField("Baron")] public bool Baron { get => callsigns[7]; set => callsigns[7] = value; }

        /// <summary>
        /// Keeps the ticked callsigns in enum order; both GetCallsign and GetCallsigns rebuild it
        /// on each call.
        /// </summary>
        private List<Callsign> Ticked() => All(Callsign.MAX).Where(c => callsigns[(int)c]).ToList();

        Callsign ICallsignSelection.GetCallsign() => Ticked().GetRandomElement(Randomizer);
        List<Callsign> ICallsignSelection.GetCallsigns() => Ticked();
    }

    [PropertyChoiceTitle("Random Number", "")]
    public class RandomNumberSelection : RandomSelectionBase, INumberSelection
    {
        /// <summary>
        /// Draws from all eight numbers, _1 through _8.
        /// </summary>
        SelectionNumber INumberSelection.GetSelectionNumber() => All(SelectionNumber.MAX).GetRandomElement(Randomizer);
        List<SelectionNumber> INumberSelection.GetSelectionNumbers() => All(SelectionNumber.MAX);
    }

    [PropertyChoiceTitle("Fixed Number", "")]
    [EnumDropdownDisplay("Number", "Number", 0)]
    public class FixedNumberSelection : StimulusPropertyGroup, INumberSelection
    {
        [DisplayInputField("Number")] public SelectionNumber Number { get; set; }

        SelectionNumber INumberSelection.GetSelectionNumber() => Number;
        List<SelectionNumber> INumberSelection.GetSelectionNumbers() => new List<SelectionNumber> { Number };
    }

    /// <summary>A random number between Minimum and Maximum (1 to 8).</summary>
    [PropertyChoiceTitle("Custom Random Number", "")]
    [IntFieldDisplay("Minimum", "Minimum Number", 1, 1, 8, "")]
    [IntFieldDisplay("Maximum", "Maximum Number", 8, 1, 8, "")]
    public class CustomRandomNumberSelection : RandomSelectionBase, INumberSelection
    {
        /// <summary>
        /// The defaults match the display range of 1 to 8, so with no edits every number is
        /// allowed.
        /// </summary>
        [DisplayInputField("Minimum")] public int Minimum { get; set; } = 1;
        [DisplayInputField("Maximum")] public int Maximum { get; set; } = 8;

        /// <summary>
        /// Keeps the numbers whose ToInt() value lies between Minimum and Maximum inclusive. If
        /// Minimum is greater than Maximum, no number is kept.
        /// </summary>
        private List<SelectionNumber> Allowed() =>
            All(SelectionNumber.MAX).Where(n => n.ToInt() >= Minimum && n.ToInt() <= Maximum).ToList();

        /// <summary>
        /// The allowed list is rebuilt on every call, so a changed bound applies from the next
        /// draw.
        /// </summary>
        SelectionNumber INumberSelection.GetSelectionNumber() => Allowed().GetRandomElement(Randomizer);
        List<SelectionNumber> INumberSelection.GetSelectionNumbers() => Allowed();
    }

    [PropertyChoiceTitle("Random Color", "")]
    public class RandomColorSelection : RandomSelectionBase, IColorSelection
    {
        /// <summary>
        /// Draws from all four colors.
        /// </summary>
        SelectionColor IColorSelection.GetSelectionColor() => All(SelectionColor.MAX).GetRandomElement(Randomizer);
        List<SelectionColor> IColorSelection.GetSelectionColors() => All(SelectionColor.MAX);
    }

    [PropertyChoiceTitle("Fixed Color", "")]
    [EnumDropdownDisplay("Color", "Color", 0)]
    public class FixedColorSelection : StimulusPropertyGroup, IColorSelection
    {
        [DisplayInputField("Color")] public SelectionColor Color { get; set; }

        SelectionColor IColorSelection.GetSelectionColor() => Color;
        List<SelectionColor> IColorSelection.GetSelectionColors() => new List<SelectionColor> { Color };
    }

    [PropertyChoiceTitle("Custom Random Color", "")]
    [BoolDisplay("Color0", "Color 0", true)]
    [BoolDisplay("Color1", "Color 1", true)]
    [BoolDisplay("Color2", "Color 2", true)]
    [BoolDisplay("Color3", "Color 3", true)]
    public class CustomRandomColorSelection : RandomSelectionBase, IColorSelection
    {
        /// <summary>
        /// Indexed by color value, with all four slots starting true, matching the checkbox
        /// defaults.
        /// </summary>
        private readonly bool[] colors = Enumerable.Repeat(true, (int)SelectionColor.MAX).ToArray();

        [DisplayInputField("Color0")] public bool Color0 { get => colors[0]; set => colors[0] = value; }
        [DisplayInputField("Color1")] public bool Color1 { get => colors[1]; set => colors[1] = value; }
        [DisplayInputField("Color2")] public bool Color2 { get => colors[2]; set => colors[2] = value; }
        [DisplayInputField("Color3")] public bool Color3 { get => colors[3]; set => colors[3] = value; }

        /// <summary>
        /// Keeps the ticked colors in enum order; both GetSelectionColor and GetSelectionColors
        /// rebuild it on each call.
        /// </summary>
        private List<SelectionColor> Ticked() => All(SelectionColor.MAX).Where(c => colors[(int)c]).ToList();

        SelectionColor IColorSelection.GetSelectionColor() => Ticked().GetRandomElement(Randomizer);
        List<SelectionColor> IColorSelection.GetSelectionColors() => Ticked();
    }

    /// <summary>A masker that speaks: its talker and callsign differ from the target's and the other masker's.</summary>
    [PropertyChoiceTitle("Masking Track", "")]
    [EnumDropdownDisplay("TalkerLanguage", "Language", (int)TalkerLanguage.English)]
    public class MaskingPipesTrack : RandomSelectionBase, IMaskingPipesTrack
    {
        [DisplayInputField("TalkerLanguage")] public TalkerLanguage TalkerLanguage { get; set; }

        /// <summary>
        /// Optional. When it is null, ApplyTransforms returns the input stream unchanged and
        /// HasLevelRegulation reports false.
        /// </summary>
        [AppendSelection(typeof(TransformCollection))]
        public TransformCollection MaskerTransforms { get; set; }

        /// <summary>
        /// The most recent picks, starting at MAX to mean "none yet". The next draw is made from
        /// them through NewRandomValue, and the other masker reads them as values to avoid.
        /// </summary>
        private Talker lastTalker = Talker.MAX;
        private Callsign lastCallsign = Callsign.MAX;

        bool IMaskingPipesTrack.GetEnabled() => true;
        bool IMaskingPipesTrack.HasLevelRegulation() => MaskerTransforms != null && MaskerTransforms.HasLevelRegulation();
        TransformCollection IMaskingPipesTrack.GetMaskerTransforms() => MaskerTransforms;
        TalkerLanguage IMaskingPipesTrack.GetTalkerLanguage() => TalkerLanguage;

        Talker IMaskingPipesTrack.GenerateTalker(ICommonTargetTrack target, IMaskingPipesTrack otherMasker)
        {
            // Only another MaskingPipesTrack exposes a last talker; any other masker contributes
            // MAX. When maskers A and B are generated in that order, B avoids A's new pick, but A
            // avoids B's pick from the previous call.
            Talker exclude2 = otherMasker is MaskingPipesTrack other ? other.lastTalker : Talker.MAX;
            // The pick is stored before it is returned, so a masker generated afterwards sees it.
            lastTalker = lastTalker.NewRandomValue(Randomizer, target.GetTalker(), exclude2);
            return lastTalker;
        }

        Callsign IMaskingPipesTrack.GenerateCallsign(ICommonTargetTrack target, IMaskingPipesTrack otherMasker)
        {
            // Mirrors GenerateTalker for callsigns: the target's callsign and the other masker's
            // last callsign are the two values passed to be avoided.
            Callsign exclude2 = otherMasker is MaskingPipesTrack other ? other.lastCallsign : Callsign.MAX;
            lastCallsign = lastCallsign.NewRandomValue(Randomizer, target.GetCallsign(), exclude2);
            return lastCallsign;
        }

        /// <summary>
        /// With no transforms set, the stream passes through unchanged.
        /// </summary>
        IBGCStream IMaskingPipesTrack.ApplyTransforms(IBGCStream inputStream, bool target) =>
            MaskerTransforms == null ? inputStream : MaskerTransforms.ApplyTransforms(inputStream, target);
    }

    /// <summary>No masker.</summary>
    [PropertyChoiceTitle("Disabled", "")]
    public class DisabledMaskingTrack : StimulusPropertyGroup, IMaskingPipesTrack
    {
        /// <summary>
        /// Reports itself as off; everything that picks a value returns MAX.
        /// </summary>
        bool IMaskingPipesTrack.GetEnabled() => false;
        bool IMaskingPipesTrack.HasLevelRegulation() => true;
        TransformCollection IMaskingPipesTrack.GetMaskerTransforms() => null;
        TalkerLanguage IMaskingPipesTrack.GetTalkerLanguage() => TalkerLanguage.MAX;
        /// <summary>
        /// Returning MAX means no talker. Because this type is not a MaskingPipesTrack, a real
        /// masker paired with it receives MAX as the value to avoid.
        /// </summary>
        Talker IMaskingPipesTrack.GenerateTalker(ICommonTargetTrack target, IMaskingPipesTrack otherMasker) => Talker.MAX;
        Callsign IMaskingPipesTrack.GenerateCallsign(ICommonTargetTrack target, IMaskingPipesTrack otherMasker) => Callsign.MAX;
        /// <summary>
        /// A disabled masker applies no transforms and returns its input as given.
        /// </summary>
        IBGCStream IMaskingPipesTrack.ApplyTransforms(IBGCStream inputStream, bool target) => inputStream;
    }
}
