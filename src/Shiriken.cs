/*
 * A thrown projectile that destroys itself after 5 seconds or on its first enemy body-part
 * trigger. A hip hit takes 40 HP and alerts the enemy toward the Player-tagged object, a foot
 * takes 40 and a spine 45, and a head takes 100 and plays the headshot text that matches the
 * player's stealth state.
 */
using UnityEngine.UI;
using UnityEngine;

public class Shiriken : MonoBehaviour {
	public string TagHips;
	public string TagFoot;
	public string TagSpine;
	public string TagHead;
	/// <summary>
	/// Seconds alive; the object is destroyed once this passes 5.
	/// </summary>
	public float tm;
	// Set on the first body-part hit: Destroy waits for the frame's end, and the parts this star
	// touches in the same step must not be hit too.
	private int hit;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		tm += Time.deltaTime;
		if(tm > 5){
			Destroy(this.gameObject);
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if(hit == 1){
			return;
		}
		// Every body-part tagged collider must carry PosredEnemyContrl. Only the hips branch gives
		// the enemy the player, its camera and GoNavMesh 1; foot and spine hits only subtract HP.
		if(other.gameObject.tag == TagHips){
			other.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 40;
			other.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectPlayer = GameObject.FindGameObjectWithTag("Player");
			other.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectCamera = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Camera>().gameObject;
			other.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.GoNavMesh = 1;
				Destroy(this.gameObject);
			hit = 1;
		}

		if(other.gameObject.tag == TagFoot){
			other.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 40;
			Destroy(this.gameObject);
			hit = 1;
		}

		if(other.gameObject.tag == TagSpine){
			other.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 45;
			Destroy(this.gameObject);
			hit = 1;
		}
		
		if(other.gameObject.tag == TagHead){
			other.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 100;
			// Head hits need a Player-tagged object with PlayerController, whose Stels picks
			// TextHeadShot or TextStels for the feedback.
			if(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().Stels == 0){
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().TextHeadShot.gameObject.GetComponent<Animation>().clip = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().clipHeadShot;
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().TextHeadShot.gameObject.GetComponent<Animation>().Play();
			}
			if(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().Stels == 1){
				GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().TextStels.gameObject.GetComponent<Animation>().clip = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().clipHeadShot;
				GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().TextStels.gameObject.GetComponent<Animation>().Play();	
			}
				Destroy(this.gameObject);
			hit = 1;
		}
	}
}
