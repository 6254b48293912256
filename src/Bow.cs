using UnityEngine;

/// <summary>
/// The bow: one shot per animation, launching a copy of the arrow along the bow's forward.
/// </summary>
public class Bow : MonoBehaviour {
	public Animation AnimationBow;
	public AudioSource _AudioSource;
	public AnimationClip animBow;
	public AudioClip clipBow;
	public GameObject ArrowPrefab;
	public float ForceArrow;
	public void FireBow(){
		if(!AnimationBow.isPlaying){
			// EnableGuns clears both clips, so they are set again before playing.
			_AudioSource.clip = clipBow;
			_AudioSource.Play();
			AnimationBow.clip = animBow;
			AnimationBow.Play();
			GameObject go = Instantiate(ArrowPrefab,transform.position,transform.rotation);
			go.GetComponent<Rigidbody>().AddForce(transform.forward * ForceArrow);
		}
	}
}
