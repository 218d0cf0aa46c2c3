/// <summary>
/// Wraps the inherited TriggerDialogue in a public, parameterless method that other code can call.
/// </summary>
public class VerifyDialogueTrigger : DialogueTrigger
{
    public void TriggeringDialogue()
    {
        TriggerDialogue();
    }
}
