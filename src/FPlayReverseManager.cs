/*
 * Runs a letter-reversal cipher puzzle: the player picks a puzzle type and a difficulty,
 * CreateCipherButton builds a row of lettered blocks and a row of empty slots from a random term,
 * and ActivateWinPanel scores each check. SetCipherSettings takes a term from the list for the
 * chosen difficulty and reverses it. It gives the shown row the letter values of one spelling and
 * the other row the values of the opposite spelling, so each position links a letter to its
 * reversed counterpart. Points start at a value set per mode and drop by one for each failed
 * check, and a win adds them to a logged-in profile. Start must run before SetCipherSettings,
 * because it picks the block prefab the slots are filled with.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;
public class FPlayReverseManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake, so the most recently awakened manager is the one that Instance returns.
    /// </summary>
    public static FPlayReverseManager _instance;
    /// <summary>
    /// Starts as None in Start. CreateCipherButton refuses to build while it stays None.
    /// </summary>
    public Difficulty difficulty;
    /// <summary>
    /// Encryption shows the term as written, and Decryption shows it reversed. None makes
    /// SetCipherSettings do nothing.
    /// </summary>
    public PuzzleType puzzleType;
    public GameObject cipherBackground;
    /// <summary>
    /// In Encryption this panel holds the lettered cipher slots. In Decryption it holds the answer
    /// slots instead.
    /// </summary>
    public GameObject puzzlePanelOne;
    /// <summary>
    /// Receives whichever row puzzlePanelOne does not hold for the current puzzle type.
    /// </summary>
    public GameObject puzzlePanelTwo;
    /// <summary>
    /// Prefab cloned once per letter into each panel. It needs a Slot component on its root.
    /// </summary>
    public GameObject slotGameObject;
    public GameObject createCipherMenu;
    public GameObject warningText;

    [Header("Win Set-up")]
    public GameObject winPanel;
    public Text attemptsText;
    public Text pointsText;
    /// <summary>
    /// Reward for a win. SetCipherSettings sets it per mode, and each failed check lowers it by
    /// one, never below zero.
    /// </summary>
    private int points = 0;

    [Header("Instructions")]
    public GameObject freeplayInstructions;
    public DialogueTrigger warningInstructions;
    public DialogueTrigger activateInstructions;
    


    [Header("Puzzle Objects")]
    public GameObject letterPanel;
    public GameObject verificationButton;
    /// <summary>
    /// Block prefabs to choose from. There must be at least one, because Start indexes this array
    /// at a random position.
    /// </summary>
    public GameObject[] blocks;
    /// <summary>
    /// One prefab, picked once in Start and used for every letter block in this puzzle.
    /// </summary>
    private GameObject currentBlock;
    private string selectedTerm;
    /// <summary>
    /// Starts at 1, so a first-try win reports 1 and every failed check adds one.
    /// </summary>
    private int attempts = 1;

    [Header("Cipher Terms")]
    public List<string> normalTerms = new List<string>();
    public List<string> hardTerms = new List<string>();
    public List<string> veryHardTerms = new List<string>();

    [Header("Slot List")]
    private List<Slot> cipherSlots = new List<Slot>();
    /// <summary>
    /// Empty slots for the player's answer, one per letter and aligned by index with cipherSlots.
    /// </summary>
    private List<Slot> answerSlots = new List<Slot>();


    [Header("Current Characters and Slot array")]
    private char[] selectedTermChars = new char[0];
    private char[] selectedTermReversed = new char[0];
    /// <summary>
    /// Scratch letter values. It ends up with one entry per character, so the answer loop can index
    /// it by position.
    /// </summary>
    private List<int> charValues = new List<int>();
    public enum Difficulty
    {
        /// <summary>
        /// None marks an unset choice that the player still has to make.
        /// </summary>
        None,
        Normal,
        Hard,
        Very_Hard
    }
    public enum PuzzleType
    {
        None,
        Encryption,
        Decryption
    }
    /// <summary>
    /// Returns the current manager. If none exists, it creates a GameObject, and adding the
    /// component runs Awake at once, which fills _instance before it is returned.
    /// </summary>
    public static FPlayReverseManager Instance
    {
        get
        { if (_instance == null)
            {
                GameObject newInstance = new GameObject("FPlayShiftManager");
                newInstance.AddComponent<FPlayReverseManager>();
            }
            return _instance; }
    }
    void Awake()
    {
        _instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Resets any Inspector value, so the player must choose a difficulty through the menu each
        // time the scene loads.
        difficulty = Difficulty.None;
        //set current block
        currentBlock = blocks[Random.Range(0, blocks.Length)];

        // Both menus start hidden; CreateCipherButton later shows the cipher background.
        createCipherMenu.SetActive(false);
        winPanel.SetActive(false);
    }
    /// <summary>
    /// Builds the puzzle for the current puzzleType and difficulty. All six branches repeat the
    /// same steps and differ only in the term list, the points, which panel gets which row, and
    /// which spelling is shown. Points are set before the build guard, so calling this again resets
    /// the score but does not rebuild. A difficulty of None falls through every inner case and
    /// leaves everything untouched.
    /// </summary>
    public void SetCipherSettings()
    {
        switch (puzzleType)
        {
            case PuzzleType.Encryption:
                switch (difficulty)
                {
                    case Difficulty.Normal:
                        // Encryption: Normal 4, Hard 5, Very_Hard 8.
                        points = 4;
                        if (selectedTermChars == null || selectedTermChars.Length < 1)
                        {
                            selectedTerm = normalTerms[Random.Range(0, normalTerms.Count)];
                            selectedTermChars = selectedTerm.ToCharArray();
                            // Reverse here is the LINQ extension on the string's characters. For
                            // example, "CAT" gives the array T, A, C.
                            selectedTermReversed = selectedTerm.Reverse().ToArray();
                            if (cipherSlots.Count >= 1)
                            {
                                cipherSlots.Clear();
                            }
                            if (answerSlots.Count >= 1)
                            {
                                answerSlots.Clear();
                            }
                            // One cipher slot and one answer slot per character, so a five-letter
                            // term puts five slots in each panel.
                            foreach (char character in selectedTermChars)
                            {
                                cipherSlots.Add(Instantiate(slotGameObject, puzzlePanelOne.transform).GetComponent<Slot>());
                                answerSlots.Add(Instantiate(slotGameObject, puzzlePanelTwo.transform).GetComponent<Slot>());
                            }
                            // The outer loop repeats the inner one once per slot, but it only adds
                            // one zero to charValues per pass. The childCount check makes sure
                            // each slot gets exactly one block, however many passes run.
                            foreach (Slot slot in cipherSlots)
                            {
                                charValues.Add(0);
                                for (int i = 0; i < cipherSlots.Count; i++)
                                {
                                    cipherSlots[i].gameObject.GetComponent<Slot>().cipherSlot = true;
                                    if (cipherSlots[i].transform.childCount == 0)
                                    {
                                        Instantiate(currentBlock, cipherSlots[i].gameObject.transform);
                                        // GetComponentInChildren<Text> finds the label inside the
                                        // block that was just added. Encryption shows the term as
                                        // written.
                                        cipherSlots[i].transform.GetComponentInChildren<Text>().text = selectedTermChars[i].ToString();
                                    }
                                }
                            }
                            // The inner loop gives the same result on every outer pass, so the
                            // repeats only set the same values again.
                            foreach (Slot slot in answerSlots)
                            {
                                for (int i = 0; i < answerSlots.Count; i++)
                                {
                                    answerSlots[i].gameObject.GetComponent<Slot>().answerSlot = true;
                                    // Subtracting 64 from the upper-case code turns A through Z
                                    // into 1 through 26. For "CAT", the cipher IDs come out as 3,
                                    // 1, 20. A character that is not a letter falls outside that
                                    // range; a space, for example, gives -32.
                                    charValues[i] = char.ToUpper(selectedTermChars[i]) - 64;
                                    // GetComponentInChildren checks the slot object itself before
                                    // its children, so this reaches the slot's own Slot component.
                                    cipherSlots[i].transform.GetComponentInChildren<Slot>().originalCipherID = charValues[i];
                                    // The answer IDs use the reversed term. For "CAT" they are 20,
                                    // 1, 3, so the answer slot at position 0 expects T.
                                    charValues[i] = char.ToUpper(selectedTermReversed[i]) - 64;
                                    answerSlots[i].gameObject.GetComponent<Slot>().originalAnswerID = charValues[i];
                                }
                            }
                        }
                        break;
                    case Difficulty.Hard:
                        points = 5;
                        if (selectedTermChars == null || selectedTermChars.Length < 1)
                        {
                            selectedTerm = hardTerms[Random.Range(0, hardTerms.Count)];
                            selectedTermChars = selectedTerm.ToCharArray();
                            selectedTermReversed = selectedTerm.Reverse().ToArray();
                            if (cipherSlots.Count >= 1)
                            {
                                cipherSlots.Clear();
                            }
                            if (answerSlots.Count >= 1)
                            {
                                answerSlots.Clear();
                            }
                            foreach (char character in selectedTermChars)
                            {
                                cipherSlots.Add(Instantiate(slotGameObject, puzzlePanelOne.transform).GetComponent<Slot>());
                                answerSlots.Add(Instantiate(slotGameObject, puzzlePanelTwo.transform).GetComponent<Slot>());
                            }
                            foreach (Slot slot in cipherSlots)
                            {
                                charValues.Add(0);
                                for (int i = 0; i < cipherSlots.Count; i++)
                                {
                                    cipherSlots[i].gameObject.GetComponent<Slot>().cipherSlot = true;
                                    if (cipherSlots[i].transform.childCount == 0)
                                    {
                                        Instantiate(currentBlock, cipherSlots[i].gameObject.transform);
                                        cipherSlots[i].transform.GetComponentInChildren<Text>().text = selectedTermChars[i].ToString();
                                    }
                                }
                            }
                            foreach (Slot slot in answerSlots)
                            {
                                for (int i = 0; i < answerSlots.Count; i++)
                                {
                                    answerSlots[i].gameObject.GetComponent<Slot>().answerSlot = true;
                                    charValues[i] = char.ToUpper(selectedTermChars[i]) - 64;
                                    cipherSlots[i].transform.GetComponentInChildren<Slot>().originalCipherID = charValues[i];
                                    charValues[i] = char.ToUpper(selectedTermReversed[i]) - 64;
                                    answerSlots[i].gameObject.GetComponent<Slot>().originalAnswerID = charValues[i];
                                }
                            }
                        }
                        break;
                    case Difficulty.Very_Hard:
                        points = 8;
                        if (selectedTermChars == null || selectedTermChars.Length < 1)
                        {
                            selectedTerm = veryHardTerms[Random.Range(0, veryHardTerms.Count)];
                            selectedTermChars = selectedTerm.ToCharArray();
                            selectedTermReversed = selectedTerm.Reverse().ToArray();
                            if (cipherSlots.Count >= 1)
                            {
                                cipherSlots.Clear();
                            }
                            if (answerSlots.Count >= 1)
                            {
                                answerSlots.Clear();
                            }
                            foreach (char character in selectedTermChars)
                            {
                                cipherSlots.Add(Instantiate(slotGameObject, puzzlePanelOne.transform).GetComponent<Slot>());
                                answerSlots.Add(Instantiate(slotGameObject, puzzlePanelTwo.transform).GetComponent<Slot>());
                            }
                            foreach (Slot slot in cipherSlots)
                            {
                                charValues.Add(0);
                                for (int i = 0; i < cipherSlots.Count; i++)
                                {
                                    cipherSlots[i].gameObject.GetComponent<Slot>().cipherSlot = true;
                                    if (cipherSlots[i].transform.childCount == 0)
                                    {
                                        Instantiate(currentBlock, cipherSlots[i].gameObject.transform);
                                        cipherSlots[i].transform.GetComponentInChildren<Text>().text = selectedTermChars[i].ToString();
                                    }

                                }
                            }
                            foreach (Slot slot in answerSlots)
                            {
                                for (int i = 0; i < answerSlots.Count; i++)
                                {
                                    answerSlots[i].gameObject.GetComponent<Slot>().answerSlot = true;
                                    charValues[i] = char.ToUpper(selectedTermChars[i]) - 64;
                                    cipherSlots[i].transform.GetComponentInChildren<Slot>().originalCipherID = charValues[i];
                                    charValues[i] = char.ToUpper(selectedTermReversed[i]) - 64;
                                    answerSlots[i].gameObject.GetComponent<Slot>().originalAnswerID = charValues[i];
                                }
                            }
                        }
                        break;

                }
                break;
            // Decryption swaps the panels. The cipher row goes to puzzlePanelTwo and shows the
            // reversed term, while the answer row in puzzlePanelOne expects the original letters.
            case PuzzleType.Decryption:
                switch (difficulty)
                {
                    case Difficulty.Normal:
                        // Decryption: Normal 4, Hard 6, Very_Hard 8.
                        points = 4;
                        if (selectedTermChars == null || selectedTermChars.Length < 1)
                        {
                            selectedTerm = normalTerms[Random.Range(0, normalTerms.Count)];
                            selectedTermChars = selectedTerm.ToCharArray();
                            selectedTermReversed = selectedTerm.Reverse().ToArray();
                            if (cipherSlots.Count >= 1)
                            {
                                cipherSlots.Clear();
                            }
                            if (answerSlots.Count >= 1)
                            {
                                answerSlots.Clear();
                            }
                            foreach (char character in selectedTermChars)
                            {
                                cipherSlots.Add(Instantiate(slotGameObject, puzzlePanelTwo.transform).GetComponent<Slot>());
                                answerSlots.Add(Instantiate(slotGameObject, puzzlePanelOne.transform).GetComponent<Slot>());
                            }
                            foreach (Slot slot in cipherSlots)
                            {
                                charValues.Add(0);
                                for (int i = 0; i < cipherSlots.Count; i++)
                                {
                                    cipherSlots[i].gameObject.GetComponent<Slot>().cipherSlot = true;
                                    if (cipherSlots[i].transform.childCount == 0)
                                    {
                                        Instantiate(currentBlock, cipherSlots[i].gameObject.transform);
                                        // Shows the reversed spelling. For "CAT" the blocks read
                                        // T, A, C.
                                        cipherSlots[i].transform.GetComponentInChildren<Text>().text = selectedTermReversed[i].ToString();
                                    }
                                }
                            }
                            foreach (Slot slot in answerSlots)
                            {
                                for (int i = 0; i < answerSlots.Count; i++)
                                {
                                    answerSlots[i].gameObject.GetComponent<Slot>().answerSlot = true;
                                    // The answer IDs come from the original term. For "CAT" they
                                    // are 3, 1, 20, and the cipher IDs below are 20, 1, 3.
                                    charValues[i] = char.ToUpper(selectedTermChars[i]) - 64;
                                    answerSlots[i].gameObject.GetComponent<Slot>().originalAnswerID = charValues[i];
                                    charValues[i] = char.ToUpper(selectedTermReversed[i]) - 64;
                                    cipherSlots[i].gameObject.GetComponent<Slot>().originalCipherID = charValues[i];
                                }
                            }
                        }
                        break;
                    case Difficulty.Hard:
                        // This differs from the Encryption Hard value of 5.
                        points = 6;
                        if (selectedTermChars == null || selectedTermChars.Length < 1)
                        {
                            selectedTerm = hardTerms[Random.Range(0, hardTerms.Count)];
                            selectedTermChars = selectedTerm.ToCharArray();
                            selectedTermReversed = selectedTerm.Reverse().ToArray();
                            if (cipherSlots.Count >= 1)
                            {
                                cipherSlots.Clear();
                            }
                            if (answerSlots.Count >= 1)
                            {
                                answerSlots.Clear();
                            }
                            foreach (char character in selectedTermChars)
                            {
                                cipherSlots.Add(Instantiate(slotGameObject, puzzlePanelTwo.transform).GetComponent<Slot>());
                                answerSlots.Add(Instantiate(slotGameObject, puzzlePanelOne.transform).GetComponent<Slot>());
                            }
                            foreach (Slot slot in cipherSlots)
                            {
                                charValues.Add(0);
                                for (int i = 0; i < cipherSlots.Count; i++)
                                {
                                    cipherSlots[i].gameObject.GetComponent<Slot>().cipherSlot = true;
                                    if (cipherSlots[i].transform.childCount == 0)
                                    {
                                        Instantiate(currentBlock, cipherSlots[i].gameObject.transform);
                                        cipherSlots[i].transform.GetComponentInChildren<Text>().text = selectedTermReversed[i].ToString();
                                    }
                                }
                            }
                            foreach (Slot slot in answerSlots)
                            {
                                for (int i = 0; i < answerSlots.Count; i++)
                                {
                                    answerSlots[i].gameObject.GetComponent<Slot>().answerSlot = true;
                                    charValues[i] = char.ToUpper(selectedTermChars[i]) - 64;
                                    answerSlots[i].gameObject.GetComponent<Slot>().originalAnswerID = charValues[i];
                                    charValues[i] = char.ToUpper(selectedTermReversed[i]) - 64;
                                    cipherSlots[i].gameObject.GetComponent<Slot>().originalCipherID = charValues[i];
                                }
                            }
                        }
                        break;
                    case Difficulty.Very_Hard:
                        points = 8;
                        if (selectedTermChars == null || selectedTermChars.Length < 1)
                        {
                            selectedTerm = veryHardTerms[Random.Range(0, veryHardTerms.Count)];
                            selectedTermChars = selectedTerm.ToCharArray();
                            selectedTermReversed = selectedTerm.Reverse().ToArray();
                            if (cipherSlots.Count >= 1)
                            {
                                cipherSlots.Clear();
                            }
                            if (answerSlots.Count >= 1)
                            {
                                answerSlots.Clear();
                            }
                            foreach (char character in selectedTermChars)
                            {
                                cipherSlots.Add(Instantiate(slotGameObject, puzzlePanelTwo.transform).GetComponent<Slot>());
                                answerSlots.Add(Instantiate(slotGameObject, puzzlePanelOne.transform).GetComponent<Slot>());
                            }
                            foreach (Slot slot in cipherSlots)
                            {
                                charValues.Add(0);
                                for (int i = 0; i < cipherSlots.Count; i++)
                                {
                                    cipherSlots[i].gameObject.GetComponent<Slot>().cipherSlot = true;
                                    if (cipherSlots[i].transform.childCount == 0)
                                    {
                                        Instantiate(currentBlock, cipherSlots[i].gameObject.transform);
                                        cipherSlots[i].transform.GetComponentInChildren<Text>().text = selectedTermReversed[i].ToString();
                                    }
                                }
                            }
                            foreach (Slot slot in answerSlots)
                            {
                                for (int i = 0; i < answerSlots.Count; i++)
                                {
                                    answerSlots[i].gameObject.GetComponent<Slot>().answerSlot = true;
                                    charValues[i] = char.ToUpper(selectedTermChars[i]) - 64;
                                    answerSlots[i].gameObject.GetComponent<Slot>().originalAnswerID = charValues[i];
                                    charValues[i] = char.ToUpper(selectedTermReversed[i]) - 64;
                                    cipherSlots[i].gameObject.GetComponent<Slot>().originalCipherID = charValues[i];
                                }
                            }
                        }
                        break;
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Called from the create menu. If the type or difficulty is still None, it only shows the
    /// warning dialogue. Otherwise it switches to the puzzle view and builds the puzzle before the
    /// activation dialogue is triggered.
    /// </summary>
    public void CreateCipherButton()
    {
        if (puzzleType == PuzzleType.None || difficulty == Difficulty.None)
        {
            warningInstructions.TriggerDialogue();
        }
        else
        {
            cipherBackground.SetActive(true);
            createCipherMenu.SetActive(false);
            SetCipherSettings();
            activateInstructions.TriggerDialogue();
        }
    }
    /// <summary>
    /// Shows the letter choices and the check button. Nothing here depends on whether the puzzle
    /// has been built.
    /// </summary>
    public void ActivateLetterPanel()
    {
        letterPanel.SetActive(true);
        verificationButton.SetActive(true);
    }
    /// <summary>
    /// Scores one check of the player's answer using the answersCorrect flag on
    /// CheckAnswer.Instance. A correct answer hides the puzzle UI and shows the win panel; a wrong
    /// one only updates the counters.
    /// </summary>
    public void ActivateWinPanel()
    {
        if (CheckAnswer.Instance.answersCorrect)
        {
            letterPanel.SetActive(false);
            cipherBackground.SetActive(false);
            verificationButton.SetActive(false);

            winPanel.SetActive(true);
            // With no Profile instance, the win panel appears but its texts keep their prefab
            // values.
            if (Profile.instance != null)
            {
              // An empty username means no one is logged in, so no tokens are awarded.
              if (Profile.instance.accountInfo.Username != string.Empty)
                {
                    // The += updates the in-memory Tokens before the new total is passed on. For
                    // example, with 10 tokens and 3 points, both the profile and the stored value
                    // become 13.
                    ProfileQuery.UpdateProfile(Profile.instance.accountInfo.Username, Profile.instance.accountInfo.Password, Profile.instance.accountInfo.Tokens += points);
                    pointsText.text = "You've earned " + points + " bytes!";
                   if (attempts > 1)
                    {
                        // An example of the counters: a Hard encryption starts at 5 points. After
                        // two failed checks and then a correct one, attempts is 3 and the player
                        // earns 3 points.
                        attemptsText.text = "You attempted the puzzle " + attempts + " times";
                    }
                   else
                    {
                        attemptsText.text = " Great job " + Profile.instance.accountInfo.Username + "! You've completed the puzzle on your first try!";
                    }
                   
                }
                else
                {
                    pointsText.text = "Create a profile and log in to earn bytes!";
                   if (attempts > 1)
                    {
                        attemptsText.text = "You attempted the puzzle " + attempts + " times";
                    }
                   else
                    {
                        attemptsText.text = "You completed the puzzle on your first try! Awesome!";
                    }
                }
            }
        }
        else
        {
            // A failed check counts one more attempt and takes off one point, stopping at zero.
            // After enough failures a win earns nothing.
            attempts++;
            if (points > 0)
            {
                points--;
            }
        }
    }
    public void LoadMainMenu()
    {
        // Loads by name, so a scene called MainMenu has to be in the build settings.
        SceneManager.LoadScene("MainMenu");
    }
    /// <summary>
    /// Reloading the active scene recreates its objects, so Awake and Start run again with field
    /// defaults. The player then gets a new random block and, once built, a new term.
    /// </summary>
    public void PlayAgain()
    {
        string activeScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(activeScene);
    }
}
