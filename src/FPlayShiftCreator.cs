/*
 * Button handlers that write the chosen difficulty and puzzle type into FPlayShiftManager.Instance
 * and toggle two check-mark objects. Every difficulty change sets both objects, so at most one is
 * ever visible.
 */
using UnityEngine;

public class FPlayShiftCreator : MonoBehaviour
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
        FPlayShiftManager.Instance.difficulty = FPlayShiftManager.Difficulty.Normal;
        normalModeCheck.SetActive(true);
        hardModeCheck.SetActive(false);
    }
    public void SetDifficultyHard()
    {
        FPlayShiftManager.Instance.difficulty = FPlayShiftManager.Difficulty.Hard;
        normalModeCheck.SetActive(false);
        hardModeCheck.SetActive(true);
    }
    /// <summary>
    /// Very hard has no check-mark object here, so this only hides the other two.
    /// </summary>
    public void SetDifficultyVeryHard()
    {
        FPlayShiftManager.Instance.difficulty = FPlayShiftManager.Difficulty.Very_Hard;
        normalModeCheck.SetActive(false);
        hardModeCheck.SetActive(false);
    }
    public void SetPuzzleTypeEncrypt()
    {
        FPlayShiftManager.Instance.puzzleType = FPlayShiftManager.PuzzleType.Encryption;
    }
    public void SetPuzzleTypeDecrypt()
    {
        FPlayShiftManager.Instance.puzzleType = FPlayShiftManager.PuzzleType.Decryption;

    }
}
