/*
 * Button handlers for a setup screen. They write the chosen difficulty and puzzle type into the
 * shared FPlayAtbashManager instance and toggle check-mark objects to show which difficulty is
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPlayAtbashCreator : MonoBehaviour
{
	[Header("Button Objects")]
	public GameObject normalModeCheck;
	public GameObject hardModeCheck;

	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void SetDifficultyNormal()
	{
		FPlayAtbashManager.Instance.difficulty = FPlayAtbashManager.Difficulty.Normal;
		normalModeCheck.SetActive(true);
		hardModeCheck.SetActive(false);
	}

	public void SetDifficultyHard()
	{
		FPlayAtbashManager.Instance.difficulty = FPlayAtbashManager.Difficulty.Hard;
		normalModeCheck.SetActive(false);
		hardModeCheck.SetActive(true);
	}

	public void SetDifficultyVeryHard()
	{
		FPlayAtbashManager.Instance.difficulty = FPlayAtbashManager.Difficulty.Very_Hard;
		// Very hard has no check object of its own, so both visible checks are cleared.
		normalModeCheck.SetActive(false);
		hardModeCheck.SetActive(false);
	}

	public void SetPuzzleTypeEncrypt()
	{
		FPlayAtbashManager.Instance.puzzleType = FPlayAtbashManager.PuzzleType.Encryption;
	}

	public void SetPuzzleTypeDecrypt()
	{
		FPlayAtbashManager.Instance.puzzleType = FPlayAtbashManager.PuzzleType.Decryption;
	}
}
