/*
 * Raises the material's vertical texture offset by 0.05 per second, so the texture scrolls
 * steadily regardless of frame rate.
 */
using UnityEngine;

[System.Serializable]
public class Water : MonoBehaviour {
 
	
	public virtual void Update ()
	{
		float r = renderer.material.mainTextureOffset.y + Time.deltaTime / 20;
		Vector2 offset = renderer.material.mainTextureOffset;
		offset.y = r;
		renderer.material.mainTextureOffset = offset;
	}
}
