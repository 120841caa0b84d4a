/*
 * Switches for including the tutorial, practice, remedial, assessment, splash, intros and outros,
 * all on by default; taskOnly and useTaskOnlyIntro start off.
 */
namespace JALVOTIA.Core {
	public class StandardTaskInclusionConfig {
		public bool taskOnly;
		public bool useTaskOnlyIntro;
		public bool enableTutorial = true;
		public bool enablePractice = true;
		public bool enableRemedial = true;
		public bool enableAssessment = true;
		public bool enableSplash	= true;
		public bool enableIntros	= true;
		public bool enableOutros	= true;
	}
}
