/*
 * Drives the main menu's login panel and account-update controls, reading the input fields and
 * calling ProfileQuery for each lookup or change. A successful login or account creation hands the
 * returned AccountInfo to Profile.instance and reloads MainMenu, while log-out swaps in an empty
 * record and reloads. The update methods change Profile.instance.accountInfo or the message text
 * only when the query reports success, and otherwise leave everything as it was. questionID
 * remembers which security question is shown, so SaveSecurityAnswer works only after
 * NextSecurityQuestion has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Account_Login_Creation : MonoBehaviour
{
	public InputField usernameInput;
	public InputField passwordInput;
	public Text messageText;

	[Header("Update Account")]
	public GameObject UpdateAccountPassword;
	public GameObject UpdateAccountIcon;
	public GameObject UpdateAccountQuestions;
	public InputField newPasswordInput;
	public Text questionText;
	public InputField answerInput;
	public Text updateMessage;
	int questionID;

	public void LogIn()
	{
		if (usernameInput.text == string.Empty || passwordInput.text == string.Empty)
		{
			messageText.text = "Enter a username and a password.";
			return;
		}

		AccountInfo info = ProfileQuery.ProfileLogin(usernameInput.text, passwordInput.text);
		// ProfileLogin signals no match with a record whose Username is empty.
		if (info.Username == string.Empty)
		{
			messageText.text = "Wrong username or password.";
			return;
		}
		LoggedIn(info);
	}

	public void CreateAccount()
	{
		if (usernameInput.text == string.Empty || passwordInput.text == string.Empty)
		{
			messageText.text = "Enter a username and a password.";
			return;
		}
		// The name is checked before creating, so a taken name never reaches CreateProfile.
		if (ProfileQuery.ProfileExist(usernameInput.text))
		{
			messageText.text = "That username is taken.";
			return;
		}

		AccountInfo info = ProfileQuery.CreateProfile(new AccountInfo { Username = usernameInput.text, Password = passwordInput.text });
		// A null record from CreateProfile means creation failed, and the user stays logged out.
		if (info == null)
		{
			messageText.text = "The account could not be created.";
			return;
		}
		LoggedIn(info);
	}

	void LoggedIn(AccountInfo info)
	{
		Profile.instance.UpdateProfile(info);
		SceneManager.LoadScene("MainMenu");
	}

	public void LogOut()
	{
		Profile.instance.accountInfo = new AccountInfo();
		SceneManager.LoadScene("MainMenu");
	}

	public void ChangePassword()
	{
		// The query runs only for a non-empty password, and the stored password changes only when
		// the query returns true.
		if (newPasswordInput.text != string.Empty && ProfileQuery.UpdatePassword(newPasswordInput.text, Profile.instance.accountInfo.Username))
		{
			Profile.instance.accountInfo.Password = newPasswordInput.text;
			newPasswordInput.text = string.Empty;
			updateMessage.text = "Password updated.";
		}
	}

	public void ChangeIcon(string icon)
	{
		if (ProfileQuery.UpdateIcon(icon))
		{
			// After the icon changes, the profile is refreshed by logging in again with the stored
			// username and password, which reloads the whole record.
			Profile.instance.UpdateProfile(ProfileQuery.ProfileLogin(Profile.instance.accountInfo.Username, Profile.instance.accountInfo.Password));
			updateMessage.text = "Icon updated.";
		}
	}

	public void NextSecurityQuestion()
	{
		List<string> questions = ProfileQuery.GetsecurityQuestions();
		if (questions != null && questions.Count > 0)
		{
			// This cycles 1-based IDs through the list: with 3 questions it goes 0→1, 1→2, 2→3,
			// then 3→1, and the text shown is questions[questionID - 1].
			questionID = questionID % questions.Count + 1;
			questionText.text = questions[questionID - 1];
		}
	}

	public void SaveSecurityAnswer()
	{
		// questionID 0 means no question has been shown yet, so there is nothing to answer.
		if (questionID > 0 && answerInput.text != string.Empty && ProfileQuery.InsertSecurityAnswer(Profile.instance.accountInfo.Username, questionID, answerInput.text))
		{
			answerInput.text = string.Empty;
			updateMessage.text = "Security answer saved.";
		}
	}
}
