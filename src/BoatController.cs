using UnityEngine;

/// <summary>
/// Marks the boat mode, in which PlayerStats sends no GotHit; this component has no members.
/// </summary>
[System.Serializable]
public class BoatController : MonoBehaviour {
 
}
