using System.Linq;
using CoreStyle;
using CoreTutorial;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine;
using Xunit;

namespace Program.Tests.Core.Tutorial
{
    [Collection("Unity frame loop")]
    public class TutorialTests
    {
        private static GameObject Screen(Transform parent, string name, string text, bool autoAdvance)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            var s = go.AddComponent<StyledScreen>();
            s.Id = name; s.autoAdvance = autoAdvance; s.autoAdvanceDelay = 1f;
            var label = new GameObject("Label", typeof(RectTransform));
            label.transform.SetParent(go.transform, false);
            label.AddComponent<TextMeshProUGUI>().text = text;
            var sender = label.AddComponent<StyledMessageSender>();
            sender.Message = "add-me";
            return go;
        }

        [Fact]
        public void TutorialBuildsFromItsJsonAndShowsScreensInTurn()
        {
            Frames.Reset();
            var sourceRoot = new GameObject("Root", typeof(RectTransform)).AddComponent<TutorialRoot>();
            Screen(sourceRoot.transform, "Intro", "Welcome", false);
            Screen(sourceRoot.transform, "Second", "Watch", true);
            string json = sourceRoot.GenerateJson();
            Assert.Contains("Screen", json);
            Object.DestroyImmediate(sourceRoot.gameObject);

            var set = ScriptableObject.CreateInstance<CoreResourceSet>();
            set.rootJson = new TextAsset(json);
            set.styleSet = ScriptableObject.CreateInstance<CoreStyleSet>();
            set.styleSet.fonts = new KeyedCoreStyleFont();
            var provider = ScriptableObject.CreateInstance<CoreResourceSetProvider>();
            provider.resourceSets = new CoreResourceSetProvider.KeyedCoreResourceSet();
            provider.resourceSets["tut"] = set;

            var root = new GameObject("Tutorial", typeof(RectTransform)).AddComponent<TutorialRoot>();
            // The scene would hold the provider; it is a protected serialized field.
            typeof(StyledRoot).GetField("resourceSetProvider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(root, provider);

            var tros = new CoreTutorialTros();
            tros.SetConfig(new CoreTutorialTroConfig { tutorialRoot = root, resourceSetId = "tut" });
            bool done = false;
            tros.BeginIntro().ContinueWith(_ => done = true).Forget();
            Frames.Run(3);

            Assert.Equal(2, root.screenViewElements.Count);
            Assert.Contains("Welcome", Ui.Texts());
            Assert.DoesNotContain("Watch", Ui.Texts());
            var sender = root.GetComponentsInChildren<StyledMessageSender>().First();
            Assert.Equal("add-me", sender.Message);

            Ui.Key(KeyCode.Space);
            Frames.Run(3);
            Assert.Contains("Watch", Ui.Texts());
            Assert.False(done);
            Frames.RunSeconds(1.5);
            Assert.True(done);
            Assert.Empty(Ui.Texts());
            Assert.Empty(Frames.Exceptions);
        }

        [Fact]
        public void SceneObjectSourceOffersItselfToTheCoordinatorAndKeepsOnlyLivingEntries()
        {
            Frames.Reset();
            var coordinator = new GameObject("Coordinator").AddComponent<ParallelTutorialCoordinator>();
            var context = GlobalServiceProvider.BeginContext();
            GlobalServiceProvider.AddResourceToContext(context, "tutorialCoordinator", coordinator);
            var source = new GameObject("Source").AddComponent<GeneralTutorialSceneObjectSource>();
            Frames.Run(1);
            GlobalServiceProvider.EndContext(context);
            Assert.Same(source, coordinator.SceneObjectProvider);

            GameObject At(float x)
            {
                var go = new GameObject("Obj", typeof(RectTransform));
                go.transform.position = new Vector3(x, 5, 0);
                return go;
            }
            var first = At(1);
            source.SetEntry("Obstacle", first, true);
            source.SetEntry("Obstacle", At(2), true);
            source.RemoveEntry(first);
            Assert.True(source.TryGetScreenPositionWithKey("Obstacle", out var pos));
            Assert.Equal(2, pos.x);

            source.SetEntry("Stim", At(3));
            source.SetEntry("Stim", At(4));
            Assert.True(source.TryGetScreenPositionWithKey("Stim", out pos));
            Assert.Equal(4, pos.x);
            source.RemoveEntry("Stim");
            Assert.False(source.TryGetScreenPositionWithKey("Stim", out _));
        }
    }
}
