/*
 * Adds nothing to TutorialRoot and behaves exactly like it.
 */
using CoreStyle;
using LightJson;
using LightJson.Serialization;
using MoreLinq;
using UnityEngine;
using UnityEngine.UI;

namespace CoreTutorial
{
    public class TutorialRootGenerator : TutorialRoot
    {

    }
}
