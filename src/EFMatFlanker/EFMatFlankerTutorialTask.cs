using EFMat;
using TaskPattern;
using JsonConfig;
using RALNOFEN.IO;
using KAUI;
using LeafShared;
using UnityEngine;

namespace EFMatFlanker
{
    /// <summary>
    /// Tutorial variant of the flanker task. Loggers are not finalized when it ends.
    /// </summary>
    public class EFMatFlankerTutorialTask : EFMatTutorialTask
    {
        #region EFMatCongruency.EFMatCongruencyTask
        // The tutorial should not do anything that is logged, so we don't need to worry about finalizing loggers
        protected override void FinalizeLoggers() {}
        #endregion
    }
}
