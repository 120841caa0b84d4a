using System;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using UnityEngine;

namespace Stimuli.Transforms
{
    /// <summary>
    /// Masks the stimulus for a particular side by copying that channel for a mono stimulus,
    /// or by zeroing out the unselected channel for a stereo stimulus.
    /// </summary>
    [PropertyChoiceTitle("Channel Mask")]
    public class ChannelMaskTransform : TransformBase
    {
        [AppendSelection(typeof(LeftLeadingEar), typeof(RightLeadingEar), typeof(RandomLeadingEar))] 
        [PropertyGroupTitle("Pass Ear", "")]
        public ILeadingEar PassEar { get; set; }
        
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            // The pass ear is resolved once per call, and both branches below use that single
            // value.
            AudioChannel passChannel = PassEar.Channel();

            if (inputStream.Channels == 1)
            {
                // Mono input goes straight to SelectiveUpChannel with the pass channel.
                return inputStream.SelectiveUpChannel(passChannel);
            }
            
            if (inputStream.Channels == 2)
            {
                
                // The int cast relies on AudioChannel values matching stereo channel indices, and
                // the isolated channel is then passed to SelectiveUpChannel.
                return inputStream.IsolateChannel((int)passChannel).SelectiveUpChannel(passChannel);
            }

            // Any channel count other than 1 or 2 is logged and then throws NotSupportedException.
            Debug.LogError($"Unsupported channel count for ChannelMask: {inputStream.Channels}");
            throw new NotSupportedException();
        }
    }
}
