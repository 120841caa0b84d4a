namespace NewMNRead {
/// <summary>
/// Outcome of evaluating one reading trial.
/// </summary>
public class NewMNReadTaskTrialEvaluatorOutput {
	public bool IsCorrect;
}
} // NewMNRead
