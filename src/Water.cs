using UnityEngine;

[System.Serializable]
public class Water : MonoBehaviour {
 
	
	public virtual void Update ()
	{
		float r;
		// The texture offset scrolls 1/20 of a unit per second; for example, one full texture
		// repeat takes 20 seconds.
		r = renderer.material.mainTextureOffset.y + Time.deltaTime / 20;
		Vector2 offset;
		offset = renderer.material.mainTextureOffset;
		offset.y = r;
		renderer.material.mainTextureOffset = offset;
	}
}
