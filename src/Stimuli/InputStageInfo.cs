/*
 * Describes a stage that shows a header and body and asks the user for a list of named values,
 * where each InputStageElement supplies one variable with a label, key and type. During
 * rectification each element's key is struck from the unsatisfied variables and given the type
 * already recorded for it. HandleUnsatisfiedVariables can add one element for each variable still
 * unsatisfied. Validation requires every element to have a key and a label before deferring to the
 * base precursor check.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RALNOFEN.Parameters;

namespace Stimuli {
    /// <summary>
    /// A stage info that displays an input window with various inputs in place
    ///
    /// Contains Parameters:
    /// HeaderText - string | Input field
    ///     -   The Header to be displayed on the input window
    /// BodyText - string | input field 
    ///     -   The body to be displayed on the input window
    ///  Elements - Property group that contains a list of arguement definitions with which the user can fill up
    ///     -   A list of Key value pairs in the form of Key | Value which the user can enter
    /// </summary>
    [PropertyChoiceTitle("Input", "")]
    [PropertyChoiceInfo("Request some input values from the user.")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Input")]
    [StringFieldDisplay("Header", "Header", "Input")]
    [MultiLineStringFieldDisplay("Body", "Body", "")]
    public class InputStageInfo : GeneralBatteryStageInfo {

        [DisplayInputField("Header")]
        public string HeaderText { get; set; }

        [DisplayInputField("Body")]
        public string BodyText { get; set; }

        [PropertyGroupList("Elements", true)]
        [AppendAddition(typeof(InputStageElement))]

        public List<InputStageElement> Elements { get; set; }
        

        public override string DisplayStageTypeText
        {
            get
            {
                return "Input";
            }
        }

        public override string DisplayText
        {
            get { return StageLabel; }
        }

        public override string DisplayName
        {
            get { return StageLabel; }
        }

        /// <summary>
        /// Elements must already be non-null, since the parameterless constructor does not create
        /// the list; the element is linked back to this stage after being added.
        /// </summary>
        public void AddElement(InputStageElement element)
        {
            Elements.Add(element);
            element.SetParent(this);
        }

        public InputStageInfo()
        {

        }
        /// <summary>
        /// Sets both texts before BuildPartialPropertyGroup runs.
        /// </summary>
        public InputStageInfo(string header, string body)
        {
            HeaderText = header;
            BodyText = body;
            this.BuildPartialPropertyGroup();
        }

        /// <summary>
        /// Replaces the base version: element keys are removed from the unsatisfied set and typed
        /// first, then the precursor runs; ExtractVariables is not called for this stage.
        /// </summary>
        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            foreach(var vals in Elements)
            {
                if (rectifier.unsatisfiedVariables.Contains(vals.Key))
                {
                    rectifier.unsatisfiedVariables.Remove(vals.Key);
                }

                if (rectifier.typeMapping.ContainsKey(vals.Key))
                {
                    // Overwrites the element's type with the type recorded in the rectifier for
                    // that key, so the requested input matches it.
                    vals.type = rectifier.typeMapping[vals.Key].valueType;
                }
            }

            StagePrecursor.UpdateStateVarRectifier(rectifier);
        }
        

        public void HandleUnsatisfiedVariables(InputRectificationContainer rectifier)
        {
            // AddElement does not change unsatisfiedVariables, so the count stays fixed through
            // the loop. Example: if age is unsatisfied and mapped to int, this adds an element
            // labelled age, keyed age, of type int; an unmapped name gets type string.
            for (int i = 0; i < rectifier.unsatisfiedVariables.Count; i++)
            {
                var v = rectifier.unsatisfiedVariables[i];
                AddElement(new InputStageElement(v, rectifier.typeMapping.ContainsKey(v) ? rectifier.typeMapping[v].valueType : typeof(string), v));
            }
        }

        public override bool CurrentValuesValid()
        {
            // An empty list passes straight to the base check.
            foreach(var element in Elements)
            {
                if(string.IsNullOrEmpty(element.Key))
                {
                    return false;
                }
                if(string.IsNullOrEmpty(element.LabelText))
                {
                    return false;
                }
            }

            return base.CurrentValuesValid();
        }
    }

    /// <summary>
    /// One requested value: LabelText is shown to the user, Key names the variable it fills, and
    /// type defaults to string until the rectifier or a constructor sets it.
    /// </summary>
    [PropertyGroupTitle("Input Stage Element", "")]
    [PropertyChoiceTitle("Input Value", "")]
    [StringFieldDisplay("Key", "Key", "variable")]
    public class InputStageElement : CommonPropertyGroup
    {
        [PropertyGroupItemTitle("ItemTitle")]
        public string LabelText { get; set; }

        [DisplayOutputFieldKey("Key")]
        public string Key { get; set; }

        public Type type = typeof(string);

        public InputStageElement()
        {

        }

        /// <summary>
        /// Argument order is label, type, key; HandleUnsatisfiedVariables passes the variable name
        /// as both label and key.
        /// </summary>
        public InputStageElement(string labelText, Type type, string key)
        {
            LabelText = labelText;
            this.type = type;
            Key = key;
            this.BuildPartialPropertyGroup();
        }
    }
}
