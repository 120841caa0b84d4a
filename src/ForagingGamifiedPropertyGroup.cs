using RALNOFEN.Parameters;

/// <summary>
/// The foraging line game: the player's and lines' sizes in world units, how far the lines'
/// bends may turn (a fraction of the angle between two lines), the radius of the safe zone the
/// player starts in and the lines start from, and how many segments each line has.
/// </summary>
[PropertyChoiceTitle("Foraging Game", "ForagingGamified")]
[BoolDisplay("UnloadGameSceneOnFinish", "Unload game scene when done", true)]
[DoubleFieldDisplay("PlayerSize", "Player Size", 0.5, 0.01, 10)]
[DoubleFieldDisplay("LineSize", "Line Size", 0.2, 0.01, 10)]
[DoubleFieldDisplay("Randomness", "Randomness", 0.2, 0, 1)]
[DoubleFieldDisplay("SafeZone", "Safe Zone", 1, 0, 10)]
[IntFieldDisplay("Segments", "Segments", 4, 1, 100)]
public class ForagingGamifiedPropertyGroup : CommonGamifiedPropertyGroup
{
    public override string GameSceneName => "ForagingGameScene";

    [DisplayInputField("UnloadGameSceneOnFinish")]
    public override bool UnloadGameSceneOnFinish { get; set; }

    [DisplayInputField("PlayerSize")]
    public double PlayerSize { get; set; }

    [DisplayInputField("LineSize")]
    public double LineSize { get; set; }

    [DisplayInputField("Randomness")]
    public double Randomness { get; set; }

    [DisplayInputField("SafeZone")]
    public double SafeZone { get; set; }

    [DisplayInputField("Segments")]
    public int Segments { get; set; }
}

/// <summary>
/// The runner version of the foraging game: between trials the runner runs at an obstacle, and
/// the score rises by ScoreWin for a right line and falls by ScoreLose for a wrong one.
/// </summary>
[PropertyChoiceTitle("Foraging Game 3D", "ForagingGamified3D")]
[DoubleFieldDisplay("ScoreWin", "Score Win", 0.1, 0, 1)]
[DoubleFieldDisplay("ScoreLose", "Score Lose", 0.1, 0, 1)]
public class ForagingGamified3D : ForagingGamifiedPropertyGroup
{
    public override string GameSceneName => "ForagingGameSceneRunner";

    [DisplayInputField("ScoreWin")]
    public double ScoreWin { get; set; }

    [DisplayInputField("ScoreLose")]
    public double ScoreLose { get; set; }
}
