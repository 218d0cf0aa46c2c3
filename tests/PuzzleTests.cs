/*
 * Plays the shift, reverse and atbash freeplay puzzles with no profile logged in, using GameTest's
 * CreateCipher, Spin, Word, Shift and Place helpers. A test reads the puzzle word from its panel
 * and works out the expected answer itself. It then drags letter blocks into the answer slots,
 * clicks Verify and checks the win panel's no-profile texts. Other tests cover the settings menu,
 * the key values carried by decryption blocks, and how blocks dropped on full or wrong slots are
 * put back or removed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests : GameTest
{
    const string Win = "Canvas/WinPanel/";

    static void AssertWonWithoutProfile()
    {
        Assert.True(Active("Canvas/WinPanel"));
        Assert.Equal("Create a profile and log in to earn bytes!", Text(Win + "Points"));
        Assert.Equal("You completed the puzzle on your first try! Awesome!", Text(Win + "Attempts"));
    }

    [Fact]
    public void ShiftEncryptionAndDecryptionAreWonWithTheShiftedLetters()
    {
        Run("scene MainMenu", "scene ShiftFreeplay");
        CreateCipher("Normal", "Encryption");
        int key = Spin("EncryptionSpin");
        // A key in 1..25 is never a multiple of 26, so the shift moves every letter to a different
        // one.
        Assert.InRange(key, 1, 25);
        Place("EncryptionLetterPanel", "PuzzlePanelTwo", Shift(Word("PuzzlePanelOne"), key));
        Assert.False(Active("Canvas/WinPanel"));
        Run("click " + Puzzle + "Verify");
        AssertWonWithoutProfile();

        Run("click " + Win + "PlayAgain");
        Assert.False(Active("Canvas/WinPanel"));
        CreateCipher("Hard", "Decryption");
        key = Spin("DecryptionSpin");
        string cipher = Word("PuzzlePanelTwo");
        // Hard decryption gives a six-letter cipher word, read here from panel two.
        Assert.Equal(6, cipher.Length);
        // Shifting by 26 - key undoes the key: with key 23, D gives (3 + 3) % 26 = 6 and decoding
        // by 3 gives back (6 + 23) % 26 = 3, D.
        Place("DecryptionLetterPanel", "PuzzlePanelOne", Shift(cipher, 26 - key));
        Run("click " + Puzzle + "Verify");
        AssertWonWithoutProfile();
    }

    [Fact]
    public void ReverseIsWonWithTheReversedWord()
    {
        Run("scene MainMenu", "scene ReverseFreeplay");
        CreateCipher("Normal", "Encryption");
        Run("click " + Puzzle + "LetterPanel");
        Place("LetterPanel", "PuzzlePanelTwo", new string(Word("PuzzlePanelOne").Reverse().ToArray()));
        Run("click " + Puzzle + "Verify");
        AssertWonWithoutProfile();

        Run("click " + Win + "PlayAgain");
        CreateCipher("Normal", "Decryption");
        Run("click " + Puzzle + "LetterPanel");
        // For decryption the roles swap: the cipher word is in panel two, and the reversed answer
        // goes into panel one.
        Place("LetterPanel", "PuzzlePanelOne", new string(Word("PuzzlePanelTwo").Reverse().ToArray()));
        Run("click " + Puzzle + "Verify");
        AssertWonWithoutProfile();
    }

    [Fact]
    public void CreatingWithoutSettingsWarns()
    {
        Run("scene ShiftFreeplay");
        // Only a difficulty is chosen, so creating gives a warning and no puzzle opens.
        CreateCipher("Normal");
        Assert.Equal("Warning", Text("Canvas/DialogueBox/Name"));
        Assert.False(Active(Puzzle));
    }

    [Fact]
    public void AtbashSettingsMoveTheCheckMark()
    {
        // Difficulty and puzzle type are separate settings, so choosing Decryption leaves the tick
        // on Normal.
        Run("scene AtbashFreeplay", "click Canvas/CreateCipherMenu/Normal", "click Canvas/CreateCipherMenu/Decryption");
        Assert.True(Active("Canvas/CreateCipherMenu/Normal/Check"));
        Assert.False(Active("Canvas/CreateCipherMenu/Hard/Check"));
        Assert.Equal(FPlayAtbashManager.PuzzleType.Decryption, FPlayAtbashManager.Instance.puzzleType);
        Run("click Canvas/CreateCipherMenu/Hard");
        Assert.False(Active("Canvas/CreateCipherMenu/Normal/Check"));
        Assert.True(Active("Canvas/CreateCipherMenu/Hard/Check"));
        Assert.Equal(FPlayAtbashManager.Difficulty.Hard, FPlayAtbashManager.Instance.difficulty);
    }

    [Fact]
    public void DecryptionBlocksCarryTheKeyPastZ()
    {
        Run("scene ShiftFreeplay");
        CreateCipher("Normal", "Decryption");
        int key = Spin("DecryptionSpin");
        // A's value is 1 + key and Z's is key, so the count wraps past Z back to the start; with
        // key 3, A holds 4 and Z holds 3.
        Assert.Equal(1 + key, Get<DragHandler>("Canvas/DecryptionLetterPanel/A/Block(Clone)").blockValue);
        Assert.Equal(key, Get<DragHandler>("Canvas/DecryptionLetterPanel/Z/Block(Clone)").blockValue);
    }

    [Fact]
    public void LetterSlotsRefillAndStrayBlocksAreRemoved()
    {
        Run("scene ShiftFreeplay");
        CreateCipher("Normal", "Encryption");
        Spin("EncryptionSpin");
        string answer = Puzzle + "PuzzlePanelTwo/#0";
        Run("drag Canvas/EncryptionLetterPanel/A/Block(Clone) " + answer);
        Assert.Equal(BlockType.BlockLetter.A, Get<BlockType>(answer + "/Block(Clone)").blockLetter);
        // Taking A out of its panel leaves a new A behind, so each letter slot refills.
        Assert.NotNull(Host.Find("Canvas/EncryptionLetterPanel/A/Block(Clone)"));

        GameObject stray = Host.Find("Canvas/EncryptionLetterPanel/B/Block(Clone)");
        // B dropped on the occupied answer slot is destroyed after a short wait, A stays in place,
        // and B's slot again holds one block.
        Run("drag Canvas/EncryptionLetterPanel/B/Block(Clone) " + answer, "wait 0.05");
        Assert.True(stray == null);
        Assert.Equal(BlockType.BlockLetter.A, Get<BlockType>(answer + "/Block(Clone)").blockLetter);
        Assert.Equal(1, Host.Find("Canvas/EncryptionLetterPanel/B").transform.childCount);

        // Dropping a placed block on the Canvas removes it and leaves the answer slot empty.
        Run("drag " + answer + "/Block(Clone) Canvas", "wait 0.05");
        Assert.Equal(0, Host.Find(answer).transform.childCount);

        // An emptied cipher slot rejects a letter, which goes back to its own slot and spot.
        Run("drag " + Puzzle + "PuzzlePanelOne/#0/#0 Canvas", "wait 0.05");
        Transform block = Host.Find("Canvas/EncryptionLetterPanel/C/Block(Clone)").transform;
        // A position set beforehand lets the test check that the rejected block returns to that
        // exact spot.
        block.position = new Vector3(3, 4);
        Run("drag Canvas/EncryptionLetterPanel/C/Block(Clone) " + Puzzle + "PuzzlePanelOne/#0");
        Assert.Same(Host.Find("Canvas/EncryptionLetterPanel/C").transform, block.parent);
        Assert.Equal(new Vector3(3, 4), block.position);
    }
}
