/*
 * Runs the free-play shift cipher puzzle. Once a puzzle type and difficulty are chosen, it picks a
 * random term, builds one cipher slot and one answer slot per character, and numbers each
 * character A=1 to Z=26. CheckAnswer supplies the key, and UpdateAnswerSlots and the decryption
 * coroutine add that key to the stored numbers, wrapping at 26. Each wrong check adds an attempt
 * and costs a point, and a correct check shows the win panel and credits a logged-in profile. The
 * slot lists, charValues, points and attempts are shared across these steps, so SetCipherSettings
 * must run (through CreateCipherButton) before any key is applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MySql.Data;
using MySql.Data.MySqlClient;

public class FPlayShiftManager : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this on every new component, so the most recently awakened component is the
    /// one returned.
    /// </summary>
    public static FPlayShiftManager _instance;
    public enum Difficulty
    {
        None, Normal, Hard, Very_Hard
    }
    public enum CipherSub_Type
    {
        Reverse, Atbash, Shift
    }
    public enum PuzzleType
    {
        None, Encryption, Decryption
    }

    public static FPlayShiftManager Instance
    {
        get
        {
            // With no instance, a new GameObject gets the component. AddComponent runs Awake at
            // once on an active object, which fills _instance before the return below.
            if(_instance == null)
            {
                GameObject newInstance = new GameObject("FPlayShiftManager");
                newInstance.AddComponent<FPlayShiftManager>();
            }

            return _instance;
        }
    }

    //Common Variables
    public Difficulty difficulty;
    public CipherSub_Type cipherSubType;
    /// <summary>
    /// Decides which panel holds the cipher row and which activation button appears. None here, or
    /// Difficulty.None, makes CreateCipherButton play the warning instead.
    /// </summary>
    public PuzzleType puzzleType;

    //Common Objects (total: 6)
    public GameObject cipherBackground;
    /// <summary>
    /// Encryption puts cipher slots here and answer slots on puzzlePanelTwo; decryption swaps the
    /// two panels.
    /// </summary>
    public GameObject puzzlePanelOne;
    public GameObject puzzlePanelTwo;
    public GameObject slotGameObject;
    public GameObject createCipherMenu;
    public CipherWheelManager cipherWheelManager;

    //Instructions
    [Header("Instructions")]
    public GameObject freeplayInstructions;

    /// <summary>
    /// Played by CreateCipherButton when the type or difficulty is still None.
    /// </summary>
    public DialogueTrigger warningInstructions;
    /// <summary>
    /// Played right after a successful build in CreateCipherButton.
    /// </summary>
    public DialogueTrigger activateInstructions;
    

    //Win (total: 4)
    [Header("Win Set-up")]
    public GameObject winPanel;
    /// <summary>
    /// Both texts are written only on a win, and only when a Profile instance exists.
    /// </summary>
    public Text attemptsText;
    public Text pointsText;
    /// <summary>
    /// Reward for the current puzzle. SetCipherSettings sets it to 8, 10 or 45 by difficulty, each
    /// wrong check lowers it by one down to zero, and a win adds it to the profile's tokens.
    /// </summary>
    int points;

    //Encryption and Decryption Puzzle Objects
    [Header("Puzzle Objects")]
    public GameObject cipherDisk;
    public GameObject encryptionActivationButton;
    public GameObject decryptionActivationButton;
    public GameObject encryptionLetterPanel;
    public GameObject decryptionLetterPanel;
    public GameObject verificationButton;
    /// <summary>
    /// Block prefabs. Start picks one at random for every cipher slot, so the array needs at least
    /// one entry.
    /// </summary>
    public GameObject[] blocks;
    /// <summary>
    /// Chosen once in Start, so all slots of a puzzle share the same block look.
    /// </summary>
    GameObject currentBlock;


    //Set up Cipher Text
    [Header("Cipher Terms")]
    public List<string> normalTerms;
    public List<string> hardTerms;
    public List<string> veryHardTerms;
    /// <summary>
    /// Kept only for this puzzle; a new one comes from reloading the scene.
    /// </summary>
    string selectedTerm;
    /// <summary>
    /// Counts checks including the winning one, so it starts at 1; a win with the value still 1
    /// shows the first-try message.
    /// </summary>
    int attempts = 1;

    //Slot Lists
    [Header("Slot List")]
    List<Slot> cipherSlots = new List<Slot>();
    List<Slot> answerSlots = new List<Slot>();

    //Character Value
    [Header("Current Characters and Slot array")]
    char[] selectedTermChars = new char[0]; // current characters of cipher text
    /// <summary>
    /// Follows A or a = 1 through Z or z = 26, index for index with selectedTermChars. It is filled
    /// only during the single build in SetCipherSettings.
    /// </summary>
    List<int> charValues = new List<int>(); // converting each char to a number

    private void Awake()
    {
        // Overwrites any earlier instance with no duplicate check.
        _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        difficulty = Difficulty.None;
        // Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can
        // come up.
        currentBlock = blocks[Random.Range(0, blocks.Length)];
        // Both menus start hidden until the UI flow opens them.
        createCipherMenu.SetActive(false);
        winPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Sets points and shows the activation button for the current type and difficulty on every
    /// call. Slots are built only while selectedTermChars is still empty, so later calls keep the
    /// same term and slots. PuzzleType.None or Difficulty.None matches no case and changes nothing.
    /// </summary>
    public void SetCipherSettings()
    {
        switch (puzzleType)
        {
            case PuzzleType.Encryption:
                encryptionActivationButton.SetActive(true);
                switch (difficulty)
                {
                    case Difficulty.Normal:
                        points = 8;
                        // An empty array means nothing is built yet. After the build it holds the
                        // term's characters, so repeat calls skip this block.
                        if (selectedTermChars.Length < 1 || selectedTermChars == null)
                        {
                            // Draws from the list for this difficulty, which must hold at least
                            // one term.
                            selectedTerm = normalTerms[Random.Range(0, normalTerms.Count)];
                            selectedTermChars = selectedTerm.ToCharArray();

                            //Clear slot list if it has items in the list
                            if (cipherSlots.Count >= 1)
                            {
                                // Drops only the list references; slot objects already placed
                                // under the panels stay in the scene.
                                cipherSlots.Clear();
                            }
                            if (answerSlots.Count >= 1)
                            {
                                answerSlots.Clear();
                            }

                            //create the amount of slots that need to be used
                            foreach (char terms in selectedTermChars)
                            {
                                // Makes one cipher slot and one answer slot for every character,
                                // spaces and punctuation included, so both lists end up as long as
                                // the term.
                                cipherSlots.Add(Instantiate(slotGameObject, puzzlePanelOne.transform).GetComponent<Slot>());
                                answerSlots.Add(Instantiate(slotGameObject, puzzlePanelTwo.transform).GetComponent<Slot>());
                            }

                            //populate each inner text of each object on the list and make a certain block be inside each slot
                            foreach (Slot slots in cipherSlots)
                            {
                                // The outer loop runs once per slot, so charValues gains one zero
                                // per character. The answer loop below writes charValues by index
                                // and relies on this sizing having run first.
                                charValues.Add(0);
                                // Each outer pass walks every slot again. The childCount test
                                // means each slot gets its block and text only on the first pass.
                                for (int i = 0; i < cipherSlots.Count; i++)
                                {
                                    cipherSlots[i].gameObject.GetComponent<Slot>().cipherSlot = true;
                                    if (cipherSlots[i].transform.childCount == 0)
                                    {
                                        Instantiate(currentBlock, cipherSlots[i].gameObject.transform);
                                        // Writes the plain character into the first Text found on
                                        // the slot or under its new block.
                                        cipherSlots[i].transform.GetComponentInChildren<Text>().text = selectedTermChars[i].ToString();
                                    }
                                }
                            }

                            foreach (Slot answers in answerSlots)
                            {
                                // The outer loop repeats this pass once per slot; every pass
                                // writes the same values.
                                for (int o = 0; o < answerSlots.Count; o++)
                                {
                                    //make above slots equal to below
                                    answerSlots[o].gameObject.GetComponent<Slot>().answerSlot = true;

                                    // Upper-casing, then subtracting 64 (one below the code of
                                    // 'A'), maps letters to 1..26. For example 'c' becomes 'C' =
                                    // 67, and 67 - 64 = 3. A space gives 32 - 64 = -32, outside
                                    // that range.
                                    charValues[o] = char.ToUpper(selectedTermChars[o]) - 64;

                                    // Keeps the unshifted value; UpdateAnswerSlots adds the key to
                                    // it later.
                                    answerSlots[o].gameObject.GetComponent<Slot>().originalAnswerID = charValues[o];
                                }
                            }
                        }
                        break;
                    case Difficulty.Hard:
                        // Same build as the Normal case, drawing from hardTerms with a 10-point
                        // start.
                        points = 10;
                        if (selectedTermChars.Length < 1 || selectedTermChars == null)
                        {
                            selectedTerm = hardTerms[Random.Range(0, hardTerms.Count)];
                            selectedTermChars = selectedTerm.ToCharArray();

                            //Clear slot list if it has items in the list
                            if (cipherSlots.Count >= 1)
                            {
                                cipherSlots.Clear();
                            }
                            if (answerSlots.Count >= 1)
                            {
                                answerSlots.Clear();
                            }

                            //create the amount of slots that need to be used
                            foreach (char terms in selectedTermChars)
                            {
                                cipherSlots.Add(Instantiate(slotGameObject, puzzlePanelOne.transform).GetComponent<Slot>());
                                answerSlots.Add(Instantiate(slotGameObject, puzzlePanelTwo.transform).GetComponent<Slot>());
                            }

                            // Populate each inner text of each object on the list and make it equal to the first part
                            foreach (Slot slots in cipherSlots)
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

                            foreach (Slot answers in answerSlots)
                            {
                                for (int o = 0; o < answerSlots.Count; o++)
                                {
                                    //make above slots equal to below
                                    answerSlots[o].gameObject.GetComponent<Slot>().answerSlot = true;

                                    charValues[o] = char.ToUpper(selectedTermChars[o]) - 64;

                                    answerSlots[o].gameObject.GetComponent<Slot>().originalAnswerID = charValues[o];
                                }
                            }
                        }
                        break;
                    case Difficulty.Very_Hard:
                        // Same build as the Normal case, drawing from veryHardTerms with a
                        // 45-point start.
                        points = 45;
                        if (selectedTermChars.Length < 1 || selectedTermChars == null)
                        {
                            selectedTerm = veryHardTerms[Random.Range(0, veryHardTerms.Count)];
                            selectedTermChars = selectedTerm.ToCharArray();

                            //Clear slot list if it has items in the list
                            if (cipherSlots.Count >= 1)
                            {
                                cipherSlots.Clear();
                            }
                            if (answerSlots.Count >= 1)
                            {
                                answerSlots.Clear();
                            }

                            //create the amount of slots that need to be used
                            foreach (char terms in selectedTermChars)
                            {
                                cipherSlots.Add(Instantiate(slotGameObject, puzzlePanelOne.transform).GetComponent<Slot>());
                                answerSlots.Add(Instantiate(slotGameObject, puzzlePanelTwo.transform).GetComponent<Slot>());
                            }

                            //populate each inner text of each object on the list and make a certain block be inside each slot
                            foreach (Slot slots in cipherSlots)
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

                            foreach (Slot answers in answerSlots)
                            {
                                for (int o = 0; o < answerSlots.Count; o++)
                                {
                                    //make above slots equal to below
                                    answerSlots[o].gameObject.GetComponent<Slot>().answerSlot = true;

                                    charValues[o] = char.ToUpper(selectedTermChars[o]) - 64;

                                    answerSlots[o].gameObject.GetComponent<Slot>().originalAnswerID = charValues[o];
                                }
                            }
                        }
                        break;
                }
                break;
            case PuzzleType.Decryption:
                // Decryption builds the same way, but with the panels swapped and the cipher text
                // left blank.
                decryptionActivationButton.SetActive(true);
                switch (difficulty)
                {                    
                    case Difficulty.Normal:
                        points = 8;
                        if (selectedTermChars.Length < 1 || selectedTermChars == null)
                        {
                            selectedTerm = normalTerms[Random.Range(0, normalTerms.Count)];
                            selectedTermChars = selectedTerm.ToCharArray();

                            //Clear slot list if it has items in the list
                            if (cipherSlots.Count >= 1)
                            {
                                cipherSlots.Clear();
                            }
                            if (answerSlots.Count >= 1)
                            {
                                answerSlots.Clear();
                            }

                            //create the amount of slots that need to be used
                            foreach (char terms in selectedTermChars)
                            {
                                // Cipher slots go on puzzlePanelTwo and answer slots on
                                // puzzlePanelOne, the reverse of encryption.
                                cipherSlots.Add(Instantiate(slotGameObject, puzzlePanelTwo.transform).GetComponent<Slot>());
                                answerSlots.Add(Instantiate(slotGameObject, puzzlePanelOne.transform).GetComponent<Slot>());
                            }

                            //make a certain block be inside each slot
                            foreach (Slot slots in cipherSlots)
                            {
                                charValues.Add(0);
                                for (int i = 0; i < cipherSlots.Count; i++)
                                {
                                    cipherSlots[i].gameObject.GetComponent<Slot>().cipherSlot = true;
                                    if (cipherSlots[i].transform.childCount == 0)
                                    {
                                        // Only the block is placed here. Its text stays unset
                                        // until ShowDecryptEnum writes the shifted letter.
                                        Instantiate(currentBlock, cipherSlots[i].gameObject.transform);
                                    }
                                }
                            }

                            foreach (Slot answers in answerSlots)
                            {
                                for (int o = 0; o < answerSlots.Count; o++)
                                {
                                    //make above slots equal to below
                                    answerSlots[o].gameObject.GetComponent<Slot>().answerSlot = true;

                                    charValues[o] = char.ToUpper(selectedTermChars[o]) - 64;

                                    answerSlots[o].gameObject.GetComponent<Slot>().originalAnswerID = charValues[o];
                                    // The cipher slot also stores the plain value, and
                                    // ShowDecryptEnum shifts it by the key for display.
                                    cipherSlots[o].gameObject.GetComponent<Slot>().originalCipherID = charValues[o];
                                }
                            }
                        }
                        break;
                    case Difficulty.Hard:
                        // Hard decryption: the same as Normal, from hardTerms, starting at 10
                        // points.
                        points = 10;
                        if (selectedTermChars.Length < 1 || selectedTermChars == null)
                        {
                            selectedTerm = hardTerms[Random.Range(0, hardTerms.Count)];
                            selectedTermChars = selectedTerm.ToCharArray();

                            //Clear slot list if it has items in the list
                            if (cipherSlots.Count >= 1)
                            {
                                cipherSlots.Clear();
                            }
                            if (answerSlots.Count >= 1)
                            {
                                answerSlots.Clear();
                            }

                            //create the amount of slots that need to be used
                            foreach (char terms in selectedTermChars)
                            {
                                cipherSlots.Add(Instantiate(slotGameObject, puzzlePanelTwo.transform).GetComponent<Slot>());
                                answerSlots.Add(Instantiate(slotGameObject, puzzlePanelOne.transform).GetComponent<Slot>());
                            }

                            //make a certain block be inside each slot
                            foreach (Slot slots in cipherSlots)
                            {
                                charValues.Add(0);
                                for (int i = 0; i < cipherSlots.Count; i++)
                                {
                                    cipherSlots[i].gameObject.GetComponent<Slot>().cipherSlot = true;
                                    if (cipherSlots[i].transform.childCount == 0)
                                    {
                                        Instantiate(currentBlock, cipherSlots[i].gameObject.transform);
                                    }

                                }

                            }

                            foreach (Slot answers in answerSlots)
                            {
                                for (int o = 0; o < answerSlots.Count; o++)
                                {
                                    //make above slots equal to below
                                    answerSlots[o].gameObject.GetComponent<Slot>().answerSlot = true;

                                    charValues[o] = char.ToUpper(selectedTermChars[o]) - 64;

                                    answerSlots[o].gameObject.GetComponent<Slot>().originalAnswerID = charValues[o];
                                    cipherSlots[o].gameObject.GetComponent<Slot>().originalCipherID = charValues[o];

                                }
                            }
                        }
                        break;
                    case Difficulty.Very_Hard:
                        // Very hard decryption: the same as Normal, from veryHardTerms, starting
                        // at 45 points.
                        points = 45;
                        if (selectedTermChars.Length < 1 || selectedTermChars == null)
                        {
                            selectedTerm = veryHardTerms[Random.Range(0, veryHardTerms.Count)];
                            selectedTermChars = selectedTerm.ToCharArray();

                            //Clear slot list if it has items in the list
                            if (cipherSlots.Count >= 1)
                            {
                                cipherSlots.Clear();
                            }
                            if (answerSlots.Count >= 1)
                            {
                                answerSlots.Clear();
                            }

                            //create the amount of slots that need to be used
                            foreach (char terms in selectedTermChars)
                            {
                                cipherSlots.Add(Instantiate(slotGameObject, puzzlePanelTwo.transform).GetComponent<Slot>());
                                answerSlots.Add(Instantiate(slotGameObject, puzzlePanelOne.transform).GetComponent<Slot>());
                            }

                            //make a certain block be inside each slot
                            foreach (Slot slots in cipherSlots)
                            {
                                charValues.Add(0);
                                for (int i = 0; i < cipherSlots.Count; i++)
                                {
                                    cipherSlots[i].gameObject.GetComponent<Slot>().cipherSlot = true;
                                    if (cipherSlots[i].transform.childCount == 0)
                                    {
                                        Instantiate(currentBlock, cipherSlots[i].gameObject.transform);
                                    }
                                }
                            }

                            foreach (Slot answers in answerSlots)
                            {
                                for (int o = 0; o < answerSlots.Count; o++)
                                {
                                    //make above slots equal to below
                                    answerSlots[o].gameObject.GetComponent<Slot>().answerSlot = true;

                                    charValues[o] = char.ToUpper(selectedTermChars[o]) - 64;

                                    answerSlots[o].gameObject.GetComponent<Slot>().originalAnswerID = charValues[o];
                                    cipherSlots[o].gameObject.GetComponent<Slot>().originalCipherID = charValues[o];
                                }
                            }
                        }
                        break;
                }
                break;
        }
    }

    //Step Two: Creation Cipher Menu Button
    public void CreateCipherButton()
    {
        // Both a type and a difficulty must be chosen; otherwise only the warning dialogue plays
        // and nothing is built.
        if (puzzleType == PuzzleType.None || difficulty == Difficulty.None)
        {
            warningInstructions.TriggerDialogue();
        }
        else
        {
            cipherBackground.SetActive(true);
            createCipherMenu.SetActive(false);
            cipherDisk.SetActive(true);
            // The disk and background are shown before the slots are built, and the activation
            // instructions play afterwards.
            SetCipherSettings();
            activateInstructions.TriggerDialogue();
        }
    }

    //Cipher Systems

    //Set Each Answer to a certain value that is linked to another value
    public void UpdateAnswerSlots()
    {
        // Every answerID is recomputed from originalAnswerID, so calling again with a new key
        // replaces the old shift instead of stacking on it.
        for (int i = 0; i < answerSlots.Count; i++)
        {
            //adding cipher key to original values
            answerSlots[i].answerID = answerSlots[i].originalAnswerID + CheckAnswer.Instance.cipherKey;

            // Wraps once by 26. For example 'Y' = 25 with key 3 gives 28, then 2 ('B'). Because
            // only one subtraction is done, the result lands in 1..26 only while the sum is at
            // most 52.
            if (answerSlots[i].answerID > 26)
            {
                //subtract 26 from current value if greater than 26
                answerSlots[i].answerID = answerSlots[i].answerID - 26;
            }
        }
    }
    
    /// <summary>
    /// Runs as a coroutine so the text update can wait until the wheel stops spinning.
    /// </summary>
    public void ShowDecryptionCipher()
    {
        StartCoroutine(ShowDecryptEnum());
    }

    /// <summary>
    /// Shows the key, then writes each cipher slot's shifted letter once the wheel has settled.
    /// </summary>
    IEnumerator ShowDecryptEnum()
    {
        while (cipherWheelManager.spinning)
        {
            // Yielding a plain value waits one frame, so spinning is checked again each frame and
            // the key is read only after the wheel stops.
            yield return cipherWheelManager.spinning;
        }

        // The key label is written only when both the wheel's next point and its key text are
        // assigned.
        if (cipherWheelManager.nextPoint != null && cipherWheelManager.cipherKeyText != null)
        {
            cipherWheelManager.cipherKeyText.text = CheckAnswer.Instance.cipherKey.ToString();
        }
        
        for (int i = 0; i < cipherSlots.Count; i++)
        {
            // Only slots holding exactly one child, the block placed by SetCipherSettings, get
            // letter text.
            if (cipherSlots[i].transform.childCount == 1)
            {
                //adding cipher key to original values
                cipherSlots[i].cipherID = cipherSlots[i].originalCipherID + CheckAnswer.Instance.cipherKey;

                // For example 'X' = 24 with key 5 gives 29, then 3.
                if (cipherSlots[i].cipherID > 26)
                {
                    //subtract 26 from current value if greater than 26
                    cipherSlots[i].cipherID = cipherSlots[i].cipherID - 26;
                }

                // The wrapped number is cast to the BlockLetter enum, and that member's name
                // becomes the block's displayed text.
                BlockType.BlockLetter blockLetter = (BlockType.BlockLetter)cipherSlots[i].cipherID;
                cipherSlots[i].transform.GetComponentInChildren<Text>().text = blockLetter.ToString();
            }
        }
    }


    //                  Letter and answer panel system

    //Letter Panel
    public void ActivateLetterPanel()
    {
        // Any other type, None included, opens the decryption letter panel.
        if (puzzleType == PuzzleType.Encryption)
        {
            encryptionLetterPanel.SetActive(true);

        }
        else
        {
            decryptionLetterPanel.SetActive(true);

        }

        // The verification button appears only once a letter panel is open.
        verificationButton.SetActive(true);
        freeplayInstructions.SetActive(false);
    }

    //Win Panel
    public void ActivateWinPanel()
    {
        // Uses the result of the latest check in CheckAnswer. A wrong answer only changes the
        // counters below.
        if(CheckAnswer.Instance.answersCorrect)
        {
            // Every puzzle control is hidden before the win panel is shown.
            decryptionLetterPanel.SetActive(false);
            encryptionLetterPanel.SetActive(false);
            decryptionActivationButton.SetActive(false);
            encryptionActivationButton.SetActive(false);
            cipherDisk.SetActive(false);
            cipherBackground.SetActive(false);
            verificationButton.SetActive(false);

            winPanel.SetActive(true);
            // With no Profile instance the win panel still opens, but its texts stay as they were.
            if (Profile.instance != null)
            {
                // A non-empty username is treated as logged in.
                if (Profile.instance.accountInfo.Username != string.Empty)
                {
                    // The += adds points to the local token count first, and that new total is
                    // sent. For example, 100 tokens and a Normal win after two misses (8 - 2 = 6)
                    // sends 106.
                    ProfileQuery.UpdateProfile(Profile.instance.accountInfo.Username,Profile.instance.accountInfo.Password, Profile.instance.accountInfo.Tokens += points);
                    pointsText.text = "You've earned " + points + " bytes!";

                    // attempts is only raised by misses, so a first-try win leaves it at 1.
                    if (attempts > 1)
                    {
                        attemptsText.text = "You attempted the puzzle " + attempts + " times";
                    }
                    else
                    {
                        attemptsText.text = " Great job " + Profile.instance.accountInfo.Username + "! You've completed the puzzle on your first try!";
                    }
                }
                else
                {
                    // Without a username no points are sent; the text only invites the player to
                    // log in.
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
            // Each miss raises attempts, for example 1 to 2, and lowers points, for example 8 to
            // 7. Points stop at 0, so a Normal puzzle won after eight or more misses earns
            // nothing.
            attempts++;
            if (points > 0)
            {
                points--;
            }
        }
    }

    public void LoadMainMenu()
    {
        // The scene is loaded by name, so a scene called MainMenu must be in the build settings.
        SceneManager.LoadScene("MainMenu");
    }

    public void PlayAgain()
    {
        // Reloads the active scene by name, which recreates this manager and resets the term,
        // slots, points and attempts.
        string currentScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(currentScene);
    }

    public void SendData()
    {
        // && evaluates left to right, so the profile is read only after the connection check
        // passes. Only a logged-in account's current tokens are sent, with no points added.
        if(ProfileQuery.AbleToConnect() && Profile.instance.accountInfo!=null && Profile.instance.accountInfo.Username!=string.Empty)
        {
            ProfileQuery.UpdateProfile(Profile.instance.accountInfo.Username, Profile.instance.accountInfo.Password, Profile.instance.accountInfo.Tokens);
        }
    }
}
