/*
 * Settings an info view reads on present: the texts to show and whether it finishes by itself
 * after autoContinueDelayDuration.
 */
using TaskPattern;

namespace EFMat {
public class EFMatInfoViewConfig: ITaskViewConfig
{
      public string              title;
      public string              body;
      public string              tip;

      public string              buttonLabel;

      public bool                autoContinueAfterDelay;
      public float               autoContinueDelayDuration = 2f;
}
}
