/*
 * Drives a lesson selection screen. Checkbox buttons store the chosen lesson in dialogueNumber,
 * and BeginLesson either shows a warning or turns that lesson's object lists on and off and starts
 * its dialogue. Start resets the choice to None, so a selector must run before BeginLesson does
 * more than warn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LessonSelectionManager : MonoBehaviour
{
    public enum DialogueNumber
    {
        Zero, One, Two, Three, None
    }
    public Text warningMessage;
    /// <summary>
    /// When false, lesson Two plays the first verify dialogue trigger instead of the third plain
    /// dialogue trigger.
    /// </summary>
    public bool substitutionLevel;
    public DialogueNumber dialogueNumber = DialogueNumber.None;

    //Lists and other objects
    [Header("Lists")]
    public List<GameObject> checkBoxes = new List<GameObject>();

    //Dialogues
    [Header("Dialogue")]
    public List<DialogueTrigger> dialogueTriggers = new List<DialogueTrigger>();
    public List<VerifyDialogueTrigger> verifyDialogueTriggers = new List<VerifyDialogueTrigger>();

    //Object to Activate and Deactivate on each Dialogue 
    [Header("Activate or Deactivate Dialogue One")]
    public List<GameObject> dOneObjsToDeactive = new List<GameObject>();
    public List<GameObject> dOneObjsToActivate = new List<GameObject>();

    [Header("Activate or Deactivate Dialogue Two")]
    public List<GameObject> dTwoObjsToDeactive = new List<GameObject>();
    public List<GameObject> dTwoObjsToActivate = new List<GameObject>();

    [Header("Activate or Deactivate Dialogue Three")]
    public List<GameObject> dThreeObjsToDeactive = new List<GameObject>();
    public List<GameObject> dThreeObjsToActivate = new List<GameObject>();

    //Method

    private void Start()
    {
        dialogueNumber = DialogueNumber.None;
    }

    /// <summary>
    /// Zero uses the dOne lists, One the dTwo lists and Two the dThree lists. Three and None match
    /// no case and do nothing. Zero starts its dialogue before toggling objects, while One and Two
    /// toggle first.
    /// </summary>
    public void ChooseLesson()
    {
        switch(dialogueNumber)
        {
            case DialogueNumber.Zero:
                dialogueTriggers[0].TriggerDialogue();
                foreach (GameObject obj in dOneObjsToDeactive)
                {
                    obj.SetActive(false);
                }
                foreach (GameObject obj in dOneObjsToActivate)
                {
                    obj.SetActive(true);
                }
            break;
            case DialogueNumber.One:
                foreach (GameObject obj in dTwoObjsToDeactive)
                {
                    obj.SetActive(false);
                }
                foreach (GameObject obj in dTwoObjsToActivate)
                {
                    obj.SetActive(true);
                }
                dialogueTriggers[1].TriggerDialogue();
                break;
            case DialogueNumber.Two:
                foreach (GameObject obj in dThreeObjsToDeactive)
                {
                    obj.SetActive(false);
                }
                foreach (GameObject obj in dThreeObjsToActivate)
                {
                    obj.SetActive(true);
                }
                if (!substitutionLevel)
                {
                    verifyDialogueTriggers[0].TriggeringDialogue();
                }
                else
                {
                    dialogueTriggers[2].TriggerDialogue();
                }
                break;
        }
    }
    public void BeginLesson()
    {
        // With nothing chosen, only the warning text is enabled.
        if (dialogueNumber == DialogueNumber.None)
        {
            warningMessage.enabled = true;
            return;
        }
        else
        {
            ChooseLesson();
        }
    }

    public void DialogueNumberZero()
    {
        // Needs at least three checkBoxes; only the chosen box stays active.
        dialogueNumber = DialogueNumber.Zero;
        //click off other boxes
        checkBoxes[0].SetActive(true);
        checkBoxes[1].SetActive(false);
        checkBoxes[2].SetActive(false);
    }

    public void DialogueNumberOne()
    {
        dialogueNumber = DialogueNumber.One;
        checkBoxes[1].SetActive(true);
        checkBoxes[0].SetActive(false);
        checkBoxes[2].SetActive(false);
    }

    public void DialogueNumberTwo()
    {
        dialogueNumber = DialogueNumber.Two;
        checkBoxes[2].SetActive(true);
        checkBoxes[0].SetActive(false);
        checkBoxes[1].SetActive(false);
    }

    public void DialogueNumberThree()
    {
        dialogueNumber = DialogueNumber.Three;
        // Needs a fourth checkbox. Unlike the other selectors it leaves the other boxes on, and
        // ChooseLesson has no case for Three.
        checkBoxes[3].SetActive(true);
    }
}
