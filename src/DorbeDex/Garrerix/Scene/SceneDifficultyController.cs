/*
 * Shows only the chosen difficulty variant among this object's direct children. On Start it
 * deactivates every child whose name contains Bronze, Silver or Gold in any letter case.
 * EnableLevel then hands the camera a spline from the child named exactly after the chosen class
 * and reactivates the matching children. Start must run before EnableLevel, or the Start pass
 * hides the level that was just enabled.
 */
using System;
using UnityEngine;

namespace DorbeDex.Garrerix.Scene {
    public class SceneDifficultyController : MonoBehaviour {
        public static SceneDifficultyController instance;

        void Awake() {
            // The most recently awakened controller is the one EnableLevel works on.
            instance = this;
        }

        // Start is called before the first frame update
        void Start() {
            DisableAllNavLevels();
        }

        protected void DisableAllNavLevels() {
            var searchStrings = new[]
            {
                DifficultyClass.Bronze.ToString().ToUpperInvariant(),
                DifficultyClass.Silver.ToString().ToUpperInvariant(),
                DifficultyClass.Gold.ToString().ToUpperInvariant()
            };
            int childCount = transform.childCount;

            for (int i = 0; i < childCount; i++) {
                var child = transform.GetChild(i);
                string upperName = child.name.ToUpperInvariant();

                for (int j = 0; j < searchStrings.Length; j++) {
                    // Substring match, so a child named e.g. "GoldPath" or "silver_2" is hidden
                    // too; one match is enough.
                    if (upperName.Contains(searchStrings[j])) {
                        child.gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }

        public static void EnableLevel(DifficultyClass difficultyClass) {
            int childCount = instance.transform.childCount;
            string upperName;
            switch (difficultyClass) {
                case DifficultyClass.Bronze:
                    // Transform.Find needs a direct child with this exact, case-sensitive name;
                    // without one, the gameObject access throws. The spline is fetched before the
                    // loop below reactivates the child.
                    GarrerixCamera.instance.SetSpline2D(instance.transform.Find("Bronze").gameObject.GetComponentInChildren<Spline2D>());
                    upperName = DifficultyClass.Bronze.ToString().ToUpperInvariant();
                    break;
                case DifficultyClass.Silver:
                    GarrerixCamera.instance.SetSpline2D(instance.transform.Find("Silver").gameObject.GetComponentInChildren<Spline2D>());
                    upperName = DifficultyClass.Silver.ToString().ToUpperInvariant();
                    break;
                case DifficultyClass.Gold:
                    GarrerixCamera.instance.SetSpline2D(instance.transform.Find("Gold").gameObject.GetComponentInChildren<Spline2D>());
                    upperName = DifficultyClass.Gold.ToString().ToUpperInvariant();
                    break;
                default:
                    // Any other class value falls back to a fixed string, and only children whose
                    // upper-cased names contain it are enabled.
                    upperName = "`,*IF YOU NAMED SOMETHING THIS I WILL COME AFTER YOU.".ToUpperInvariant();
                    break;
            }
            for (int i = 0; i < childCount; i++) {
                var child = instance.transform.GetChild(i);
                string childNameUpper = child.name.ToUpperInvariant();
                if (childNameUpper.Contains(upperName)) {
                    child.gameObject.SetActive(true);
                }
            }
        }
    }
}
