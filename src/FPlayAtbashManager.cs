/*
 * Atbash freeplay state: the chosen difficulty and puzzle type, both starting at None, reachable
 * through a singleton that is created on first use.
 */
using UnityEngine;

public class FPlayAtbashManager : MonoBehaviour
{
    public static FPlayAtbashManager _instance;
    public enum Difficulty
    {
        None, Normal, Hard, Very_Hard
    }
    public enum PuzzleType
    {
        None, Encryption, Decryption
    }

    public static FPlayAtbashManager Instance
    {
        get
        {
            // With no instance, a new object gets the component; Unity runs Awake during
            // AddComponent, which sets _instance, so the getter then returns it.
            if (_instance == null)
            {
                GameObject newInstance = new GameObject("FPlayAtbashManager");
                newInstance.AddComponent<FPlayAtbashManager>();
            }

            return _instance;
        }
    }

    public Difficulty difficulty;
    public PuzzleType puzzleType;

    private void Awake()
    {
        _instance = this;
    }
}
