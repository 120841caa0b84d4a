/*
 * Paints the first three child Images of this object as gold, silver, bronze or empty stars from a
 * StarContainer; the stars setter is the only entry point, and the panel needs at least three
 * children that each carry an Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorbeDex.Garrerix {
    public class StarPanel : MonoBehaviour {
        [SerializeField]
        Sprite goldStar;
        [SerializeField]
        Sprite silverStar;
        [SerializeField]
        Sprite bronzeStar;
        [SerializeField]
        Sprite emptyStar;
        [SerializeField]
        Color goldColor = new Color(0.85f, 0.64f, 0.25f);
        [SerializeField]
        Color silverColor = new Color(0.66f, 0.66f, 0.66f);
        [SerializeField]
        Color bronzeColor = new Color(0.59f, 0.35f, 0.22f);
        [SerializeField]
        Color emptyColor = new Color(1, 1, 1, 1);

        StarContainer numStars;

        public StarContainer stars {
            get {
                return numStars;
            }
            // The container's counts act as cumulative end indices: gold fills [0, goldStars),
            // silver fills [goldStars, silverStars), bronze fills [silverStars, bronzeStars), and
            // empty fills the rest up to 3. Example: gold 1, silver 2, bronze 3 gives gold,
            // silver, bronze; gold 0, silver 2, bronze 2 gives silver, silver, empty.
            set {
                numStars = value;
                for(int i = 0; i < numStars.goldStars; i++) {
                    this.transform.GetChild(i).GetComponent<Image>().sprite = goldStar;
                    this.transform.GetChild(i).GetComponent<Image>().color = goldColor;
                }
                for(int i = numStars.goldStars; i < numStars.silverStars; i++) {
                    this.transform.GetChild(i).GetComponent<Image>().sprite = silverStar;
                    this.transform.GetChild(i).GetComponent<Image>().color = silverColor;
                }
                for(int i = numStars.silverStars; i < numStars.bronzeStars; i++) {
                    this.transform.GetChild(i).GetComponent<Image>().sprite = bronzeStar;
                    this.transform.GetChild(i).GetComponent<Image>().color = bronzeColor;
                }
                for(int i = numStars.bronzeStars; i < 3; i++) {
                    this.transform.GetChild(i).GetComponent<Image>().sprite = emptyStar;
                    this.transform.GetChild(i).GetComponent<Image>().color = emptyColor;
                }
            }
        }
    }
}
