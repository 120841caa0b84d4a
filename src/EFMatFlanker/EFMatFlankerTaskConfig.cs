using UnityEngine;
using EFMatCongruency;

namespace EFMatFlanker
{
    /// <summary>
    /// Flanker settings on top of the congruency task config.
    /// </summary>
    public class EFMatFlankerTaskConfig : EFMatCongruencyTaskConfig
    {
        // PARAMETERS:
        public bool enableNewTutorial; // Flanker task must use new tutorial manager
    }
}
