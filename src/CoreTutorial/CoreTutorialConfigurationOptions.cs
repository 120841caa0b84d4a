/*
 * Defines two battery stage option groups, both named "Core Tutorial". The first holds twenty-one
 * editable multi-line text properties, Index0 to Index20. The second is an empty choice titled
 * "None". Class attributes declare a display entry per key, and each property's DisplayInputField
 * attribute points at the entry with the same key. ReturnConfigStringList reads the string values
 * back through reflection instead of naming each property.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;
using UnityEngine;
using Stimuli;
using MURI.Common;
using System.Reflection;
using MURI.Images;

namespace CoreTutorial
{
    // Each key here, such as "Index3", must match the DisplayInputField key on the property it
    // labels; a mismatch leaves that field without its display entry.
    [PropertyChoiceTitle("Core Tutorial Options", "CoreTutorialOptions")]
    [MultiLineStringFieldDisplay("Index0", "Index 0", "Index 0 Text")]
    [MultiLineStringFieldDisplay("Index1", "Index 1", "Index 1 Text")]
    [MultiLineStringFieldDisplay("Index2", "Index 2", "Index 2 Text")]
    [MultiLineStringFieldDisplay("Index3", "Index 3", "Index 3 Text")]
    [MultiLineStringFieldDisplay("Index4", "Index 4", "Index 4 Text")]
    [MultiLineStringFieldDisplay("Index5", "Index 5", "Index 5 Text")]
    [MultiLineStringFieldDisplay("Index6", "Index 6", "Index 6 Text")]
    [MultiLineStringFieldDisplay("Index7", "Index 7", "Index 7 Text")]
    [MultiLineStringFieldDisplay("Index8", "Index 8", "Index 8 Text")]
    [MultiLineStringFieldDisplay("Index9", "Index 9", "Index 9 Text")]
    [MultiLineStringFieldDisplay("Index10", "Index 10", "Index 10 Text")]
    [MultiLineStringFieldDisplay("Index11", "Index 11", "Index 11 Text")]
    [MultiLineStringFieldDisplay("Index12", "Index 12", "Index 12 Text")]
    [MultiLineStringFieldDisplay("Index13", "Index 13", "Index 13 Text")]
    [MultiLineStringFieldDisplay("Index14", "Index 14", "Index 14 Text")]
    [MultiLineStringFieldDisplay("Index15", "Index 15", "Index 15 Text")]
    [MultiLineStringFieldDisplay("Index16", "Index 16", "Index 16 Text")]
    [MultiLineStringFieldDisplay("Index17", "Index 17", "Index 17 Text")]
    [MultiLineStringFieldDisplay("Index18", "Index 18", "Index 18 Text")]
    [MultiLineStringFieldDisplay("Index19", "Index 19", "Index 19 Text")]
    [MultiLineStringFieldDisplay("Index20", "Index 20", "Index 20 Text")]

    public class CoreTutorialConfigurationOptions : CommonPropertyGroup, IBatteryStageConfiguration
    {
        // A constant stage name, not an editable field; ReturnConfigStringList skips it by name
        // even though it is a public string property.
        public string BatteryStageName { get { return "Core Tutorial"; } }

        [DisplayInputField("Index0")]
        public string Index0 { get; set; }

        [DisplayInputField("Index1")]
        public string Index1 { get; set; }

        [DisplayInputField("Index2")]
        public string Index2 { get; set; }

        [DisplayInputField("Index3")]
        public string Index3 { get; set; }

        [DisplayInputField("Index4")]
        public string Index4 { get; set; }

        [DisplayInputField("Index5")]
        public string Index5 { get; set; }

        [DisplayInputField("Index6")]
        public string Index6 { get; set; }

        [DisplayInputField("Index7")]
        public string Index7 { get; set; }

        [DisplayInputField("Index8")]
        public string Index8 { get; set; }

        [DisplayInputField("Index9")]
        public string Index9 { get; set; }

        [DisplayInputField("Index10")]
        public string Index10 { get; set; }

        [DisplayInputField("Index11")]
        public string Index11 { get; set; }

        [DisplayInputField("Index12")]
        public string Index12 { get; set; }

        [DisplayInputField("Index13")]
        public string Index13 { get; set; }

        [DisplayInputField("Index14")]
        public string Index14{ get; set; }

        [DisplayInputField("Index15")]
        public string Index15 { get; set; }

        [DisplayInputField("Index16")]
        public string Index16 { get; set; }

        [DisplayInputField("Index17")]
        public string Index17 { get; set; }

        [DisplayInputField("Index18")]
        public string Index18 { get; set; }

        [DisplayInputField("Index19")]
        public string Index19 { get; set; }

        [DisplayInputField("Index20")]
        public string Index20 { get; set; }

        // Reflects over public instance properties, including inherited ones, and returns every
        // string-typed value except BatteryStageName. An unset IndexN adds a null entry rather
        // than being dropped. Reflection does not guarantee declaration order, so callers should
        // not assume list position equals the IndexN number.
        public List<string> ReturnConfigStringList()
        {
            List<string> returnList = new List<string>();

            foreach (PropertyInfo prop in typeof(CoreTutorialConfigurationOptions).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // A constant pattern on a string, equivalent to an ordinal equality check against
                // the name.
                if (prop.Name is "BatteryStageName")
                {
                    continue;
                }

                // Properties of other types are skipped, so only text values reach the list.
                if (prop.PropertyType == typeof(string))
                {
                    // GetValue runs the auto-property getter on this instance, so the list
                    // reflects current values at call time.
                    returnList.Add((string)prop.GetValue(this));
                }
            }

            return returnList;
        }
    }

    /// <summary>
    /// Chosen when the tutorial needs no text; it carries the same stage name but no fields.
    /// </summary>
    [PropertyChoiceTitle("None", "None")]
    public class CoreTutorialEmptyConfigurationOptions : CommonPropertyGroup, IBatteryStageConfiguration
    {
        public string BatteryStageName { get { return "Core Tutorial"; } }
    }
}
