namespace JALVOTIA.Core {
	/// <summary>
	/// The tutorial screens shown before and after a Muri task: JalvotiaTutorialTros under the name
	/// the Muri tasks use. It shows the screens of its config's tutorialKeys one after another, each
	/// until tapped.
	/// </summary>
	public class MuriTutorialTros : JALVOTIA.JalvotiaTutorialTros {
	}

	/// <summary>
	/// Config of MuriTutorialTros: the tutorial keys to show, from the scene's "ElementsProvider".
	/// </summary>
	public class MuriTutorialsTrosConfig : JALVOTIA.JalvotiaTutorialsTrosConfig {
	}
}
