/*
 * Destroys its own GameObject eight seconds after the object starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class lvl15_Bridge : MonoBehaviour {
	public IEnumerator Start () {
		yield return new WaitForSeconds(8);
		Destroy(gameObject);
	}
}
