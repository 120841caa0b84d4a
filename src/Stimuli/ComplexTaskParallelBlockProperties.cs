/*
 * Empty property group that offers the Complex Task as a parallel-block choice, adding no members.
 */
namespace Stimuli {
	using RALNOFEN.Parameters;

	[PropertyGroupTitle("Complex Task", "")]
	[PropertyChoiceTitle("Complex Task", "", ChoiceRenderingModifier.None)]
	public class ComplexTaskParallelBlockProperties : CommonPropertyGroup, IParallelBlockPropertyGroup {
	}
}
