/*
 * Puts image a + 1 on the screen of child tafel_a for a from 0 to 6, using the English set unless
 * the language is 0.
 */
using UnityEngine;

[System.Serializable]
public class Tafel : MonoBehaviour {
 
	private int lang;
	
	
	public virtual void Awake ()
	{
		lang = PlayerPrefs.GetInt("language", 0);
		int a = 0;
		while (a < 7)
		{
			transform.Find("tafel_" + a).Find("screen").renderer.material.mainTexture = (lang == 0) ? (Texture)Resources.Load("tafel/tafel_" + (a + 1)) : (Texture)Resources.Load("tafel/tafel_en_" + (a + 1));
			a++;
		}
	}
}
