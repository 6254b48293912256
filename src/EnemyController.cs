using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Enemy: once alerted (GoNavMesh 1) it heads for the player; when its HP runs out it counts one
/// kill and stops.
/// </summary>
public class EnemyController : MonoBehaviour {
	public int HP = 100;
	public GameObject ObjectPlayer;
	public GameObject ObjectCamera;
	public GameObject ObjectTolk;
	public GameObject TolkNap;
	public int GoNavMesh;
	public NavMeshAgent _NavMeshAgent;
	public Kills _Kills;
	private int death;
	void Update () {
		if(HP <= 0){
			// death latches so the kill is counted once.
			if(death == 0){
				_Kills._Kills += 1;
				_NavMeshAgent.SetDestination(transform.position);
				death = 1;
			}
		} else if(GoNavMesh == 1){
			_NavMeshAgent.SetDestination(ObjectPlayer.transform.position);
		}
	}
}
