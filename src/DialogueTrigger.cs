/*
 * Hands its Dialogue to the shared DialogueManager after ending any input dialogue, optionally
 * firing automatically startTime seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueTrigger : MonoBehaviour
{
    public bool beginOnStart;
    public float startTime;
    public Dialogue dialogue;

	public void TriggerDialogue()
    {
        DialogueManager.Instance.EndInputDialogue();
        DialogueManager.Instance.StartDialogue(dialogue);
    }

	private void Start()
	{
		if (beginOnStart)
		{
			Invoke("TriggerDialogue", startTime);
		}
	}
}
