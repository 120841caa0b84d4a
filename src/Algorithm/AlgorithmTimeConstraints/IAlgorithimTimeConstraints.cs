using LightJson;
using RALNOFEN.Parameters;

namespace Algorithm.AlgorithmTimeConstraints
{
	/// <summary>
	/// The time rule of an algorithm: CanEnd allows a run to stop, MustEnd requires it.
	/// Initialize starts the clock.
	/// </summary>
	[PropertyGroupTitle("Time Constraint")]
	public interface IAlgorithimTimeConstraints : IPropertyGroup
	{
		bool CanEnd { get; }
		bool MustEnd { get; }
		void Initialize();
		JsonValue SerializeState();
		void DeserializeState(JsonValue json);
	}
}
