using System.Linq;
using CoreGilt;
using UnityEngine;
using Xunit;

namespace Program.Tests.CoreGilt
{
    [Collection("Unity frame loop")]
    public class CoreGiltRulesTests
    {
        /// <summary>
        /// The letters of one level come each once, in a shuffled order, before any repeats; a
        /// level the set lacks gives no trial.
        /// </summary>
        [Fact]
        public void LettersOfALevelComeOnceEachBeforeRepeating()
        {
            Frames.Reset();
            Random.InitState(3);
            var asset = Resources.Load<CoreGiltDatasetSourceAsset>("CoreGilt/LetterSet");
            asset.Initialize();

            string[] Draw() => Enumerable.Range(0, 4)
                .Select(_ => asset.GetStimuli(asset.GetNextShuffledTrialAtDifficulty(3).stimulusId))
                .Select(x => { Assert.Equal(3, x.difficulty); Assert.Equal(30, x.fragmentation); return x.letter; })
                .ToArray();
            Assert.Equal(new[] { "C", "D", "O", "U" }, Draw().OrderBy(x => x));
            Assert.Equal(new[] { "C", "D", "O", "U" }, Draw().OrderBy(x => x));
            Assert.Null(asset.GetNextShuffledTrialAtDifficulty(9));
            Assert.Equal("C_30", asset.GetStimuli("C_30").sprite.name);
        }
    }
}
