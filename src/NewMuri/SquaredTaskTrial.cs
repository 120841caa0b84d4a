/*
 * A trial that lays out the compressed rows before each stimulus, if a compressed config was set.
 */
using TaskPattern;

namespace NewMuri
{
	public class SquaredTaskTrial : GeneralTaskTrial
	{
		protected SquaredCompressedConfig _compressedConfig;

		public void SetCompressedConfig(SquaredCompressedConfig config)
		{
			_compressedConfig = config;
		}

		protected void ApplyLayout()
		{
			// A null config, which CompressedConfig returns when the compressed layout is off,
			// leaves the scene's layout untouched.
			if (_compressedConfig == null) return;
			_compressedConfig.Layout.ApplyLayout(_compressedConfig);
		}

		protected override void PreparePresentStimulus()
		{
			ApplyLayout();
		}
	}
}
