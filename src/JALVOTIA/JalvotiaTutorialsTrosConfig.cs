/*
 * Tutorial keys shown in order, and the GameObject name searched for the elements provider.
 */
using CoreTP;
using UnityEngine;

namespace JALVOTIA
{
    public class JalvotiaTutorialsTrosConfig : ICoreTaskTrosConfig
    {
        public string[] tutorialKeys;

        public string elementsProviderName = "ElementsProvider";

    }
}
