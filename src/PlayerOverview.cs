using UnityEngine;

/// <summary>
/// Marks the level overview; this component has no members.
/// </summary>
[System.Serializable]
public class PlayerOverview : MonoBehaviour {
 
}
