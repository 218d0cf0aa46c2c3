/*
 * A singleton that persists across scenes, holds the signed-in AccountInfo and writes its
 * username, token count and icon into the profile UI. Awake keeps the first instance and destroys
 * later ones, and the instance getter falls back to a scene search. Each time MainMenu loads, the
 * UI fields are rebound to that scene's ProfileDisplay children, which are then filled or hidden,
 * and the login background is hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Profile : MonoBehaviour
{
	public static Profile profile;
	public AccountInfo accountInfo;
	public Text Username;
	public Text Tokens;
	public Image Icon;
	public GameObject display;

	public static Profile instance
	{
		get
		{
			if (!profile)
			{
				profile = FindObjectOfType(typeof(Profile)) as Profile;
			}

			return profile;
		}
	}
	private void Awake()
    {       
        // A duplicate is also marked persistent here, but the check below destroys it.
        DontDestroyOnLoad(gameObject);
        if (profile == null)
        {
            profile = this;
        }
        if (profile != this)
        {
            Destroy(gameObject);
        }

        display = GameObject.Find("ProfileDisplay");
	}

	public void UpdateProfile(AccountInfo info)
	{
		Username.text = info.Username;
		Tokens.text = "Bytes: " + info.Tokens.ToString();
		Icon.sprite = info.IconImage;
		Icon.enabled = true;

		accountInfo = info;
	}

	private void Start()
	{
		// The handler stays subscribed for the object's lifetime, so it runs on every later scene
		// load.
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if(SceneManager.GetActiveScene().name == "MainMenu")
		{
			if(profile.accountInfo != null)
			{
				// References to the previous scene's UI are gone once it unloads, so the display
				// is looked up again by name.
				display = GameObject.Find("ProfileDisplay");

				Username = display.transform.Find("Username").GetComponent<Text>();
				Tokens = display.transform.Find("Tokens").GetComponent<Text>();
				Icon = display.transform.Find("Icon").GetComponent<Image>();

				// An account with an empty username hides the display rather than showing blank
				// fields.
				if (accountInfo.Username != string.Empty)
				{
					Username.text = accountInfo.Username;
					Tokens.text = "Tokens: " + accountInfo.Tokens.ToString();
					Icon.sprite = accountInfo.IconImage;
					Icon.enabled = true;
				}
				else
				{
					display.SetActive(false);
				}

				GameObject logInBG = GameObject.Find("LoginBackground");
				// When a login background exists it is hidden, and its account-update panels are
				// switched on.
				if(logInBG != null)
				{
					logInBG.SetActive(false);

					Account_Login_Creation loginCreation = logInBG.GetComponent<Account_Login_Creation>();
					loginCreation.UpdateAccountPassword.SetActive(true);
					loginCreation.UpdateAccountIcon.SetActive(true);
					loginCreation.UpdateAccountQuestions.SetActive(true);
				}
			}
		}
	}
}
