using System;
using System.Collections.Generic;
using System.Linq;
using LightJson;

namespace Vision.PART
{
    /// <summary>
    /// Every contour progression scheme of a progression JSON, keyed by id:
    /// { "schemes": [ { "id", "type", "winRateCutoff", "stages": [...] } ] }.
    /// </summary>
    public class ContourProgressionSchemeCollection
    {
        public readonly Dictionary<string, ContourProgressionScheme> ProgressionSchemes;

        public ContourProgressionSchemeCollection(JsonValue jsonValue)
        {
            // ToDictionary throws on a repeated id, so such a JSON fails to load.
            ProgressionSchemes = jsonValue.AsJsonObject["schemes"].AsJsonArray
                .Select(x => new ContourProgressionScheme(x))
                .ToDictionary(x => x.Id);
        }
    }

    /// <summary>
    /// The stages a player goes through, one per session. Standard moves one stage on every
    /// session; Rollback moves on only at a win rate of WinRateCutoff or more.
    /// </summary>
    public class ContourProgressionScheme
    {
        public enum SchemeType
        {
            Standard,
            Rollback
        }

        public readonly string Id;
        public readonly SchemeType Type;
        public readonly double WinRateCutoff;
        public readonly List<IContourProgressionStage> Stages;

        public ContourProgressionScheme(JsonValue jsonValue)
        {
            var jsonObject = jsonValue.AsJsonObject;
            Id = jsonObject["id"].AsString;
            Type = (SchemeType)Enum.Parse(typeof(SchemeType), jsonObject.Get("type", "Standard").AsString);
            WinRateCutoff = jsonObject.Get("winRateCutoff", 0.0d).AsNumber;
            Stages = jsonObject["stages"].AsJsonArray.Select(ParseStage).ToList();
        }

        private static IContourProgressionStage ParseStage(JsonValue jsonValue)
        {
            var jsonObject = jsonValue.AsJsonObject;
            switch (jsonObject["type"].AsString)
            {
                case "Basic":
                    return new BasicContourProgressionStage(new ContourProgressionNode(jsonObject["node"]));

                case "Adaptive":
                    return new AdaptiveContourProgressionStage(
                        new ContourProgressionNode(jsonObject["easyNode"]),
                        new ContourProgressionNode(jsonObject["mediumNode"]),
                        new ContourProgressionNode(jsonObject["hardNode"]));

                case "Cycling":
                    return new CyclingContourProgressionStage(
                        jsonObject["nodes"].AsJsonArray.Select(x => new ContourProgressionNode(x)).ToList());

                default:
                    throw new Exception($"Unknown contour progression stage type {jsonObject["type"].AsString}");
            }
        }
    }

    public interface IContourProgressionStage
    {
    }

    /// <summary>One node, always the same tests.</summary>
    public class BasicContourProgressionStage : IContourProgressionStage
    {
        public readonly ContourProgressionNode Node;

        public BasicContourProgressionStage(ContourProgressionNode node)
        {
            Node = node;
        }
    }

    /// <summary>Three nodes of rising difficulty; the player's results pick the next one.</summary>
    public class AdaptiveContourProgressionStage : IContourProgressionStage
    {
        public readonly ContourProgressionNode EasyNode;
        public readonly ContourProgressionNode MediumNode;
        public readonly ContourProgressionNode HardNode;

        public AdaptiveContourProgressionStage(ContourProgressionNode easyNode, ContourProgressionNode mediumNode, ContourProgressionNode hardNode)
        {
            EasyNode = easyNode;
            MediumNode = mediumNode;
            HardNode = hardNode;
        }
    }

    /// <summary>Nodes taken in turn; each test is made harder or easier by the player's results.</summary>
    public class CyclingContourProgressionStage : IContourProgressionStage
    {
        public readonly List<ContourProgressionNode> Nodes;

        public CyclingContourProgressionStage(List<ContourProgressionNode> nodes)
        {
            Nodes = nodes;
        }
    }

    /// <summary>
    /// The contour tests of one node: { "contourTests": [ { "contour", "parameter",
    /// "regeneration", "inducerMultiplier", "distractors", "passThreshold" } ] }.
    /// </summary>
    public class ContourProgressionNode
    {
        public readonly List<TestParams> ContourTests;

        public ContourProgressionNode(JsonValue jsonValue)
        {
            ContourTests = jsonValue.AsJsonObject["contourTests"].AsJsonArray.Select(x => new TestParams(x)).ToList();
        }

        public readonly struct TestParams
        {
            public readonly ContourClass Contour;
            public readonly ContourAdaptiveParameter Parameter;
            public readonly ContourRegeneration Regeneration;
            public readonly double InducerMultiplier;
            public readonly bool Distractors;
            public readonly double PassThreshold;

            public TestParams(JsonValue jsonValue)
            {
                var jsonObject = jsonValue.AsJsonObject;
                Contour = (ContourClass)Enum.Parse(typeof(ContourClass), jsonObject["contour"].AsString);
                Parameter = (ContourAdaptiveParameter)Enum.Parse(typeof(ContourAdaptiveParameter), jsonObject["parameter"].AsString);
                Regeneration = (ContourRegeneration)Enum.Parse(typeof(ContourRegeneration), jsonObject.Get("regeneration", "None").AsString);
                InducerMultiplier = jsonObject.Get("inducerMultiplier", 1.0d).AsNumber;
                Distractors = jsonObject.Get("distractors", false).AsBoolean;
                PassThreshold = jsonObject["passThreshold"].AsNumber;
            }

            private TestParams(TestParams source, double inducerMultiplier, ContourRegeneration regeneration)
            {
                Contour = source.Contour;
                Parameter = source.Parameter;
                Regeneration = regeneration;
                InducerMultiplier = inducerMultiplier;
                Distractors = source.Distractors;
                PassThreshold = source.PassThreshold;
            }

            /// <summary>The same test with its inducer multiplier scaled and the given regeneration.</summary>
            public TestParams WithAlteredParams(double inducerMultiplierScale, ContourRegeneration regeneration)
            {
                return new TestParams(this, InducerMultiplier * inducerMultiplierScale, regeneration);
            }
        }
    }
}
