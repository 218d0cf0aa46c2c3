/*
 * Runs the account features end to end: the login and account screens in MainMenu, bytes earned
 * from won puzzles, account updates and password recovery. All of it runs against the profile
 * server that GameTest starts in-process and reaches through the HTTP proxy setting. Tests act
 * through the UI with Run, then read the stored state back through ProfileQuery's static calls, so
 * what the screen shows is checked against what the server kept. The server is shared by every
 * test in the run, so each test creates its account under its own name.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProfileTests : GameTest
{
    const string Login = "Canvas/LoginBackground/";
    const string Account = "Canvas/Account/";

    [Fact]
    public void NewAccountLogsInAndShowsOnMainMenu()
    {
        MainMenu();
        Assert.True(Active("Canvas/ProfileStatusCheck/SignIn"));
        // The username field drops the '!', so the account is stored and shown as ann.
        CreateAccount("ann!", "pw1");
        Assert.Equal("ann", Text("Canvas/ProfileDisplay/Username"));
        Assert.Equal("Tokens: 0", Text("Canvas/ProfileDisplay/Tokens"));
        Assert.True(Get<Image>("Canvas/ProfileDisplay/Icon").enabled);
        Assert.False(Active(Login));
        Assert.True(Active(Account + "UpdatePassword") && Active(Account + "UpdateIcon"));
        Assert.True(ProfileQuery.ProfileExist("ann"));
    }

    [Fact]
    public void EmptyWrongAndTakenLogInsGetAMessage()
    {
        MainMenu();
        Run("click " + Login + "LogIn");
        Assert.Equal("Enter a username and a password.", Text(Login + "Message"));
        CreateAccount("bob", "secret");
        // Engine.Reset starts the game over while the shared server still holds bob, so the second
        // CreateAccount meets a taken name.
        Engine.Reset();
        MainMenu();
        CreateAccount("bob", "other");
        Assert.Equal("That username is taken.", Text(Login + "Message"));
        // The fields still hold bob and other, so LogIn fails on the password and no name is
        // displayed.
        Run("click " + Login + "LogIn");
        Assert.Equal("Wrong username or password.", Text(Login + "Message"));
        Assert.Equal("", Text("Canvas/ProfileDisplay/Username"));
    }

    [Fact]
    public void WonPuzzleBytesReachTheServerAndMainMenu()
    {
        MainMenu();
        CreateAccount("cat", "pw");
        Run("click Canvas/Play/ShiftFreeplay");
        CreateCipher("Normal", "Encryption");
        string answer = Shift(Word("PuzzlePanelOne"), Spin("EncryptionSpin"));
        // The first letter is shifted one step too far, so this first Verify fails and counts as
        // an attempt.
        Place("EncryptionLetterPanel", "PuzzlePanelTwo", Shift(answer.Substring(0, 1), 1) + answer.Substring(1));
        Run("click " + Puzzle + "Verify");
        Assert.False(Active("Canvas/WinPanel"));
        // Dropping the wrong block on the Canvas removes it after a short wait, which frees slot
        // #0 for the right letter.
        Run("drag " + Puzzle + "PuzzlePanelTwo/#0/Block(Clone) Canvas", "wait 0.05");
        Place("EncryptionLetterPanel", "PuzzlePanelTwo", answer.Substring(0, 1));
        Run("click " + Puzzle + "Verify");
        Assert.Equal("You've earned 7 bytes!", Text("Canvas/WinPanel/Points"));
        Assert.Equal("You attempted the puzzle 2 times", Text("Canvas/WinPanel/Attempts"));

        Run("click Canvas/WinPanel/MainMenu");
        Assert.Equal("Tokens: 7", Text("Canvas/ProfileDisplay/Tokens"));
        Assert.True(Active("Canvas/ProfileStatusCheck/LogOut"));
        Assert.False(Active("Canvas/ProfileStatusCheck/SignIn"));
        // A fresh ProfileLogin reads the same 7 tokens, showing that the reward was stored on the
        // server.
        Assert.Equal(7, ProfileQuery.ProfileLogin("cat", "pw").Tokens);

        Run("click Canvas/ProfileStatusCheck/LogOut");
        Assert.True(Active("Canvas/ProfileStatusCheck/SignIn"));
        Assert.False(Active("Canvas/ProfileStatusCheck/LogOut") || Active("Canvas/ProfileDisplay/Username"));
        // After LogOut, a won puzzle shows the no-profile message instead of earning bytes.
        Run("click Canvas/Play/ShiftFreeplay");
        CreateCipher("Normal", "Encryption");
        Place("EncryptionLetterPanel", "PuzzlePanelTwo", Shift(Word("PuzzlePanelOne"), Spin("EncryptionSpin")));
        Run("click " + Puzzle + "Verify");
        Assert.Equal("Create a profile and log in to earn bytes!", Text("Canvas/WinPanel/Points"));

        // Signing back in shows the 7 tokens kept on the server for cat.
        Run("click Canvas/WinPanel/MainMenu", "click Canvas/ProfileStatusCheck/SignIn", "type " + Login + "Username cat", "type " + Login + "Password pw", "click " + Login + "LogIn");
        Assert.Equal("cat", Text("Canvas/ProfileDisplay/Username"));
        Assert.Equal("Tokens: 7", Text("Canvas/ProfileDisplay/Tokens"));
        Assert.True(Active("Canvas/ProfileStatusCheck/LogOut"));
        Assert.False(Active("Canvas/ProfileStatusCheck/SignIn") || Active(Login));
    }

    [Fact]
    public void ReverseWinAfterMoreMissesThanBytesEarnsNone()
    {
        MainMenu();
        CreateAccount("gus", "pw");
        Run("click Canvas/Play/ReverseFreeplay");
        CreateCipher("Normal", "Encryption");
        Run("click " + Puzzle + "LetterPanel");
        // Five failed Verify clicks before the right answer make six attempts, and the win then
        // reports 0 bytes, which is also what the server holds.
        Run(Enumerable.Repeat("click " + Puzzle + "Verify", 5).ToArray());
        Place("LetterPanel", "PuzzlePanelTwo", new string(Word("PuzzlePanelOne").Reverse().ToArray()));
        Run("click " + Puzzle + "Verify");
        Assert.Equal("You've earned 0 bytes!", Text("Canvas/WinPanel/Points"));
        Assert.Equal(0, ProfileQuery.ProfileLogin("gus", "pw").Tokens);
    }

    [Fact]
    public void AccountUpdatesReachTheServer()
    {
        MainMenu();
        CreateAccount("dan", "pw");
        Run("type " + Account + "UpdatePassword/Password newpw", "click " + Account + "UpdatePassword/Save");
        Assert.Equal("Password updated.", Text(Account + "Message"));
        Run("click " + Account + "UpdateIcon/Fox");
        Assert.Equal("Fox", Profile.instance.accountInfo.Icon);
        // The question shown after one NextQuestion is stored together with the typed answer, as
        // the two recovery lists read back.
        Run("click " + Account + "UpdateQuestions/NextQuestion", "type " + Account + "UpdateQuestions/Answer Port Town", "click " + Account + "UpdateQuestions/Save");
        Assert.Equal(new[] { "What was the name of your first pet?" }, ProfileQuery.ReturnSecurityQuestionsForRecovery("dan"));
        Assert.Equal(new[] { "Port Town" }, ProfileQuery.ReturnSecurityAnswersForRecovery("dan"));
        AccountInfo info = ProfileQuery.ProfileLogin("dan", "newpw");
        Assert.Equal("Fox", info.Icon);
        // The width of 64 comes from the PNG header that LoadImage reads from the icon image's
        // bytes.
        Assert.Equal(64, info.IconImage.texture.width);
    }

    [Fact]
    public void PasswordIsRecoveredThroughTheServer()
    {
        MainMenu();
        CreateAccount("eve", "pw5");
        // GetPassword returns the password of the profile that was just created and logged in.
        Assert.Equal("pw5", ProfileQuery.GetPassword());
        Assert.Null(ProfileQuery.RecoverPassword("nobody"));
        Assert.Null(ProfileQuery.ReturnSecurityAnswersForRecovery("nobody"));
        Assert.Equal(3, ProfileQuery.GetsecurityQuestions().Count);
        Assert.False(ProfileQuery.InsertSecurityAnswer("eve", 9, "x"));
        Assert.False(ProfileQuery.ProfileExist("nobody"));
    }

    [Fact]
    public void WithoutTheServerNothingConnects()
    {
        // The listener gets a free port and is stopped before use, so nothing is listening on the
        // proxy address that AbleToConnect then tries.
        Assert.True(ProfileQuery.AbleToConnect());
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        UseProxy("http://" + closed.LocalEndpoint);
        closed.Stop();
        Assert.False(ProfileQuery.AbleToConnect());
        MainMenu();
        CreateAccount("fay", "pw");
        // With the server unreachable, account creation ends in the login screen's failure
        // message.
        Assert.Equal("The account could not be created.", Text(Login + "Message"));
    }

    /// <summary>
    /// Makes a bare input field with the given name and adds UpdateInputField. One Engine.Step runs
    /// before any character is appended, so the component is set up first. It returns what the
    /// field kept; only the name differs between the cases below.
    /// </summary>
    static string Typed(string fieldName, string text)
    {
        InputField field = new GameObject(fieldName).AddComponent<InputField>();
        field.gameObject.AddComponent<UpdateInputField>();
        Engine.Step();
        foreach (char c in text)
        {
            field.Append(c);
        }
        return field.text;
    }

    [Fact]
    public void EachKindOfFieldTakesItsCharacters()
    {
        // Worked cases: Username keeps letters, digits and spaces but drops '!', '_' and '?';
        // Subject drops the hyphen; Attempts keeps only digits; Answer keeps '!' but drops the
        // tab.
        Assert.Equal("ann 7", Typed("Username", "ann!_ 7?"));
        Assert.Equal("Port1", Typed("Subject", "Port-1"));
        Assert.Equal("12", Typed("Attempts", "1a2 "));
        Assert.Equal("a!b", Typed("Answer", "a!\tb"));
    }
}
