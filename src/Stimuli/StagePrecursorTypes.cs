using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Exceptions;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Dialogs;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

//The different ways the engine can determine if a stage should run
namespace Stimuli
{
    /// <summary>
    /// Precursor that just always runs
    /// 
    /// Contains no additional parameters, just stubs out the stage condition flow
    /// </summary>
    [PropertyChoiceTitle("None", "")]
    public class NoStagePrecursor : CommonPropertyGroup, IStagePrecursor
    {
        /// <summary>
        /// Stages with this precursor always run.
        /// </summary>
        bool IStagePrecursor.GetShouldRun(GlobalRuntimeContext globalContext)
        {
            return true;
        }

        bool IStagePrecursor.CurrentValuesValid()
        {
            return true;
        }

        void IStagePrecursor.UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            return;
        }
    }


    /// <summary>
    /// A stage precursor that determines from a checkbox if a stage can run or not
    /// 
    /// Contains Parameters:
    /// 
    /// RunStage - bool | Checkbox
    ///     - A checkbox that is true if the stage should run and false if not
    /// </summary>
    [PropertyChoiceTitle("Boolean Conditional", "")]
    [BoolDisplay("RunStage", "Run Stage", true)]
    public class BooleanConditionalStagePrecursor : CommonPropertyGroup, IStagePrecursor
    {

        [DisplayInputField("RunStage")]
        public bool RunStage { get; set; }
        [DisplayInputFieldKey("RunStage")]
        public string RunStageKey { get; set; }



        bool IStagePrecursor.GetShouldRun(GlobalRuntimeContext globalContext)
        {
            // This must come before RunStage is read, so that the value used is set from the
            // global context.
            this.InitializeParameters(globalContext);

            return RunStage;
        }

        bool IStagePrecursor.CurrentValuesValid()
        {
            return true;
        }

        void IStagePrecursor.UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            this.ExtractVariables(rectifier);
        }
    }



    /// <summary>
    /// A stage precursor that can be fixed or run based on the comparison of two strings
    /// 
    /// Contains Parameters:
    /// ValueA - string | Input field
    ///     - The first string to compare
    /// ValueB - string | Input field
    ///     - The second string to compare
    /// RunOnEquality -  bool | Checkbox
    ///     - The condition to run on, either checkbox checked == truthyValue or checkbox unchecked != truthyValue
    /// </summary>
    [PropertyChoiceTitle("String Comparison", "")]
    [StringFieldDisplay("ValueA", "Value A", "")]
    [StringFieldDisplay("ValueB", "Value B", "")]
    [BoolDisplay("RunOnEquality", "Run On Equality?", true)]
    public class StringComparisonStagePrecursor : CommonPropertyGroup, IStagePrecursor
    {
        [DisplayInputField("ValueA")]
        public string ValueA { get; set; }
        [DisplayInputFieldKey("ValueA")]
        public string ValueAKey { get; set; }

        [DisplayInputField("ValueB")]
        public string ValueB { get; set; }
        [DisplayInputFieldKey("ValueB")]
        public string ValueBKey { get; set; }

        [DisplayInputField("RunOnEquality")]
        public bool RunOnEquality { get; set; }
        [DisplayInputFieldKey("RunOnEquality")]
        public string RunOnEqualityKey { get; set; }


        bool IStagePrecursor.GetShouldRun(GlobalRuntimeContext globalContext)
        {
            this.InitializeParameters(globalContext);
            
            // The string == here compares ordinally and is case-sensitive, and two nulls count as
            // equal. For example, with A "x" and B "x", the stage runs only if RunOnEquality is
            // true. With A "x" and B "y", it runs only if RunOnEquality is false.
            return (ValueA == ValueB) == RunOnEquality;
        }

        bool IStagePrecursor.CurrentValuesValid()
        {
            return true;
        }

        void IStagePrecursor.UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            this.ExtractVariables(rectifier);
        }
    }


    /// <summary>
    /// A stage precursor that uses a script to determine whether to run or not
    /// 
    /// Contains Parameters:
    /// ScriptText - string | Script window
    ///     - A script text area that must contain a bool RunStage() function that determines whether to run or not
    /// </summary>
    [PropertyChoiceTitle("Script Conditional", "")]
    [BoolDisplay("RunStage", "Run Stage", true)]
    [ScriptFieldDisplay("Script", "Script", DEFAULT_SCRIPT)]
    public class ScriptConditionalStagePrecursor : CommonPropertyGroup, IStagePrecursor
    {
        /// <summary>
        /// This is assigned only in UpdateStateVarRectifier. GetShouldRun uses it directly, so the
        /// rectifier update must happen before the stage is asked whether to run.
        /// </summary>
        public Script scriptObject;
        private const string DEFAULT_SCRIPT = "//Should the associated battery stage run?\n" +
                                                "bool RunStage()\n" +
                                                "{\n" +
                                                "    return true;\n" +
                                                "}";



        [DisplayInputField("Script")]
        public string ScriptText { get; set; }


        bool IStagePrecursor.GetShouldRun(GlobalRuntimeContext globalContext)
        {
            // Each call prepares a fresh local context from the global one. RunStage is then
            // invoked with no arguments.
            var localContext = scriptObject.PrepareScript(globalContext);
            return scriptObject.ExecuteFunction<bool>("RunStage", localContext);
        }

        bool IStagePrecursor.CurrentValuesValid()
        {
            // An empty or null script is never valid, because it cannot define RunStage.
            if (string.IsNullOrEmpty(ScriptText))
            {
                return false;
            }

            try
            {
                // This parse is only a check, and its result is discarded. Only
                // ScriptParsingException is caught; any other exception propagates to the caller.
                ScriptParser.LexAndParseScript(ScriptText,
                    new FunctionSignature[] { new FunctionSignature("RunStage", typeof(bool), Array.Empty<ArgumentData>()) });
            }
            catch (ScriptParsingException sce)
            {
                // The user sees the line, the column and the parser message, and the values are
                // reported invalid.
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.OK, "Parsing Error",
                $"A parsing error occurred on Line {sce.line}, Column {sce.column}:\n{sce.Message}");
                return false;
            }

            return true;
        }

        void IStagePrecursor.UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            //Parse the script
            scriptObject = ScriptParser.LexAndParseScript(ScriptText,
                new FunctionSignature[] { new FunctionSignature("RunStage", typeof(bool), Array.Empty<ArgumentData>()) });

            //Add any new declarations


            foreach (var newElement in scriptObject.GetDeclarations())
            {
                if (rectifier.unsatisfiedVariables.Contains(newElement.key))
                {
                    rectifier.unsatisfiedVariables.Remove(newElement.key);
                }

                if (rectifier.typeMapping.ContainsKey(newElement.key))
                {
                    if (newElement.valueType != rectifier.typeMapping[newElement.key].valueType)
                    {
                        throw new KeyMismatchException(newElement.key, "Script", newElement.valueType,
                           rectifier.typeMapping[newElement.key].valueType, "Variable " + newElement.key + " of type " +
                           newElement.valueType.Name + " mismatched existing variable of type " +
                           rectifier.typeMapping[newElement.key].valueType.Name);
                    }
                }
                else
                {
                    rectifier.typeMapping.Add(newElement.key, newElement);
                }
            }

            //Add any new dependencies
            foreach (var newElement in scriptObject.GetDependencies())
            {
                if (!rectifier.unsatisfiedVariables.Contains(newElement.key))
                {
                    rectifier.unsatisfiedVariables.Add(newElement.key);
                }

                if (rectifier.typeMapping.ContainsKey(newElement.key))
                {
                    if (newElement.valueType != rectifier.typeMapping[newElement.key].valueType)
                    {
                        throw new KeyMismatchException(newElement.key, "Script", newElement.valueType,
                            rectifier.typeMapping[newElement.key].valueType, "Variable " + newElement.key + " of type " +
                            newElement.valueType.Name + " mismatched existing variable of type " +
                            rectifier.typeMapping[newElement.key].valueType.Name);
                    }
                }
                else
                {
                    rectifier.typeMapping.Add(newElement.key, newElement);
                }
            }
        }
    }
}
