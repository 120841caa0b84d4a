/*
 * Carries a trial's correctness flag as feedback properties.
 */
namespace NewMNRead {
public class NewMNReadFeedbackProperties: TaskPattern.ITaskTrialFeedbackProperties {
	public bool isCorrect;
}
} // NewMNRead
