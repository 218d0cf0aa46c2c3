// The start's scene builders: each scene's objects made from the game's classes and wired as the inspector would.
// Art and sound are placeholders: blank images and silent clips.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene builders registered by name; each builds its scene's objects as roots or under a fresh
/// Canvas and wires them by assigning fields and button listeners.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These names must match the strings used elsewhere to load scenes, such as the menu buttons
    /// and the lessons' sceneToLoad values.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("Intro", Intro);
        SceneManager.Register("TitleScreen", TitleScreen);
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("Lessons", Lessons);
        SceneManager.Register("ShiftFreeplay", ShiftFreeplay);
        SceneManager.Register("ReverseFreeplay", ReverseFreeplay);
        SceneManager.Register("AtbashFreeplay", AtbashFreeplay);
    }

    /// <summary>
    /// A null parent leaves the object at the root; the active flag is applied after parenting.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each component gets its own object, so every one has its own path for Host's commands.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Overload that defaults to active, so the listener list can follow directly.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, params UnityAction[] calls) => Btn(name, parent, true, calls);

    static GameObject Btn(string name, GameObject parent, bool active, params UnityAction[] calls)
    {
        Button button = Add<Button>(name, parent, active);
        // Listeners are added in order and run in that order when the button is invoked.
        calls.ToList().ForEach(button.onClick.AddListener);
        return button.gameObject;
    }

    /// <summary>
    /// Adds an inactive Image child named "Check" under a button and returns its object, which is
    /// stored as a tick mark.
    /// </summary>
    static GameObject Check(GameObject button) => Add<Image>("Check", button, false).gameObject;

    static InputField Field(string name, GameObject parent)
    {
        InputField field = Add<InputField>(name, parent);
        field.gameObject.AddComponent<UpdateInputField>();
        return field;
    }

    /// <summary>
    /// Silent clip of seconds × 44100 samples at 44100 Hz, stereo, not streamed: 40 gives 1,764,000
    /// samples, forty seconds.
    /// </summary>
    static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, seconds * 44100, 2, 44100, false);

    /// <summary>
    /// Triggers sit at the root and start inactive when active is false.
    /// </summary>
    static T Trigger<T>(string name, Dialogue dialogue, bool active = true) where T : DialogueTrigger
    {
        T trigger = Add<T>(name, null, active);
        trigger.dialogue = dialogue;
        return trigger;
    }

    /// <summary>
    /// The manager sits at the root, and its box starts inactive under the canvas until
    /// StartDialogue shows it. Continue and Help are bound to the manager, and StartDialogue sets
    /// Help's visibility per dialogue.
    /// </summary>
    static void DialogueBox(GameObject canvas)
    {
        DialogueManager manager = Add<DialogueManager>("DialogueManager");
        manager.dialogueBox = Obj("DialogueBox", canvas, false);
        manager.nameText = Label("Name", manager.dialogueBox, "");
        manager.dialogueText = Label("Sentence", manager.dialogueBox, "");
        Btn("Continue", manager.dialogueBox, manager.DisplayNextSentence);
        manager.helpButton = Btn("Help", manager.dialogueBox, manager.DisplayHelp);
    }

    static void Intro()
    {
        IntroVid intro = Add<IntroVid>("IntroVid");
        intro.introVid = Add<Image>("IntroVideo", Obj("Canvas"), false).gameObject;
    }

    static void TitleScreen()
    {
        // MainMenu builds no MusicManager; its music buttons reach one through
        // MusicManager.Instance.
        MusicManager music = Add<MusicManager>("MusicManager");
        music.gameObject.AddComponent<AudioSource>();
        music.introMusicList = new List<AudioClip> { Clip("IntroTheme", 40), Clip("TitleTheme", 30) };
        music.musicListTwo = new List<AudioClip> { Clip("PuzzleTheme", 60), Clip("LessonTheme", 50), Clip("CalmTheme", 45) };
        ObjectSFXManager sfx = Add<ObjectSFXManager>("ObjectSFXManager");
        sfx.gameObject.AddComponent<AudioSource>();
        sfx.buttonDownAudio = Clip("ButtonDown", 1);

        GameObject canvas = Obj("Canvas");
        Label("Title", canvas, "Ciphers");
        Label("Hint", canvas, "Press Start to begin").gameObject.AddComponent<DeactivateMe>().deactivationTime = 5;
        Btn("Start", canvas, () => SceneManager.LoadScene("MainMenu"));
    }

    static void MainMenu()
    {
        GameObject canvas = Obj("Canvas");
        // The username, token and icon views are shared objects assigned to both Profile and
        // ProfileStatusCheck.
        Image display = Add<Image>("ProfileDisplay", canvas);
        Profile profile = Add<Profile>("Profile");
        profile.accountInfo = new AccountInfo();
        profile.Username = Label("Username", display.gameObject, "");
        profile.Tokens = Label("Tokens", display.gameObject, "");
        profile.Icon = Add<Image>("Icon", display.gameObject);
        // The icon is disabled, so Show omits it until something enables it.
        profile.Icon.enabled = false;

        // The login panel starts active; SignIn reactivates it and Close deactivates it.
        Account_Login_Creation login = Add<Account_Login_Creation>("LoginBackground", canvas);
        ProfileStatusCheck status = Add<ProfileStatusCheck>("ProfileStatusCheck", canvas);
        status.profileDisplay = display.gameObject;
        status.profileIcon = profile.Icon;
        status.usernameText = profile.Username;
        status.displayBytes = profile.Tokens;
        status.profileBackground = display;
        status.signInButton = Btn("SignIn", status.gameObject, () => login.gameObject.SetActive(true));
        status.logOutButton = Btn("LogOut", status.gameObject, login.LogOut);

        login.usernameInput = Field("Username", login.gameObject);
        login.passwordInput = Field("Password", login.gameObject);
        login.messageText = Label("Message", login.gameObject, "");
        Btn("LogIn", login.gameObject, login.LogIn);
        Btn("CreateAccount", login.gameObject, login.CreateAccount);
        Btn("Close", login.gameObject, () => login.gameObject.SetActive(false));

        GameObject account = Obj("Account", canvas);
        // Both panels have a child named "Message", but under different parents, so
        // LoginBackground/Message and Account/Message stay distinct paths.
        login.updateMessage = Label("Message", account, "");
        login.UpdateAccountPassword = Obj("UpdatePassword", account, false);
        login.newPasswordInput = Field("Password", login.UpdateAccountPassword);
        Btn("Save", login.UpdateAccountPassword, login.ChangePassword);
        login.UpdateAccountIcon = Obj("UpdateIcon", account, false);
        // Each iteration's captured icon is its own variable, so every button passes its own name.
        foreach (string icon in new[] { "Owl", "Fox", "Cat" })
        {
            Btn(icon, login.UpdateAccountIcon, () => login.ChangeIcon(icon));
        }
        login.UpdateAccountQuestions = Obj("UpdateQuestions", account, false);
        login.questionText = Label("Question", login.UpdateAccountQuestions, "");
        Btn("NextQuestion", login.UpdateAccountQuestions, login.NextSecurityQuestion);
        login.answerInput = Field("Answer", login.UpdateAccountQuestions);
        Btn("Save", login.UpdateAccountQuestions, login.SaveSecurityAnswer);

        GameObject music = Obj("Music", canvas);
        Btn("Previous", music, () => MusicManager.Instance.PreviousSong());
        Btn("Next", music, () => MusicManager.Instance.NextSong());
        Btn("Pause", music, () => MusicManager.Instance.PauseMusic());
        Btn("Resume", music, () => MusicManager.Instance.UnPauseMusic());

        GameObject play = Obj("Play", canvas);
        // Each Play button loads the scene it is named after.
        foreach (string scene in new[] { "Lessons", "ShiftFreeplay", "ReverseFreeplay", "AtbashFreeplay" })
        {
            Btn(scene, play, () => SceneManager.LoadScene(scene));
        }
    }

    static void Lessons()
    {
        GameObject canvas = Obj("Canvas");
        DialogueBox(canvas);
        LessonSelectionManager lessons = Add<LessonSelectionManager>("LessonSelectionManager");
        GameObject menu = Obj("LessonMenu", canvas);
        // One selection action per lesson button Lesson0 to Lesson3; each button's Check goes into
        // checkBoxes in the same order, so checkBoxes[i] belongs to "Lesson" + i.
        UnityAction[] ticks = { lessons.DialogueNumberZero, lessons.DialogueNumberOne, lessons.DialogueNumberTwo, lessons.DialogueNumberThree };
        for (int i = 0; i < ticks.Length; i++)
        {
            lessons.checkBoxes.Add(Check(Btn("Lesson" + i, menu, ticks[i])));
        }
        // The warning stays active but its Text is disabled, so Show hides it until it is enabled.
        lessons.warningMessage = Label("Warning", menu, "Tick a lesson first.");
        lessons.warningMessage.enabled = false;
        Btn("Begin", menu, lessons.BeginLesson);
        Btn("MainMenu", menu, () => SceneManager.LoadScene("MainMenu"));

        GameObject shiftBoard = Obj("ShiftBoard", canvas, false);
        // Example starts hidden, and the shift lesson's sentence at count 1 shows it; Tip starts
        // shown and is hidden at count 2.
        GameObject example = Label("Example", shiftBoard, "A B C -> D E F").gameObject;
        example.SetActive(false);
        GameObject tip = Label("Tip", shiftBoard, "Each letter moves by the key.").gameObject;
        GameObject reverseBoard = Obj("ReverseBoard", canvas, false);
        Animator arrow = Add<Animator>("Arrow", reverseBoard);
        // The arrow's Animator stays disabled until the reverse lesson's sentence at count 1
        // enables it.
        arrow.enabled = false;
        GameObject atbashBoard = Obj("AtbashBoard", canvas, false);
        Label("Table", atbashBoard, "A <-> Z, B <-> Y, C <-> X");

        GameObject answers = Obj("Answers", canvas);
        // userInputOptions makes StartDialogue show the quiz's answer buttons: D starts the
        // "Correct" dialogue and C starts "Not Quite".
        Dialogue quiz = new Dialogue { name = "Quick Question", sentences = new[] { "With a key of 3, what does A become?" }, userInputOptions = true };
        DialogueTrigger right = Trigger<DialogueTrigger>("Right", new Dialogue { name = "Correct", sentences = new[] { "Yes: A moves three letters on to D." } });
        DialogueTrigger wrong = Trigger<DialogueTrigger>("Wrong", new Dialogue { name = "Not Quite", sentences = new[] { "A moves three letters on: B, C, D." } });
        // Both answer buttons are built inactive, so they appear only while the quiz runs.
        quiz.userButtonInputs = new[] { Btn("D", answers, false, right.TriggerDialogue), Btn("C", answers, false, wrong.TriggerDialogue) }.Select(b => b.GetComponent<Button>()).ToArray();

        // Shift, Reverse and Substitution go into dialogueTriggers in that order, while Atbash
        // uses its own verifyDialogueTriggers list.
        lessons.dialogueTriggers.Add(Trigger<DialogueTrigger>("ShiftLesson", new Dialogue
        {
            name = "Shift Cipher",
            sentences = new[] { "A shift cipher moves every letter along the alphabet.", "With a key of 3, A becomes D and B becomes E.", "To decrypt, move each letter back by the key." },
            activatesObjects = true, countToActivation = new[] { 1 }, objectsToActivate = new[] { example },
            deactivatesObjects = true, countToDeactivation = new[] { 2 }, objectsToDeactivate = new[] { tip },
            requiresHelp = true, helpSentences = new[] { "Count forward from the letter as many steps as the key.", "After Z, start again at A." },
            startsNewDialogue = true, nextDialogue = Trigger<DialogueTrigger>("Quiz", quiz, false).gameObject,
        }));
        lessons.dialogueTriggers.Add(Trigger<DialogueTrigger>("ReverseLesson", new Dialogue
        {
            name = "Reverse Cipher",
            sentences = new[] { "A reverse cipher writes the word backwards.", "CAT becomes TAC." },
            startsAnimation = true, countToAnimation = new[] { 1 }, objectsToAnimate = new[] { arrow.gameObject },
            loadsNextScene = true, sceneToLoad = "ReverseFreeplay", endTime = 2,
        }));
        lessons.dialogueTriggers.Add(Trigger<DialogueTrigger>("SubstitutionLesson", new Dialogue { name = "Substitution Cipher", sentences = new[] { "Every letter stands for another letter." } }));
        lessons.verifyDialogueTriggers.Add(Trigger<VerifyDialogueTrigger>("AtbashLesson", new Dialogue
        {
            name = "Atbash Cipher",
            sentences = new[] { "Atbash swaps A with Z, B with Y, and so on.", "Try it in the Atbash freeplay." },
            loadsNextScene = true, sceneToLoad = "AtbashFreeplay", endTime = 1,
        }));
        // Lessons one to three each have the menu to hide paired with their own board to show.
        lessons.dOneObjsToDeactive.Add(menu);
        lessons.dOneObjsToActivate.Add(shiftBoard);
        lessons.dTwoObjsToDeactive.Add(menu);
        lessons.dTwoObjsToActivate.Add(reverseBoard);
        lessons.dThreeObjsToDeactive.Add(menu);
        lessons.dThreeObjsToActivate.Add(atbashBoard);
    }

    static GameObject Block(string name, BlockType.BlockLetter letter, bool encryption)
    {
        GameObject block = Engine.Prefab(new GameObject(name));
        block.AddComponent<CanvasGroup>();
        BlockType type = block.AddComponent<BlockType>();
        // 0 is no BlockLetter member, so it marks a blank cipher block with cipherBlock set,
        // Letter clear and "?" as its label; letters 1 to 26 are labelled with their name.
        type.cipherBlock = letter == 0;
        type.Letter = letter != 0;
        type.blockLetter = letter;
        block.AddComponent<DragHandler>().encryptionPuzzle = encryption;
        Label("Text", block, letter == 0 ? "?" : letter.ToString());
        return block;
    }

    static GameObject LetterPanel(string name, GameObject canvas, bool encryption)
    {
        GameObject panel = Obj(name, canvas, false);
        // One Slot per letter A to Z, named by the letter, with slotID equal to its enum value 1
        // to 26 and its own block; the panel starts inactive.
        for (var letter = BlockType.BlockLetter.A; letter <= BlockType.BlockLetter.Z; letter++)
        {
            Slot slot = Add<Slot>(letter.ToString(), panel);
            slot.slotID = (int)letter;
            slot.letterBlock = Block("Block", letter, encryption);
        }
        return panel;
    }

    // What the shift and reverse freeplay scenes share; their managers have the same fields under the same names.
    static GameObject Freeplay(dynamic manager, GameObject canvas)
    {
        DialogueBox(canvas);
        CheckAnswer check = Add<CheckAnswer>("CheckAnswer");
        manager.normalTerms = new List<string> { "CAT", "MAP", "SUN" };
        manager.hardTerms = new List<string> { "CIPHER", "SECRET" };
        manager.veryHardTerms = new List<string> { "ALPHABET", "KEYWORDS" };
        GameObject slot = Engine.Prefab(new GameObject("Slot"));
        slot.AddComponent<Slot>();
        manager.slotGameObject = slot;
        // Both template blocks are blank cipher blocks.
        manager.blocks = new[] { Block("BlueBlock", 0, false), Block("GreenBlock", 0, false) };

        GameObject menu = manager.createCipherMenu = Obj("CreateCipherMenu", canvas);
        Btn("CreateCipher", menu, () => manager.CreateCipherButton());
        GameObject background = manager.cipherBackground = Obj("CipherBackground", canvas, false);
        manager.puzzlePanelOne = Obj("PuzzlePanelOne", background);
        manager.puzzlePanelTwo = Obj("PuzzlePanelTwo", background);
        Btn("LetterPanel", background, () => manager.ActivateLetterPanel());
        // Verify starts inactive. Its listeners run in order, so CheckAnswers sets answersCorrect
        // before ActivateWinPanel runs.
        manager.verificationButton = Btn("Verify", background, false, check.CheckAnswers, () => manager.ActivateWinPanel());

        // The win panel starts active.
        GameObject win = manager.winPanel = Obj("WinPanel", canvas);
        manager.pointsText = Label("Points", win, "");
        manager.attemptsText = Label("Attempts", win, "");
        Btn("PlayAgain", win, () => manager.PlayAgain());
        Btn("MainMenu", win, () => manager.LoadMainMenu());

        DialogueTrigger instructions = Trigger<DialogueTrigger>("FreeplayInstructions", new Dialogue
        {
            name = "Freeplay",
            sentences = new[] { "Choose a difficulty and a puzzle type.", "Then create your cipher." },
            activatesObjects = true, countToActivation = new int[0], objectsToActivate = new[] { menu },
        });
        // This trigger is set to begin on start after startTime, 0.5 seconds here.
        instructions.beginOnStart = true;
        instructions.startTime = 0.5f;
        manager.freeplayInstructions = instructions.gameObject;
        manager.warningInstructions = Trigger<DialogueTrigger>("WarningInstructions", new Dialogue { name = "Warning", sentences = new[] { "Choose a difficulty and a puzzle type first." } });
        manager.activateInstructions = Trigger<DialogueTrigger>("ActivateInstructions", new Dialogue { name = "Your Cipher", sentences = new[] { "Open the letter panel and drag letters into the answer slots, then verify." } });
        // The menu is returned so each scene can add its own difficulty and type buttons.
        return menu;
    }

    static void ShiftFreeplay()
    {
        GameObject canvas = Obj("Canvas");
        FPlayShiftManager manager = Add<FPlayShiftManager>("FPlayShiftManager");
        GameObject menu = Freeplay(manager, canvas);
        // The shift creator sits on the menu; Normal and Hard get tick marks, and VeryHard gets
        // none.
        FPlayShiftCreator creator = menu.AddComponent<FPlayShiftCreator>();
        creator.normalModeCheck = Check(Btn("Normal", menu, creator.SetDifficultyNormal));
        creator.hardModeCheck = Check(Btn("Hard", menu, creator.SetDifficultyHard));
        Btn("VeryHard", menu, creator.SetDifficultyVeryHard);
        Btn("Encryption", menu, creator.SetPuzzleTypeEncrypt);
        Btn("Decryption", menu, creator.SetPuzzleTypeDecrypt);

        manager.cipherDisk = Obj("CipherDisk", canvas, false);
        CipherWheelManager wheel = Add<CipherWheelManager>("CipherWheel", manager.cipherDisk);
        wheel.cipherKeyText = Label("Key", manager.cipherDisk, "");
        // Twenty-six points, Point0 to Point25, which the wheel indexes by its 1 to 25 key.
        wheel.points = Enumerable.Range(0, 26).Select(i => Obj("Point" + i, wheel.gameObject)).ToArray();
        manager.cipherWheelManager = wheel;
        manager.encryptionActivationButton = Btn("EncryptionSpin", manager.cipherDisk, false, wheel.SpinWheel);
        // The decryption button spins the wheel and then calls ShowDecryptionCipher, in that
        // order.
        manager.decryptionActivationButton = Btn("DecryptionSpin", manager.cipherDisk, false, wheel.SpinWheel, manager.ShowDecryptionCipher);
        // Only the encryption panel's blocks have encryptionPuzzle set.
        manager.encryptionLetterPanel = LetterPanel("EncryptionLetterPanel", canvas, true);
        manager.decryptionLetterPanel = LetterPanel("DecryptionLetterPanel", canvas, false);
    }

    static void ReverseFreeplay()
    {
        GameObject canvas = Obj("Canvas");
        FPlayReverseManager manager = Add<FPlayReverseManager>("FPlayReverseManager");
        GameObject menu = Freeplay(manager, canvas);
        // Reverse freeplay has no creator; its buttons set the manager's enums directly.
        Btn("Normal", menu, () => manager.difficulty = FPlayReverseManager.Difficulty.Normal);
        Btn("Hard", menu, () => manager.difficulty = FPlayReverseManager.Difficulty.Hard);
        Btn("VeryHard", menu, () => manager.difficulty = FPlayReverseManager.Difficulty.Very_Hard);
        Btn("Encryption", menu, () => manager.puzzleType = FPlayReverseManager.PuzzleType.Encryption);
        Btn("Decryption", menu, () => manager.puzzleType = FPlayReverseManager.PuzzleType.Decryption);
        manager.letterPanel = LetterPanel("LetterPanel", canvas, false);
    }

    /// <summary>
    /// Atbash freeplay has no dialogue box or puzzle panels, only the manager at the root and a
    /// creator menu under a canvas.
    /// </summary>
    static void AtbashFreeplay()
    {
        Add<FPlayAtbashManager>("FPlayAtbashManager");
        FPlayAtbashCreator creator = Add<FPlayAtbashCreator>("CreateCipherMenu", Obj("Canvas"));
        creator.normalModeCheck = Check(Btn("Normal", creator.gameObject, creator.SetDifficultyNormal));
        creator.hardModeCheck = Check(Btn("Hard", creator.gameObject, creator.SetDifficultyHard));
        Btn("VeryHard", creator.gameObject, creator.SetDifficultyVeryHard);
        Btn("Encryption", creator.gameObject, creator.SetPuzzleTypeEncrypt);
        Btn("Decryption", creator.gameObject, creator.SetPuzzleTypeDecrypt);
        Btn("MainMenu", creator.gameObject, () => SceneManager.LoadScene("MainMenu"));
    }
}
