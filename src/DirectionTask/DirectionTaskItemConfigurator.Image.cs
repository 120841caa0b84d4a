using System.Collections.Generic;
using DirectionTaskDataset.Input;
using UnityEngine;

namespace DirectionTask
{
    public partial class DirectionTaskItemConfigurator
    {
        private const int ArrowTextureSize = 128;

        private readonly Dictionary<(int, StimulusDirection), Texture2D> _arrowTextures = new Dictionary<(int, StimulusDirection), Texture2D>();

        /// <summary>
        /// The picture stimulus: a white arrow on a clear ground pointing in the trial's direction
        /// (None gives a blank picture). Each picture is drawn once per slot and kept.
        /// </summary>
        private Texture2D CreateImageStimulus(int slot, StimulusDirection direction)
        {
            if (_arrowTextures.TryGetValue((slot, direction), out Texture2D cached))
            {
                return cached;
            }

            Vector2 pointing = direction == StimulusDirection.Up ? Vector2.up
                : direction == StimulusDirection.Right ? Vector2.right
                : direction == StimulusDirection.Down ? Vector2.down
                : direction == StimulusDirection.Left ? Vector2.left
                : Vector2.zero;

            const float half = ArrowTextureSize / 2f;
            Texture2D texture = new Texture2D(ArrowTextureSize, ArrowTextureSize);
            for (int y = 0; y < ArrowTextureSize; y++)
            {
                for (int x = 0; x < ArrowTextureSize; x++)
                {
                    // Along the arrow (along) and across it (across), in halves of the picture.
                    float px = (x + 0.5f - half) / half;
                    float py = (y + 0.5f - half) / half;
                    float along = pointing.x * px + pointing.y * py;
                    float across = Mathf.Abs(pointing.x * py - pointing.y * px);

                    bool shaft = along >= -0.8f && along < 0.2f && across <= 0.18f;
                    bool head = along >= 0.2f && along <= 0.9f && across <= 0.9f - along;
                    texture.SetPixel(x, y, pointing != Vector2.zero && (shaft || head) ? Color.white : Color.clear);
                }
            }

            texture.Apply();
            _arrowTextures[(slot, direction)] = texture;
            return texture;
        }
    }
}
