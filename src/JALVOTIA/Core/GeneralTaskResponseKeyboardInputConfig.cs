
namespace JALVOTIA.Core {
	/// <summary>
	/// Keyboard answers for a task's response buttons: keyListString holds the key names in button
	/// order (see GeneralResponseKeyboardUtils.ParseToKeyCodeList); the labels show each button's
	/// key when enabled.
	/// </summary>
	public class GeneralTaskResponseKeyboardInputConfig {
		public bool keyboardInputsEnabled;
		public string keyListString;
		public bool keyLabelsEnabled;
	}
}
