using TaskPattern;
using UnityEngine;
namespace EFMatCorsiDistractor
{
    /// <summary>
    /// Display settings for one item, built fresh by the presenter for each presentation.
    /// </summary>
    public class EFMatCorsiDistractorResponseItemViewConfig : ITaskViewConfig
    {
        //  sprite to display for this item
        public Sprite sprite;
        //  color as well
        public Color color;


        public EFMatCorsiDistractorTimingConfig ruleSwitchTimingConfig;
    }
}
