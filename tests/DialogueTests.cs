/*
 * Drives the Lessons scene and the shift freeplay scene with GameTest's Run commands. After each
 * click or wait, it checks which dialogue lines, boards and buttons are active. Each test starts
 * from an engine reset by the GameTest constructor, so the tests share nothing but the Box path
 * prefix. Timed checks bracket a moment between two waits and assert the state just before and
 * just after it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DialogueTests : GameTest
{
    /// <summary>
    /// Path prefix of the dialogue box; its Name and Sentence children hold the speaker and the
    /// current line as Text components.
    /// </summary>
    const string Box = "Canvas/DialogueBox/";

    [Fact]
    public void BeginningWithoutATickWarns()
    {
        Run("scene Lessons");
        Assert.False(Get<UnityEngine.UI.Text>("Canvas/LessonMenu/Warning").enabled);
        Run("click Canvas/LessonMenu/Begin");
        Assert.True(Get<UnityEngine.UI.Text>("Canvas/LessonMenu/Warning").enabled);
        // With no lesson ticked, Begin only shows the warning and opens no dialogue.
        Assert.False(Active(Box));
    }

    [Theory]
    [InlineData("Lesson0", "Shift Cipher", "Canvas/ShiftBoard")]
    [InlineData("Lesson1", "Reverse Cipher", "Canvas/ReverseBoard")]
    [InlineData("Lesson2", "Atbash Cipher", "Canvas/AtbashBoard")]
    public void EachLessonStartsItsOwnDialogueAndBoard(string lesson, string name, string board)
    {
        Run("scene Lessons", "click Canvas/LessonMenu/" + lesson);
        // Clicking a lesson only ticks it; Begin then starts whichever lesson carries the tick.
        Assert.True(Active("Canvas/LessonMenu/" + lesson + "/Check"));
        Run("click Canvas/LessonMenu/Begin");
        Assert.Equal(name, Text(Box + "Name"));
        Assert.False(Active("Canvas/LessonMenu"));
        Assert.True(Active(board));
    }

    [Fact]
    public void ShiftLessonShowsItsObjectsHelpAndAnswers()
    {
        Run("scene Lessons", "click Canvas/LessonMenu/Lesson0", "click Canvas/LessonMenu/Begin");
        Assert.Equal("A shift cipher moves every letter along the alphabet.", Text(Box + "Sentence"));
        Assert.False(Active("Canvas/ShiftBoard/Example") || Active("Canvas/Answers/D"));
        Run("click " + Box + "Continue");
        Assert.True(Active("Canvas/ShiftBoard/Example"));
        Assert.True(Active("Canvas/ShiftBoard/Tip"));
        Run("click " + Box + "Continue");
        Assert.False(Active("Canvas/ShiftBoard/Tip"));
        Run("click " + Box + "Help", "click " + Box + "Help");
        Assert.Equal("After Z, start again at A.", Text(Box + "Sentence"));

        Run("click " + Box + "Continue");
        Assert.Equal("Quick Question", Text(Box + "Name"));
        Assert.False(Active(Box + "Help"));
        // From the question onward Help is hidden and the answer buttons show; D is the answer
        // that yields Correct, and answering hides both buttons.
        Assert.True(Active("Canvas/Answers/D") && Active("Canvas/Answers/C"));
        Run("click Canvas/Answers/D");
        Assert.Equal("Correct", Text(Box + "Name"));
        Assert.False(Active("Canvas/Answers/D") || Active("Canvas/Answers/C"));
    }

    [Fact]
    public void ReverseLessonAnimatesThenLoadsItsSceneAfterEndTime()
    {
        Run("scene Lessons", "click Canvas/LessonMenu/Lesson1", "click Canvas/LessonMenu/Begin");
        Assert.False(Get<Animator>("Canvas/ReverseBoard/Arrow").enabled);
        Run("click " + Box + "Continue");
        Assert.True(Get<Animator>("Canvas/ReverseBoard/Arrow").enabled);
        // After the last line the scene load is timed: the scene is still Lessons at 1.8 s and is
        // ReverseFreeplay by 2.0 s, so the load falls in between.
        Run("click " + Box + "Continue", "wait 1.8");
        Assert.Equal("Lessons", SceneManager.GetActiveScene().name);
        Run("wait 0.2");
        Assert.Equal("ReverseFreeplay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FreeplayInstructionsBeginAfterTheirStartTimeAndShowTheMenu()
    {
        // The instructions begin between 0.35 and 0.45 s after the scene loads; until then the box
        // is inactive.
        Run("scene ShiftFreeplay", "wait 0.35");
        Assert.False(Active(Box));
        Run("wait 0.1");
        Assert.Equal("Freeplay", Text(Box + "Name"));
        Assert.False(Active("Canvas/CreateCipherMenu"));
        // Two Continue clicks finish the instructions, and only then does the create-cipher menu
        // open.
        Run("click " + Box + "Continue", "click " + Box + "Continue");
        Assert.True(Active("Canvas/CreateCipherMenu"));
    }
}
