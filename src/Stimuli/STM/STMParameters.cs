using RALNOFEN.Parameters;

namespace Stimuli.STM
{
	/// <summary>The envelope's gain where the ripple stands at the given point of its cycle (-1 to 1).</summary>
	public interface IModulationDepth
	{
		double GetEnvelope(double ripple, bool target);
	}

	/// <summary>How a depth turns a ripple value into a gain.</summary>
	public interface IModulationEnvelope
	{
		double GetEnvelope(double ripple, bool target);
	}

	/// <summary>Modulation drift in Hz.</summary>
	public interface ITemporalModulationRate
	{
		double GetTemporalModulationRate(bool target);
	}

	/// <summary>Modulation density in cycles per octave.</summary>
	public interface ISpectralModulationRate
	{
		double GetSpectralModulationRate(bool target);
	}

	/// <summary>A depth that stays the same from trial to trial, with the envelope it is given in.</summary>
	[PropertyChoiceTitle("Fixed", "")]
	public class FixedModulation : StimulusPropertyGroup, IModulationDepth
	{
		[AppendSelection(typeof(FixedExponentialModulation))]
		public IModulationEnvelope ModulationEnvelope { get; set; }

		public double GetEnvelope(double ripple, bool target) => ModulationEnvelope.GetEnvelope(ripple, target);
	}

	/// <summary>
	/// A depth in dB from peak to trough: the level swings by half of it either way, e.g. 10 dB
	/// gives gains from 10^(-5/20) to 10^(5/20).
	/// </summary>
	[PropertyChoiceTitle("Exponential", "")]
	[DoubleFieldDisplay("Value", "Modulation Depth", 10, 0, 100, "dB")]
	[DoubleFieldDisplay("StandardValue", "Standard Modulation Depth", 10, 0, 100, "dB")]
	public class FixedExponentialModulation : SimpleDoubleValueStore, IModulationEnvelope
	{
		public double GetEnvelope(double ripple, bool target) => System.Math.Pow(10, GetValue(target) * ripple / 40);
	}

	[PropertyChoiceTitle("Fixed", "")]
	[DoubleFieldDisplay("Value", "Temporal Modulation Rate", 4, 0, 1000, "Hz")]
	[DoubleFieldDisplay("StandardValue", "Standard Temporal Modulation Rate", 4, 0, 1000, "Hz")]
	public class FixedTemporalModulationRate : SimpleDoubleValueStore, ITemporalModulationRate
	{
		double ITemporalModulationRate.GetTemporalModulationRate(bool target) => GetValue(target);
	}

	[PropertyChoiceTitle("Fixed", "")]
	[DoubleFieldDisplay("Value", "Spectral Modulation Rate", 2, 0, 100, "cycles/octave")]
	[DoubleFieldDisplay("StandardValue", "Standard Spectral Modulation Rate", 2, 0, 100, "cycles/octave")]
	public class FixedSpectralModulationRate : SimpleDoubleValueStore, ISpectralModulationRate
	{
		double ISpectralModulationRate.GetSpectralModulationRate(bool target) => GetValue(target);
	}
}
