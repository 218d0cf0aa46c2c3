/*
 * Shows the intro object after startTime seconds, hides it endTime seconds later and then loads
 * sceneToLoad, which is 8.3 seconds in total with the defaults.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroVid : MonoBehaviour
{
	public GameObject introVid;
	public float startTime = 0.3f;
	public float endTime = 8;

	public string sceneToLoad = "TitleScreen";

	// Start is called before the first frame update
	void Start()
	{
		StartCoroutine(StartIntroEnum());
	}

	/// <summary>
	/// Calling this directly loads the scene at once.
	/// </summary>
	public void LoadMainMenu()
	{
		SceneManager.LoadScene(sceneToLoad);
	}

	IEnumerator StartIntroEnum()
	{
		yield return new WaitForSeconds(startTime);
		introVid.SetActive(true);

		yield return new WaitForSeconds(endTime);
		introVid.SetActive(false);

		LoadMainMenu();
	}
}
