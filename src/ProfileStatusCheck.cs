/*
 * At Start, shows either the sign-in or the log-out control. Profile counts as signed out when the
 * Profile singleton has no account info or an empty username label, and then the icon, background
 * and text are cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileStatusCheck : MonoBehaviour
{
    public GameObject profileDisplay;

    public GameObject logOutButton;
    public GameObject signInButton;

    public Image profileIcon;
    public Text usernameText;
    public Text displayBytes;

	public Image profileBackground;

    // Start is called before the first frame update
    void Start()
    {
		if (Profile.instance.accountInfo== null || Profile.instance.Username.text == string.Empty)
        {
			profileIcon.color = Color.clear;
			profileBackground.color = Color.clear;
			usernameText.text = string.Empty;
			displayBytes.text = string.Empty;

			signInButton.SetActive(true);
            logOutButton.SetActive(false);
        }
        else
        {
			// The signed-in branch only restores the colours and leaves the username and bytes
			// text untouched.
			profileIcon.color = Color.white;
			profileBackground.color = Color.white;
			logOutButton.SetActive(true);
            signInButton.SetActive(false);
        }
    }
}
