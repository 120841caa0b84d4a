/*
 * Evaluates a reading trial by marking every trial correct, whatever the response, so the
 * incorrect count stays zero.
 */
namespace NewMNRead {
public class NewMNReadTaskTrialEvaluator: TaskPattern.ITrialEvaluator {
	private NewMNReadTaskDatasetItem trial;

	public NewMNReadTaskTrialEvaluator(NewMNReadTaskDatasetItem trialItem) {
		trial = trialItem;
	}

	public NewMNReadTaskTrialEvaluatorOutput Evaluate() {
		var evaluation = new NewMNReadTaskTrialEvaluatorOutput();
		evaluation.IsCorrect = true;
		
		return evaluation;
	}
}
} // NewMNRead
