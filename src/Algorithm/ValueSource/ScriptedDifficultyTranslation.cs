/*
 * Turns a difficulty level into a value by running a user script. Initialize parses ScriptText
 * against the fixed signature double GetValue(int difficulty) and prepares a context. Each
 * GetValue call then reuses that context.
 */
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;

namespace Algorithm.ValueSource {
    /// <summary>
    /// value = the script's GetValue(difficulty). The script is parsed in Initialize, so edits to
    /// it need another Initialize.
    /// </summary>
    [PropertyChoiceTitle("Scripted")]
    [ScriptFieldDisplay("Script", "Script", DEFAULT_SCRIPT)]
    public class ScriptedDifficultyTranslation: CommonPropertyGroup, IDifficultyTranslation {
        private const string DEFAULT_SCRIPT = "//Returns the value for a difficulty level\n" +
                                              "double GetValue(int difficulty)\n" +
                                              "{\n" +
                                              "    return difficulty;\n" +
                                              "}";

        Script scriptObject;
        ScriptRuntimeContext scriptContext;

        [DisplayInputField("Script")]
        public string ScriptText { get; set; }

        /// <summary>
        /// Both members are implemented explicitly, so they are reached only through an
        /// IDifficultyTranslation reference; this must run before GetValue.
        /// </summary>
        void IDifficultyTranslation.Initialize() {
            scriptObject = ScriptParser.LexAndParseScript(ScriptText,
                new FunctionSignature("GetValue", typeof(double), new ArgumentData("difficulty", typeof(int))));
            scriptContext = scriptObject.PrepareScript(new GlobalRuntimeContext());
        }

        /// <summary>
        /// With the default script, difficulty 4 gives 4.0.
        /// </summary>
        double IDifficultyTranslation.GetValue(int difficulty) {
            return scriptObject.ExecuteFunction<double>("GetValue", scriptContext, difficulty);
        }
    }
}
