/*
 * Serializable data for one dialogue: its sentences and help sentences, plus flags and targets for
 * side effects such as loading a scene, activating, deactivating or animating objects, or chaining
 * to a further dialogue.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Dialogue
{
    public string name;
    public bool userInputOptions;

    public bool loadsNextScene;
    public bool startsAnimation;
    public bool activatesObjects;
    public bool deactivatesObjects;
    public bool startsNewDialogue;
    public bool requiresHelp;

    public int[] countToActivation;
    public int[] countToDeactivation;
    public int[] countToAnimation;

    public float endTime;
    public string sceneToLoad;
    public int finalActivation;
    public int finalDeactivation;
    public int finalAnimation;

    public GameObject nextDialogue;

    public GameObject[] objectsToActivate;
    public GameObject[] objectsToDeactivate;
    public GameObject[] objectsToAnimate;

    public Button[] userButtonInputs;

    /// <summary>
    /// TextArea shows each sentence as a box of two to ten lines in the Inspector.
    /// </summary>
    [TextArea(2, 10)] public string[] sentences;
    [TextArea(2, 10)] public string[] helpSentences;
}
