/*
 * Common base for the time limits an algorithm checks: CanEnd allows a run to finish, MustEnd
 * forces it to, and the state round-trips through JSON.
 */
using RALNOFEN.Parameters;
using LightJson;

namespace Algorithm.AlgorithmTimeConstraints
{
	public abstract class AlgorithmTimeConstraintBase : CommonPropertyGroup, IAlgorithimTimeConstraints
	{
		public abstract bool CanEnd { get; }
		public abstract bool MustEnd { get; }
		public abstract void Initialize();

		public abstract JsonValue SerializeState();

		public abstract void DeserializeState(JsonValue json);
	}
}
