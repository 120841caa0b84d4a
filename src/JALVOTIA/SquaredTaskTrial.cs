/*
 * Applies the compressed layout just before the stimulus is shown, using a config set beforehand;
 * a null config leaves the layout unchanged.
 */
using CoreTP;
using JALVOTIA;
using TaskPattern;
using UnityEngine;

namespace JALVOTIA {
    public class SquaredTaskTrial: GeneralTaskTrial
    {


        protected SquaredCompressedConfig _compressedConfig;

        public void SetCompressedConfig(SquaredCompressedConfig config)
        {
            _compressedConfig = config;
        }

        protected void ApplyLayout()
        {
            if(_compressedConfig == null)
                return;

            _compressedConfig.Layout.ApplyLayout(_compressedConfig);
        }

        protected override void PreparePresentStimulus()
        {
            ApplyLayout();
        }
    }
}
