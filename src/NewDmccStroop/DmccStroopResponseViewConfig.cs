using TaskPattern;

namespace NewDmccStroop
{
    /// <summary>
    /// The trial's response item config and how the answer buttons are laid out and labelled.
    /// </summary>
    public class DmccStroopResponseViewConfig : ITaskViewConfig
    {
        public DmccStroopItemConfig itemConfig;
        public bool isLinearLayout;
        public bool showKeyLabels;
    }
}
