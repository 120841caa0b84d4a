namespace ADHD.Progression
{
	/// <summary>
	/// The game a run's feedback comes from; the session feedback keeps one entry per game.
	/// </summary>
	public enum ProgressionFeedbackDataGame
	{
		NBack,
		Span,
		PolyRules,
		GoNoGo
	}
}
