/*
 * Holds the editable settings for an ambient noise measurement over several rooms: recording
 * length, room and measurement counts, the candidate room list, and message templates for each
 * outcome. Class attributes declare the editor fields with defaults and limits. Property
 * attributes bind each property to one of those fields by name. GetRoomChoicesList turns the
 * newline-separated room text into a list of trimmed, non-empty names.
 */
namespace Stimuli {
    using RALNOFEN.Parameters;
    using System.Collections.Generic;
    using System.Linq;

    // Defaults are 3-second recordings limited to 0–60 s, 3 rooms and 3 measurements per room
    // (each at least 1), PSD logging on, and a room list of 13 entries.
    [PropertyChoiceTitle("Ambient Noise Measurement", "AmbientNoise", ChoiceRenderingModifier.None)]
    [PropertyChoiceInfo("Assess the level of ambient noise")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Ambient Noise Measurement")]
    [DoubleFieldDisplay("Duration", "Recording Duration", 3.0, 0.0, 60.0, "s")]
    [IntFieldDisplay("NumberOfRooms", "Number of Rooms", 3, 1, int.MaxValue, "")]
    [IntFieldDisplay("MeasurementsPerRoom", "Measurements Per Room", 3, 1, int.MaxValue, "")]
    
    [BoolDisplay("LogPSD", "Log Full Power Spectral Density", true)]
    
    [MultiLineStringFieldDisplay("RoomChoicesMessage", "Room Choices Message", "Before getting started, we would like you to walk around " +
        "your home and identify 3 quiet locations you may use to complete your hearing test. Please select from the list " +
        "the test locations you have chosen. They will be numbered from 1 to 3, with location 1 being the spot you deem to be " +
        "\"the quietest\", 2 being \"next quietest\" and so on. We will be using these numbers and locations later during the " +
        "hearing test.")]
    [MultiLineStringFieldDisplay("RoomChoices", "Room Choices", 
        "Main bedroom\nKitchen\nLiving Room\nFamily Room\nWalk-in closet\nBedroom\nPowder room\nBathroom\nOffice/Study\nBasement\nOther #1\nOther #2\nOther #3")]
    [MultiLineStringFieldDisplay("PreRecordingMessage", "Pre Recording Message", "Please make yourself comfortable in location #[number] " +
        "(\"[name]\").\nOnce settled please start the test.\nWe will check the ambient noise before starting to make sure we " +
        "get the best hearing test possible.")]
    [MultiLineStringFieldDisplay("RecordingMessage", "Recording Message", "Please remain still and quiet while we test location #[number] " +
        "(\"[name]\") for excessive noise in the room.")]
    [MultiLineStringFieldDisplay("NoiseRetryMessage", "Noise Retry Message", "It looks like the ambient noise around you in location " +
        "#[number] (\"[name]\") is a bit too high.\n" +
        "Please ensure there is no active noise going on around you and the tablet is resting on a flat surface.\n\nTap the button below " +
        "when ready.")]
    [MultiLineStringFieldDisplay("NoiseFailedMessage", "Noise Failed Message", "It still looks like the noise around you in location " +
        "#[number] (\"[name]\") is a bit too high.\n" +
        "Let's try a different spot to test your hearing.\nPlease change locations and move to location #[number_next] (\"[name_next]\").\n\nTap the button below when you are moved and settled in location " +
        "#[number_next] (\"[name_next]\").")]
    [MultiLineStringFieldDisplay("NoisePassedMessage", "Noise Passed Message", "Ambient noise appears to be minimal in this location. Please remain " +
        "here and tap the button below to begin testing.")]
    [MultiLineStringFieldDisplay("NoiseAllFailedMessageMove", "Noise All Failed Message (Move)", "It still looks like the noise around you is " +
        "a bit too high. Your quietest location was location #[number] " +
        "(\"[name]\"). Please go to location #[number] (\"[name]\"), get settled, and tap the button below to begin testing.")]
    [MultiLineStringFieldDisplay("NoiseAllFailedMessageStay", "Noise All Failed Message (Stay)", "It still looks like the noise around you is " +
        "a bit too high. This is your quietest location.\n\nPlease tap the button below to begin testing.")]
    public class AmbientNoiseStageInfo : GeneralBatteryStageInfo {
        // Recording length, in seconds per the field's unit.
        [DisplayInputField("Duration")]
        public double Duration { get; set; }

        // Each Key property shares its field name with the value property above it through
        // DisplayInputFieldKey.
        [DisplayInputFieldKey("Duration")]
        public string DurationKey { get; set; }

        // At least 1, per the field's limits, with no upper bound below int.MaxValue.
        [DisplayInputField("NumberOfRooms")]
        public int NumberOfRooms { get; set; }

        [DisplayInputFieldKey("NumberOfRooms")]
        public string NumberOfRoomsKey { get; set; }

        [DisplayInputField("MeasurementsPerRoom")]
        public int MeasurementsPerRoom { get; set; }

        [DisplayInputFieldKey("MeasurementsPerRoom")]
        public string MeasurementsPerRoomKey { get; set; }

        [DisplayInputField("RoomChoicesMessage")]
        public string RoomChoicesMessage { get; set; }

        // Raw text with one room per line; GetRoomChoicesList gives the parsed entries.
        [DisplayInputField("RoomChoices")]
        public string RoomChoices { get; set; }

        // These templates keep bracketed placeholders such as [number] and [name] as written; this
        // class replaces none of them.
        [DisplayInputField("PreRecordingMessage")]
        public string PreRecordingMessage { get; set; }

        [DisplayInputField("RecordingMessage")]
        public string RecordingMessage { get; set; }

        [DisplayInputField("NoiseRetryMessage")]
        public string NoiseRetryMessage { get; set; }

        // Also carries [number_next] and [name_next] for the next location to try.
        [DisplayInputField("NoiseFailedMessage")]
        public string NoiseFailedMessage { get; set; }
        
        [DisplayInputField("NoisePassedMessage")]
        public string NoisePassedMessage { get; set; }

        // The Move variant names the quietest location through placeholders; the Stay default has
        // none.
        [DisplayInputField("NoiseAllFailedMessageMove")]
        public string NoiseAllFailedMessageMove { get; set; }
        
        [DisplayInputField("NoiseAllFailedMessageStay")]
        public string NoiseAllFailedMessageStay { get; set; }

        [DisplayInputField("LogPSD")]
        public bool LogPSD { get; set; }

        // Band list built in the editor, which can append bandwidth or range bands.
        [PropertyGroupList("Bands", true)]
        [AppendAddition(new[] { typeof(BandwidthMonitorBand), typeof(RangeMonitorBand) })]
        public List<BaseMonitorBand> MonitorBands { get; set; }

        // Same type text as the follow-up stage; StageLabel serves as both display text and
        // display name.
        public override string DisplayStageTypeText {
            get {
                return "AmbientNoise";
            }
        }

        public override string DisplayText {
            get {
                return StageLabel;
            }
        }

        public override string DisplayName {
            get {
                return StageLabel;
            }
        }

        /// <summary>
        /// Parses the RoomChoices string into a List of strings, removing empty lines.
        /// </summary>
        /// <returns>List of non-empty room choice strings</returns>
        public List<string> GetRoomChoicesList() {
            // Null or empty text gives a new empty list, so callers never receive null.
            if (string.IsNullOrEmpty(RoomChoices)) {
                return new List<string>();
            }

            // Splits on '\n', then trims and drops blank entries, keeping order and duplicates.
            // Example: "Kitchen\r\n\n Office \n  " gives "Kitchen\r", " Office " and "  ", which
            // trim to "Kitchen", "Office" and "", leaving ["Kitchen", "Office"].
            return RoomChoices
                .Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Trim())
                .Where(line => !string.IsNullOrWhiteSpace(line))
                .ToList();
        }
    }
}
