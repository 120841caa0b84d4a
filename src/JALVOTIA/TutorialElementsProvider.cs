/*
 * Keyed tutorial element sets that JalvotiaTutorialTros finds by GameObject name and reads with
 * ElementsWithKey for each tutorial key. The lookup indexes directly, with no ContainsKey check.
 */
using System;
using DG.Tweening;
using Michsky.MUIP;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using CoreTP;
using Cysharp.Threading.Tasks;
using KDictionary;

namespace JALVOTIA
{
    public class TutorialElementsProvider : MonoBehaviour
    {
        [Serializable]
        public class KeyedTutorialElements : KDictionary<string, JalvotiaTutorialScreenViewElements> { }
        [Split(30f, 70f)]
        public KeyedTutorialElements elements;

        public JalvotiaTutorialScreenViewElements ElementsWithKey(string key) {
            return elements[key];
        }
    }
}
