/*
 * Spins the shift-cipher wheel. A coroutine jumps nextPoint to a random point every 0.1 s for
 * spinTime seconds, then picks a key, stores it in CheckAnswer.Instance, shows it, and asks
 * FPlayShiftManager.Instance to update the answer slots.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CipherWheelManager : MonoBehaviour
{
    public bool spinning;
    public float spinTime = 2;
    public GameObject[] points;
    public GameObject nextPoint;
    public Text cipherKeyText;

    //Activation buttons spin the wheel for a new cipher key
    public void SpinWheel()
    {
        // Presses during a spin are ignored until the coroutine clears spinning.
        if (!spinning)
        {
            StartCoroutine(SpinEnum());
        }
    }

    IEnumerator SpinEnum()
    {
        spinning = true;
        // With spinTime 2 this gives about 20 random jumps.
        for (float time = 0; time < spinTime; time += 0.1f)
        {
            nextPoint = points[Random.Range(0, points.Length)];
            yield return new WaitForSeconds(0.1f);
        }

        // Unity's integer Random.Range excludes its upper bound, so the key runs from 1 to 25,
        // never 0, and points[key] needs at least 26 points.
        int key = Random.Range(1, 26);
        CheckAnswer.Instance.cipherKey = key;
        nextPoint = points[key];
        cipherKeyText.text = key.ToString();
        spinning = false;

        FPlayShiftManager.Instance.UpdateAnswerSlots();
    }
}
