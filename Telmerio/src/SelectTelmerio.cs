using UnityEngine;

/// <summary>
/// Holds only an id; this file does not show what reads it.
/// </summary>
public class SelectTelmerio : MonoBehaviour{

	public long id;
}
