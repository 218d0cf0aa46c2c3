/*
 * Singleton that holds the current shift key, which the cipher wheel writes. When the Verify
 * button calls CheckAnswers, it records whether every answer slot holds the block whose value is
 * that slot's answer shifted by the key.
 */
using UnityEngine;

public class CheckAnswer : MonoBehaviour
{
    public static CheckAnswer Instance { get; private set; }
    public int cipherKey;
    public bool answersCorrect;

    void Awake()
    {
        Instance = this;
    }

    //Verification button: every answer slot must hold the block of its shifted value
    public void CheckAnswers()
    {
        // The result starts true and any wrong or empty slot clears it, so a scene with no answer
        // slots passes.
        answersCorrect = true;
        foreach (Slot slot in FindObjectsOfType<Slot>())
        {
            if (!slot.answerSlot)
            {
                continue;
            }

            // Values wrap after 26 with one subtraction: originalAnswerID 24 with key 5 gives 29,
            // then 3.
            int value = slot.originalAnswerID + cipherKey;
            if (value > 26)
            {
                value -= 26;
            }

            DragHandler block = slot.GetComponentInChildren<DragHandler>();
            if (block == null || block.blockValue != value)
            {
                answersCorrect = false;
            }
        }
    }
}
