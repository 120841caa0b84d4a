using System.Reflection;
using ActivityUx;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The "ActivityTest" scene: a TestStarter and an ActivityGroup whose three activities
    /// (TestActivity1, Test11Activity, Test12Activity) each hold their presenter, their presentation
    /// and its elements with one button; a tap on the button moves on to the next screen.
    /// </summary>
    public static class ActivityTestScene
    {
        public const string Name = "ActivityTest";

        public static void Build()
        {
            // Built inactive, so every reference is set before the group's Awake collects its
            // activities.
            var groupObject = new GameObject("ActivityGroup");
            groupObject.SetActive(false);
            ActivityGroup group = groupObject.AddComponent<ActivityGroup>();

            Activity first = AddActivity<TestActivity1, TestActivity1Presentation>(group, "Screen 1");
            AddActivity<Test11Activity, Test11ActivityPresentation>(group, "Screen 2");
            AddActivity<Test12Activity, Test12ActivityPresentation>(group, "Screen 3");

            var starterObject = new GameObject("TestStarter");
            starterObject.SetActive(false);
            Wire(starterObject.AddComponent<TestStarter>(), "starterActivity", first);

            groupObject.SetActive(true);
            starterObject.SetActive(true);
        }

        private static Activity AddActivity<TActivity, TPresentation>(ActivityGroup group, string label)
            where TActivity : Activity
            where TPresentation : ActivityPresentation
        {
            var activityObject = new GameObject(typeof(TActivity).Name);
            activityObject.transform.SetParent(group.transform, false);
            TActivity activity = activityObject.AddComponent<TActivity>();

            var presentationObject = new GameObject("Presentation");
            presentationObject.transform.SetParent(activityObject.transform, false);
            TPresentation presentation = presentationObject.AddComponent<TPresentation>();

            // The elements show only while their activity is presented.
            var elementsObject = new GameObject("Elements");
            elementsObject.SetActive(false);
            elementsObject.transform.SetParent(presentationObject.transform, false);
            var elements = elementsObject.AddComponent<TestActivity1PresentationElements>();
            var text = new GameObject("Text");
            text.transform.SetParent(elements.btn.transform, false);
            text.AddComponent<Text>().text = label;
            Wire(presentation, "elements", elements);

            ActivityPresenter presenter = activityObject.AddComponent<ActivityPresenter>();
            Wire(presenter, "presentation", presentation);
            Wire(activity, "presenter", presenter);
            Wire(activity, "presentation", presentation);
            Wire(activity, "activityGroup", group);
            return activity;
        }

        /// <summary>
        /// Points a reference at the scene's object, in place of the placeholder the stand-in made
        /// for the empty field.
        /// </summary>
        private static void Wire(Component target, string field, Component value)
        {
            FieldInfo info = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public);
            if (info.GetValue(target) is Component made && made != null && made.gameObject != value.gameObject && made.transform.parent == target.transform)
            {
                Object.DestroyImmediate(made.gameObject);
            }
            info.SetValue(target, value);
        }
    }
}
