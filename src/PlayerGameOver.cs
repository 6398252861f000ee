using UnityEngine;

/// <summary>
/// Marks the game-over screen; this component has no members.
/// </summary>
[System.Serializable]
public class PlayerGameOver : MonoBehaviour {
 
}
