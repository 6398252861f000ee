/*
 * Hides this marker at start and shows it only while furthestLevel is at most 25. Markers below
 * furthestLevel appear at once; the marker for furthestLevel appears after delaySec when
 * masteredLevel is 1, otherwise at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WayPoint : MonoBehaviour {
 
	public int level;
	public float delaySec;
	
	
	public virtual IEnumerator Start ()
	{
		renderer.enabled = false;
		if (level == PlayerPrefs.GetInt("furthestLevel") && PlayerPrefs.GetInt("furthestLevel") <= 25)
		{
			if (PlayerPrefs.GetInt("masteredLevel") == 1)
			{
				yield return new WaitForSeconds(delaySec);
				renderer.enabled = true;
			}
			else
			{
				renderer.enabled = true;
			}
		}
		else
		{
			if (level < PlayerPrefs.GetInt("furthestLevel") && PlayerPrefs.GetInt("furthestLevel") <= 25)
			{
				renderer.enabled = true;
			}
			else
			{
				renderer.enabled = false;
			}
		}
		yield break;
	}
	
	
	public virtual void Update ()
	{
	}
}
