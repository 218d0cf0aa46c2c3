/*
 * Hides its own game object deactivationTime seconds after every enable, so each reactivation
 * restarts the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeactivateMe : MonoBehaviour
{
	public int deactivationTime;

	private void OnEnable()
	{
		StartCoroutine(DeactivateOverTime());
	}

	IEnumerator DeactivateOverTime()
	{
		yield return new WaitForSeconds(deactivationTime);
		gameObject.SetActive(false);
	}
}
