/*
 * Asset holding a keyed table of border colors, made from the editor's asset menu; GetBorderColor
 * looks up a color by its string key.
 */
using System;
using UnityEngine;

namespace NewDmccAxCpt {
  [CreateAssetMenu(fileName = "DmccAxCpt", menuName = "Assessment Assets/NewMuri/DmccAxCpt Stimulus Set", order = 1)]
  public class DmccAxCptStimulusSet : ScriptableObject {
    public string key;
    [KDictionary.Split(30f, 70f)]
    public KeyedColors borderColors;

    public Color GetBorderColor(string key) {
      return borderColors[key];
    }

    [Serializable]
    public class KeyedColors : KDictionary<string, Color> { }
  }

}
