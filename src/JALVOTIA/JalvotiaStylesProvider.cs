/*
 * Maps string keys to tutorial screen element sets assigned in the inspector. ElementsWithKey
 * indexes the map directly, without the ContainsKey check that JalvotiaStylesSet's getters use.
 */
using System;
using DG.Tweening;
using Michsky.MUIP;
using UnityEngine;
using TMPro;

using UnityEngine.UI;
using KDictionary;

namespace JALVOTIA
{
    public class JalvotiaStylesProvider : MonoBehaviour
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
