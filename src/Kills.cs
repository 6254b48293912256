using UnityEngine;

/// <summary>
/// The scene's kill counter; each EnemyController adds one when it dies.
/// </summary>
public class Kills : MonoBehaviour {
	public int _Kills;
}
