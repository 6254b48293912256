using UnityEngine;

/// <summary>
/// Sits on each enemy body-part collider and links it to the owning EnemyController.
/// </summary>
public class PosredEnemyContrl : MonoBehaviour {
public EnemyController _EnemyController;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
