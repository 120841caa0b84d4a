/*
 * Holds one trial's sentence, font asset and computed font size.
 */
using TMPro;

namespace NewMNRead {
public class NewMNReadTaskDatasetItem {
	public string TrialSentence;

	public TMP_FontAsset Font;
	public float FontSize;
}
} // NewMNRead
