using UnityEngine;

/// <summary>
/// Marks the temple-run mode, in which PlayerStats applies no knockback; this component has no members.
/// </summary>
[System.Serializable]
public class PhysicsTempleRun : MonoBehaviour {
 
}
