/*
 * Runs one dialogue at a time in a shared box. StartDialogue resets the counters and shows the
 * first sentence and any answer buttons; Continue advances, and once it passes the last sentence
 * EndDialogue hides the box and applies the dialogue's end actions. Each sentence shown can
 * activate, deactivate or start animating objects whose listed count matches. Help cycles through
 * help sentences apart from the sentence count.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    public static DialogueManager Instance { get; private set; }

    public GameObject dialogueBox;
    public Text nameText;
    public Text dialogueText;
    public GameObject helpButton;

    Dialogue dialogue;
    int count;
    int helpCount;

    void Awake()
    {
        Instance = this;
    }

    public void StartDialogue(Dialogue dialogue)
    {
        this.dialogue = dialogue;
        count = 0;
        helpCount = 0;

        dialogueBox.SetActive(true);
        // The Help button is visible only for dialogues marked requiresHelp.
        helpButton.SetActive(dialogue.requiresHelp);
        nameText.text = dialogue.name;
        DisplaySentence();

        // Answer buttons are turned on here and turned off only by EndInputDialogue.
        if (dialogue.userInputOptions)
        {
            foreach (Button button in dialogue.userButtonInputs)
            {
                button.gameObject.SetActive(true);
            }
        }
    }

    //Continue button
    public void DisplayNextSentence()
    {
        count++;
        // With 3 sentences, counts 0 to 2 are shown, and the third Continue press reaches 3 and
        // ends the dialogue.
        if (count < dialogue.sentences.Length)
        {
            DisplaySentence();
        }
        else
        {
            EndDialogue();
        }
    }

    //Help button
    public void DisplayHelp()
    {
        dialogueText.text = dialogue.helpSentences[helpCount];
        // The index wraps, so 2 help sentences alternate 0, 1, 0, and so on.
        helpCount = (helpCount + 1) % dialogue.helpSentences.Length;
    }

    public void EndInputDialogue()
    {
        if (dialogue != null && dialogue.userInputOptions)
        {
            foreach (Button button in dialogue.userButtonInputs)
            {
                button.gameObject.SetActive(false);
            }
        }
    }

    void DisplaySentence()
    {
        dialogueText.text = dialogue.sentences[count];

        // Each flag sits in the loop condition, so the count and object arrays are read only when
        // their flag is set. countToActivation[i] pairs with objectsToActivate[i] by index.
        for (int i = 0; dialogue.activatesObjects && i < dialogue.countToActivation.Length; i++)
        {
            if (dialogue.countToActivation[i] == count)
            {
                dialogue.objectsToActivate[i].SetActive(true);
            }
        }
        for (int i = 0; dialogue.deactivatesObjects && i < dialogue.countToDeactivation.Length; i++)
        {
            if (dialogue.countToDeactivation[i] == count)
            {
                dialogue.objectsToDeactivate[i].SetActive(false);
            }
        }
        for (int i = 0; dialogue.startsAnimation && i < dialogue.countToAnimation.Length; i++)
        {
            if (dialogue.countToAnimation[i] == count)
            {
                dialogue.objectsToAnimate[i].GetComponent<Animator>().enabled = true;
            }
        }
    }

    void EndDialogue()
    {
        // The ended dialogue is kept in a local, so it stays in hand even if the next dialogue
        // triggered below replaces the field.
        Dialogue ended = dialogue;
        dialogueBox.SetActive(false);

        if (ended.activatesObjects)
        {
            ended.objectsToActivate[ended.finalActivation].SetActive(true);
        }
        if (ended.deactivatesObjects)
        {
            ended.objectsToDeactivate[ended.finalDeactivation].SetActive(false);
        }
        if (ended.startsAnimation)
        {
            ended.objectsToAnimate[ended.finalAnimation].GetComponent<Animator>().enabled = true;
        }
        if (ended.loadsNextScene)
        {
            // The coroutine runs on this object, waits endTime seconds, then loads the scene.
            StartCoroutine(LoadSceneEnum(ended.sceneToLoad, ended.endTime));
        }
        if (ended.startsNewDialogue)
        {
            // The next trigger's object is activated before its dialogue is triggered.
            ended.nextDialogue.SetActive(true);
            ended.nextDialogue.GetComponent<DialogueTrigger>().TriggerDialogue();
        }
    }

    IEnumerator LoadSceneEnum(string sceneToLoad, float endTime)
    {
        yield return new WaitForSeconds(endTime);
        SceneManager.LoadScene(sceneToLoad);
    }
}
