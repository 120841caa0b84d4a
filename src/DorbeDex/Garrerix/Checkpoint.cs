/*
 * On the player's first entry into the trigger, stores this position as the player's checkpoint,
 * healing if healPlayer is set. Every later entry runs the begin actions and plays the next
 * dialogue script from the screenplay file, cycling through the names in order.
 */
using UnityEngine;
using UnityEngine.Events;
using DorbeDex.Garrerix.Screenplay.Component_Classes;

namespace DorbeDex.Garrerix {
public class Checkpoint : MonoBehaviour
{
	protected bool hasBeenReached { get; private set; }
	[SerializeField] protected bool healPlayer = true;
	[TextArea(2, 10)]
	public string screenplayFileName;
	[Tooltip("All of the possible dialogue messages that can be played when this box is hit.")]
	public string[] dialogueScriptNames;
	private int currentDialogueIndex = 0;

	public UnityEvent actionsOnBegin;
	[Header("Only called if Dialogue Script Names is not empty!")]
	public UnityEvent actionsOnEnd;

	[TextArea(3, 10)]
	public string comments;

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.name == "Player") {
			Player player = Player.instance;
			if(!hasBeenReached) {
				player.SetCheckpoint(transform.position, healPlayer);
				hasBeenReached = true;
			} else {
				TriggerConversation();
			}
		}
	}

	public void TriggerConversation()
	{
		actionsOnBegin.Invoke();

		if(dialogueScriptNames.Length > 0)
		{
			DialogBox.instance.DisplayConversation(screenplayFileName, dialogueScriptNames[currentDialogueIndex]);
			// Wraps the index so the scripts rotate; with three names the order is 0, 1, 2, 0.
			currentDialogueIndex = (currentDialogueIndex + 1) % dialogueScriptNames.Length;
			// End actions are handed to the dialog box only when a conversation was started, so
			// with no script names they are never passed on.
			DialogBox.instance.ActionsOnEnd(actionsOnEnd);
		}
	}
}

}
