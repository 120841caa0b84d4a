/*
 * Holds a user-written script as a battery stage. CurrentValuesValid parses the text to report
 * syntax errors. UpdateStateVarRectifier parses it again, keeps the parsed Script in scriptObject
 * and records the variables it declares and depends on. Execute then runs that parsed object's Run
 * function, so it needs UpdateStateVarRectifier to have run first, because nothing else in this
 * class assigns scriptObject.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Exceptions;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Dialogs;

namespace Stimuli
{
    [PropertyChoiceTitle("Script")]
    [PropertyChoiceInfo("Execute a script.")]
    [StringFieldDisplay("StageLabel", "Stage Label", initialValue: "Script")]
    [ScriptFieldDisplay("Script", "Script", initialValue: DEFAULT_SCRIPT)]
    public class ScriptStageInfo : BatteryStageInfo
    {
        /// <summary>
        /// The Script object representing the compiled version of the script.
        /// </summary>
        public Script scriptObject;

        /// <summary>
        /// The string of script that represents the default value when a Script stage is created. 
        /// </summary>
        private const string DEFAULT_SCRIPT = "void Run()\n{\n    //Custom Script\n}";

        /// <summary>
        /// Hides the inherited StageLabel with its own property bound to the StageLabel display
        /// field, and the display members below read this one.
        /// </summary>
        [DisplayInputField("StageLabel")]
        public new string StageLabel { get; set; }

        [DisplayInputField("Script")]
        public string ScriptText { get; set; }

        public override string DisplayStageTypeText => "Script";

        public override string DisplayText => StageLabel;

        public override string DisplayName => StageLabel;

        public override bool IsTestable => false;
        public override bool IsVisualizable => false;
        public override bool UsesStandardEditor => true;

        /// <summary>
        /// Builds a runtime context for the parsed script from the global context and calls the
        /// script's Run function with it.
        /// </summary>
        public void Execute(GlobalRuntimeContext context)
        {
            ScriptRuntimeContext scriptContext = scriptObject.PrepareScript(context);

            scriptObject.ExecuteFunction("Run", scriptContext);
        }

        /// <summary>
        /// Re-parses ScriptText, requiring a void Run function, and replaces scriptObject. Declared
        /// variables are removed from the unsatisfied list, and used variables are added to it.
        /// Either kind enters the type mapping when new, and a name already mapped with a different
        /// value type throws KeyMismatchException, e.g. a script declaring an int that the mapping
        /// holds as a string.
        /// </summary>
        public override void UpdateStateVarRectifier(InputRectificationContainer rectifier)
        {
            scriptObject = ScriptParser.LexAndParseScript(ScriptText, new FunctionSignature("Run", typeof(void)));
            foreach (KeyInfo key in scriptObject.GetDeclarations())
            {
                string variableName = key.key;

                if (rectifier.unsatisfiedVariables.Contains(variableName))
                {
                    rectifier.unsatisfiedVariables.Remove(variableName);
                }
                if (rectifier.typeMapping.ContainsKey(variableName))
                {
                    if (key.valueType != rectifier.typeMapping[variableName].valueType)
                    {
                        throw new KeyMismatchException(variableName, "Script", key.valueType, rectifier.typeMapping[variableName].valueType,
                            "Variable " + variableName + " of type " + key.valueType.Name + " mismatched existing variable of type " + rectifier.typeMapping[variableName].valueType.Name);
                    }
                }
                else
                {
                    rectifier.typeMapping.Add(variableName, key);
                }
            }
            foreach (KeyInfo key in scriptObject.GetDependencies())
            {
                string variableName = key.key;
                if (!rectifier.unsatisfiedVariables.Contains(variableName))
                {
                    rectifier.unsatisfiedVariables.Add(variableName);
                }
                if (rectifier.typeMapping.ContainsKey(variableName))
                {
                    if (key.valueType != rectifier.typeMapping[variableName].valueType)
                    {
                        throw new RALNOFEN.Parameters.Exceptions.KeyMismatchException(variableName, "Script", key.valueType, rectifier.typeMapping[variableName].valueType,
                            "Variable " + variableName + " of type " + key.valueType.Name + " mismatched existing variable of type " + rectifier.typeMapping[variableName].valueType.Name);
                    }
                }
                else
                {
                    rectifier.typeMapping.Add(variableName, key);
                }
            }
        }

        /// <summary>
        /// Empty text fails at once. Otherwise a trial parse is made and its result discarded. A
        /// ScriptParsingException is shown in a modal with its line and column and becomes false
        /// instead of propagating, while other exceptions are not caught here.
        /// </summary>
        public override bool CurrentValuesValid()
        {
            if (string.IsNullOrEmpty(ScriptText))
            {
                return false; //Cannot run non-existent script.
            }

            //Try to catch parsing exceptions here so that they can be reacted to without anything breaking.
            try
            {
                ScriptParser.LexAndParseScript(ScriptText, new FunctionSignature("Run", typeof(void)));
            }
            catch (ScriptParsingException spe)
            {
                ModalDialog.ShowSimpleModal(ModalDialog.Mode.YesNo, "Parsing Error", $"A parsing error occurred on Line {spe.line}, Column {spe.column}:\n{spe.Message}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies no condition, so this stage always runs.
        /// </summary>
        public override bool GetShouldRun(GlobalRuntimeContext globalContext)
        {
            return true;
        }

        public override int GetTargetFrameRate()
        {
            return 0;
        }

    }
}
