/*
 * A Unity asset, created from the Assets menu, that maps string keys to border colours and to
 * sprites for the stimuli.
 */
using UnityEngine;
using NewMuri;

namespace NewMuriMulti {
  [CreateAssetMenu(fileName = "MuriMulti", menuName = "Assessment Assets/NewMuri/MuriMulti Stimulus Set", order = 1)]
  public class MuriMultiStimulusSet: ScriptableObject {
    public string key;
    [KDictionary.Split(30, 70)]
    public KeyedColors borderColors;
    [KDictionary.Split(30, 70)]
    public KeyedImages images;

    [System.Serializable]
    public class KeyedColors: KDictionary<string, Color> {}
    [System.Serializable]
    public class KeyedImages: KDictionary<string, Sprite> {}

    public Color GetBorderColor(string key) {
      return borderColors[key];
    }

    public Sprite GetImage(string key) {
      // This checks the asset's own key field, not the parameter. While that field is empty every
      // lookup returns null, and otherwise a missing key also returns null.
      if (string.IsNullOrEmpty(this.key)) {
        return null;
      }
      Sprite found;
      if (images.TryGetValue(key, out found)) {
        return found;
      }
      return null;
    }
  }
}
