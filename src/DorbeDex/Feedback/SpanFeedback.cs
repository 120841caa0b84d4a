/*
 * Sets the inherited trainingName to "Span" for the shared end-of-run feedback.
 */
namespace DorbeDex.Feedback {
  public class SpanFeedback : EndTrainingRunFeedback {
    protected override void SetTrainingName() {
      trainingName = "Span";
    }
  }
}
