/*
 * Drives the first-person player from touch controls. Each frame, Update moves the body by the
 * on-screen joystick knob, runs the automatic M16, the jump cooldown, the win and death sequences,
 * and looks for an aim-lock target under the crosshair; LateUpdate then turns camera and body
 * toward that target. UI buttons call ShotFire, ShotFireStop, Jump, EnableGuns, ButStels and the
 * joystick handlers, which set flags or fire at once. FireRayCast is the hit-scan that the pistol,
 * shotgun and M16 share, and it damages enemies through the PosredEnemyContrl on each body part it
 * hits. Both the kill goal and death add the kill count to the saved "Coins" value once.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerController : MonoBehaviour {
	public int HP = 100;
	public float SpeedMove;
	public float SpeedRotat;
	public Animator AnimatorPistol;
	public Animation AnimationCatana;
	public Animation DeadBlood;
	public Animation AnimationPistol;
	public Animation AnimationM16;
	public Animation AnimationDrob;
	public AnimationClip animCatana;
	public AnimationClip deadbloodAnim;
	public AnimationClip AnimPistol;
	public AnimationClip Anim16;
	public AnimationClip AnimDrob;
	public int FireShot;
	public int _Jump;
	public AudioSource AudioSourcePistol;
	public AudioSource AudioSourceShirik;
	public AudioSource AudioSourceCatana;
	public AudioSource AudioSourceM16;
	public AudioSource AudioSourceDrob;
	public AudioClip clipShootPistol;
	public AudioClip clipShirik;
	public AudioClip clipCatana;
	public AudioClip clipM16;
	public AudioClip clipDrob;
	public AnimatorStateInfo ASIPistol;
	public string TagHips;
	public string TagFoot;
	public string TagSpine;
	public string TagHead;
	public RaycastHit hit;
	public RaycastHit hitNav;
	public GameObject RayObject;
	public GameObject ShirikenPrefab;
	public GameObject DartPrefab;
	public GameObject _MainCamera;
	public SphereCollider _SphereCollider;
	public float JumpForce;
	public float tm2;
	public float ForceShiriken;
	public Image ImageJoyRight;
	public Image ImageJoyLeft;
	public float MaxRotUp;
	public float MaxRotDown;
	private Vector2 _smoothMouse;
	private Vector2 _mouseAbsolute;
	public Vector2 targetDirection;
	public Vector2 targetCharacterDirection;
	/// <summary>
	/// Weapon selector set by EnableGuns. In ShotFire, 0 is the pistol, 1 the shuriken, 2 the
	/// Catana, 3 the bow, 4 the dart, 5 the automatic M16 and 7 the shotgun; FireRayCast gives
	/// damage only for 0, 5 and 7.
	/// </summary>
	public int TypeGun;
	public GameObject PosRotGunPistol;
	public GameObject Gun;
	public GameObject M16;
	public GameObject Bow;
	public GameObject PosRotCatana;
	public GameObject Catana;
	public GameObject ShotGun;
	public GameObject ImageGuns;
	public Text TextHP;
	public Text TextHeadShot;
	public Text TextStels;
	public AnimationClip clipHeadShot;
	public Kills _Kills;
	/// <summary>
	/// Once-only guard for the death animation; stopStartVid does the same for the death ad, and
	/// timeVideo counts the seconds since death.
	/// </summary>
	private int death;
	private float timeVideo;
	private float tmM16;
	private int stopStartVid;
	/// <summary>
	/// 1 while the M16 trigger is held; ShotFire sets it, and ShotFireStop or EnableGuns clears it.
	/// </summary>
	private int M16Fire;
	/// <summary>
	/// Aim-lock state. 0 searches for a target under the crosshair. 1 keeps camera and body turned
	/// toward GameObjectNavod. 2 means the player broke the lock, and no new lock is taken until
	/// the crosshair leaves every body part and the state drops back to 0.
	/// </summary>
	public int AutoNavodka;
	public int ClickJoyRight;
	public int ClickJoyLeft;
	public GameObject GameObjectNavod;
	public Bow _Bow;
	public MeshRenderer MusFlashPist1;
	public MeshRenderer MusFlashPist2;
	public MeshRenderer MusFlashM161;
	public MeshRenderer MusFlashM162;
	public GameObject BloodPrefab;
	public GameObject MenuVin;
	public int Coins;
	public int BlockJoy;
	public int BlockJoy2;
	public Text textRsult;
	public SimpleSmoothMouseLook _SimpleSmoothMouseLook;
	/// <summary>
	/// Stealth flag toggled by ButStels; 1 halves movement speed, plays clipWalk instead of Run,
	/// and sends hit feedback to TextStels instead of TextHeadShot.
	/// </summary>
	public int Stels;
	public Image StelsImage;
	public Sprite spriteStels1;
	public Sprite spriteStels2;
	public AudioSource AudioSourcePlayer;
	public AudioClip clipWalk;
	public AudioClip Run;
	public Vector2 sensitivity = new Vector2(2, 2);
	public Vector2 smoothing = new Vector2(3, 3);
	public Vector2 clampInDegrees = new Vector2(360, 180);
	void Start()
	{
		targetDirection = transform.localRotation.eulerAngles;
	}
    /// <summary>
    /// Runs after Update, so the turn toward the locked target uses the position and lock choice
    /// from this frame's movement.
    /// </summary>
    void LateUpdate () {
		if(AutoNavodka == 1){
			// Locks only while the target's enemy is alive; a dead target drops the state to 0 so
			// Update can pick a new one. The component lookup relies on the check made when the
			// lock was taken.
			if(GameObjectNavod.GetComponent<PosredEnemyContrl>()._EnemyController.HP > 0){
				_MainCamera.transform.rotation = Quaternion.LookRotation(GameObjectNavod.transform.position - _MainCamera.transform.position);
				// The body copies only the camera's yaw and keeps its own pitch and roll, so
				// aiming up or down at a target does not tilt the body.
				transform.rotation = Quaternion.Euler(transform.eulerAngles.x,_MainCamera.transform.eulerAngles.y,transform.eulerAngles.z);
			} else {
				AutoNavodka = 0;
				ClickJoyRight = 0;
			}
		// These break-lock checks sit inside the state-1 block, so a right-joystick click or a new
		// touch matters only while locked; state 2 then stops Update from locking again.
		if(ClickJoyRight == 1){
			AutoNavodka = 2;
			ClickJoyRight = 0;
		}
		if(Input.touchCount > 0){
		// Reads the touch chosen by _SimpleSmoothMouseLook.numTouch; a touch that has just begun
		// counts as taking manual aim.
		if(Input.GetTouch(_SimpleSmoothMouseLook.numTouch).phase == TouchPhase.Began){
            AutoNavodka = 2;
		}
		}
		}
	}
	void Update () {
		// Automatic fire. Whenever the M16 animation is idle, a shot fires and the animation
		// restarts, and separately a shot fires each time tmM16 passes 0.1 s. Example: at
		// deltaTime 0.03 the timer reads 0.09 after three frames and 0.12 after four, so the timed
		// shot lands every fourth frame.
		if(M16Fire == 1){
			if(!AnimationM16.isPlaying){
				AudioSourceM16.clip = clipM16;
				AudioSourceM16.Play();
				MusFlashM161.enabled = true;
				MusFlashM162.enabled = true;
				FireRayCast();
				AnimationM16.clip = Anim16;
				AnimationM16.Play();
			}
		tmM16 += Time.deltaTime;
		if(tmM16 > 0.1f){
				AudioSourceM16.clip = clipM16;
				AudioSourceM16.Play();
				MusFlashM161.enabled = true;
				MusFlashM162.enabled = true;
				FireRayCast();
		tmM16 = 0;
		}
		}
		// Win at 20 kills. The MenuVin check lets the ad, the result text and the coin award run
		// only on the first such frame, because the menu stays active after that. Example: 23
		// kills adds 23 to the saved coins.
		if(_Kills._Kills >= 20){
			if(!MenuVin.activeSelf){
				AppodealAds.Unity.Api.Appodeal.show(1);
			textRsult.text = "KILL -"+_Kills._Kills+"\nCOINS +"+_Kills._Kills;
			int coin =  PlayerPrefs.GetInt("Coins");
			coin += _Kills._Kills;
			PlayerPrefs.SetInt("Coins", coin);
			}
			MenuVin.SetActive(true);
		}
		// HP is clamped at 0 so the display never shows a negative value. After death, once more
		// than 3 s have passed and the blood animation has ended, coins are awarded once and
		// Time.timeScale 0 freezes the game; this also blocks ShotFire, Jump and VibOnOffGuns,
		// which all require timeScale 1.
		if(HP <= 0){
			HP = 0;
			if(death == 0){
				DeadBlood.gameObject.SetActive(true);
				DeadBlood.clip = deadbloodAnim;
				DeadBlood.Play();
				death = 1;
			}
			if(death == 1){
				if(stopStartVid == 0){
				AppodealAds.Unity.Api.Appodeal.show(1);
				stopStartVid = 1;
				}
				timeVideo += Time.deltaTime;
				if(timeVideo > 3 && !DeadBlood.isPlaying){
					if(!MenuVin.activeSelf){
						textRsult.text = "KILL -"+_Kills._Kills+"\nCOINS +"+_Kills._Kills;
			int coin =  PlayerPrefs.GetInt("Coins");
			coin += _Kills._Kills;
			PlayerPrefs.SetInt("Coins", coin);
					}
					MenuVin.SetActive(true);
					Time.timeScale = 0;
				}
			}	
		}
		TextHP.text = HP.ToString();
		// Jump cooldown: after Jump sets _Jump, tm2 counts 2 seconds before another jump is
		// allowed.
		if(_Jump == 1){
		tm2 += Time.deltaTime;
		if(tm2 >= 2){
			_Jump = 0;
			tm2 = 0;
		}
		}
		// Movement, footstep sound and the aim-lock search run only while the player is alive.
		if(HP > 0){
		ASIPistol = AnimatorPistol.GetCurrentAnimatorStateInfo(0);	
		if(Stels == 0){
		// The knob's anchored offset is used directly as input, so speed grows with how far the
		// knob is pushed. Example: offset y 50, SpeedMove 0.1 and deltaTime 0.02 move the body 0.1
		// units forward; in stealth the same input gives 0.05.
		transform.position += transform.forward*ImageJoyRight.rectTransform.anchoredPosition.y*SpeedMove*Time.deltaTime;
		transform.position +=  transform.right*ImageJoyRight.rectTransform.anchoredPosition.x*SpeedMove*Time.deltaTime;
			// A clip is assigned only when the source is idle, so after a stealth toggle the old
			// footstep clip finishes before the new one starts.
			if(ClickJoyLeft == 1){
				if(!AudioSourcePlayer.isPlaying){
					AudioSourcePlayer.clip = Run;
					AudioSourcePlayer.Play();
				}
			} else {
				AudioSourcePlayer.clip = null;
				AudioSourcePlayer.Stop();
			}
		}
		if(Stels == 1){
		transform.position += transform.forward*ImageJoyRight.rectTransform.anchoredPosition.y*(SpeedMove/2)*Time.deltaTime;
		transform.position +=  transform.right*ImageJoyRight.rectTransform.anchoredPosition.x*(SpeedMove/2)*Time.deltaTime;
			if(ClickJoyLeft == 1){
				if(!AudioSourcePlayer.isPlaying){
					AudioSourcePlayer.clip = clipWalk;
					AudioSourcePlayer.Play();
				}
			} else {
				AudioSourcePlayer.clip = null;
				AudioSourcePlayer.Stop();
			}
		}
		// Casts from RayObject along its forward. Only state 0 takes a lock, and only on a body
		// part whose enemy is alive. Hitting nothing, or something that is not a body part, puts
		// state 2 back to 0, which allows locking again.
		if(AutoNavodka == 0 || AutoNavodka == 2){
		if(Physics.Raycast (RayObject.transform.position, RayObject.transform.forward,out hitNav)){
		if(hitNav.collider){
		if(hitNav.transform.gameObject.tag == TagHips || 
		hitNav.transform.gameObject.tag == TagFoot ||
		hitNav.transform.gameObject.tag == TagSpine ||
		hitNav.transform.gameObject.tag == TagHead){
			
		if(AutoNavodka == 0){
			GameObjectNavod = hitNav.transform.gameObject;
			// The component is checked here because LateUpdate reads it from GameObjectNavod
			// without checking.
			if(GameObjectNavod.GetComponent<PosredEnemyContrl>() && GameObjectNavod.GetComponent<PosredEnemyContrl>()._EnemyController.HP > 0){
				AutoNavodka = 1;
			}
		}
			
		} else {
			if(AutoNavodka == 2 || AutoNavodka == 1){
				AutoNavodka = 0;
			}
		}	
		} else {
			if(AutoNavodka == 2 || AutoNavodka == 1){
				AutoNavodka = 0;
			}		
		}

		} else {
			if(AutoNavodka == 2 || AutoNavodka == 1){
				AutoNavodka = 0;
			}
		}
		}
		}
  }
	void FixedUpdate()
	{
	// Whatever sets FireShot, the flag lasts at most until the next physics step.
	if(FireShot == 1){
	FireShot = 0;
		}
	}
	/// <summary>
	/// Only the M16 needs stopping, because it is the one weapon that keeps firing after the button
	/// press.
	/// </summary>
	public void ShotFireStop(){
		if(TypeGun == 5){
		AnimationM16.Stop();
		M16Fire = 0;
		tmM16 = 0;
		}
	}
	/// <summary>
	/// Every object tagged with one of the four body-part tags must carry PosredEnemyContrl. Each
	/// body hit spawns BloodPrefab at the hit point and moves the enemy's TolkNap there, facing
	/// back toward RayObject and parented to the part so it follows the body.
	/// </summary>
	public void FireRayCast(){
	if(Physics.Raycast (RayObject.transform.position, RayObject.transform.forward, out hit)) {
		if(hit.collider){
		
		if(hit.transform.gameObject.tag == TagHips){
			Instantiate(BloodPrefab,hit.point,Quaternion.identity);

				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectTolk = hit.transform.gameObject;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.TolkNap.transform.position = hit.point;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.TolkNap.transform.rotation = Quaternion.LookRotation(RayObject.transform.position - hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectTolk.transform.position);
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.TolkNap.transform.SetParent(hit.transform.gameObject.transform);
			// Beyond 27 units, a body shot adds 100 on top of the weapon damage. Within 27 units,
			// the enemy is given the player and its camera and GoNavMesh is set to 1. Example: a
			// pistol hip hit at 30 units takes 130 HP, while at 10 units it takes 30 and alerts
			// the enemy.
			if(hit.distance > 27){
			hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 100;
			if(Stels == 1){
			TextStels.gameObject.GetComponent<Animation>().clip = clipHeadShot;
			TextStels.gameObject.GetComponent<Animation>().Play();	
			}
			} else {
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectPlayer = this.gameObject;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectCamera = this.gameObject.GetComponentInChildren<Camera>().gameObject;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.GoNavMesh = 1;
			}
				// Weapon damage to hips and foot: 30 for type 0, 10 for type 5 and 80 for type 7.
				// The spine takes 40, 15 and 80.
				if(TypeGun == 0){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 30;
				}
				if(TypeGun == 5){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 10;
				}
				if(TypeGun == 7){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 80;
				}
		}

		if(hit.transform.gameObject.tag == TagFoot){
			Instantiate(BloodPrefab,hit.point,Quaternion.identity);
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectTolk = hit.transform.gameObject;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.TolkNap.transform.position = hit.point;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.TolkNap.transform.rotation = Quaternion.LookRotation(RayObject.transform.position - hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectTolk.transform.position);
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.TolkNap.transform.SetParent(hit.transform.gameObject.transform);
			if(hit.distance > 27){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 100;
					if(Stels == 1){
				TextStels.gameObject.GetComponent<Animation>().clip = clipHeadShot;
				TextStels.gameObject.GetComponent<Animation>().Play();	
					}
			} else {
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectPlayer = this.gameObject;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectCamera = this.gameObject.GetComponentInChildren<Camera>().gameObject;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.GoNavMesh = 1;
			}
				if(TypeGun == 0){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 30;
				}
				if(TypeGun == 5){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 10;
				}
				if(TypeGun == 7){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 80;
				}
		}

		if(hit.transform.gameObject.tag == TagSpine){
			Instantiate(BloodPrefab,hit.point,Quaternion.identity);
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectTolk = hit.transform.gameObject;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.TolkNap.transform.position = hit.point;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.TolkNap.transform.rotation = Quaternion.LookRotation(RayObject.transform.position - hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectTolk.transform.position);
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.TolkNap.transform.SetParent(hit.transform.gameObject.transform);
			if(hit.distance > 27){
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 100;
				if(Stels == 1){
				TextStels.gameObject.GetComponent<Animation>().clip = clipHeadShot;
				TextStels.gameObject.GetComponent<Animation>().Play();	
				}
			} else {
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectPlayer = this.gameObject;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectCamera = this.gameObject.GetComponentInChildren<Camera>().gameObject;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.GoNavMesh = 1;
			}
				if(TypeGun == 0){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 40;
				}
				if(TypeGun == 5){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 15;
				}
				if(TypeGun == 7){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 80;
				}
		}
		
		// A head hit takes 100 with every ray weapon at any distance, and it never sets the
		// enemy's alert fields.
		if(hit.transform.gameObject.tag == TagHead){
			Instantiate(BloodPrefab,hit.point,Quaternion.identity);
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectTolk = hit.transform.gameObject;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.TolkNap.transform.position = hit.point;
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.TolkNap.transform.rotation = Quaternion.LookRotation(RayObject.transform.position - hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.ObjectTolk.transform.position);
				hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.TolkNap.transform.SetParent(hit.transform.gameObject.transform);
				if(TypeGun == 0){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 100;
				}
				if(TypeGun == 5){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 100;
				}
				if(TypeGun == 7){
					hit.transform.gameObject.GetComponent<PosredEnemyContrl>()._EnemyController.HP -= 100;
				}
				if(Stels == 0){
				TextHeadShot.gameObject.GetComponent<Animation>().clip = clipHeadShot;
				TextHeadShot.gameObject.GetComponent<Animation>().Play();
				}
				if(Stels == 1){
				TextStels.gameObject.GetComponent<Animation>().clip = clipHeadShot;
				TextStels.gameObject.GetComponent<Animation>().Play();	
				}
				}
		}
		}
	}
	/// <summary>
	/// Every weapon fires only while timeScale is 1. The pistol, Catana and shotgun cannot fire
	/// again until their animation ends, which sets their fire rate; the shuriken and dart spawn
	/// one projectile per call.
	/// </summary>
	public void ShotFire(){
	if(Time.timeScale == 1){	
		
	if(TypeGun == 0){
		if(!AnimationPistol.isPlaying){
		AnimationPistol.clip = AnimPistol;
		AnimationPistol.Play();
		MusFlashPist1.enabled = true	;
		MusFlashPist2.enabled = true;
		AudioSourcePistol.clip = clipShootPistol;
		AudioSourcePistol.Play();
		// The sphere collider is turned off for the raycast so it cannot be what the ray hits, and
		// it is turned back on within the same call.
		_SphereCollider.enabled = false;
		FireRayCast();
		_SphereCollider.enabled = true;
		}
	}

	if(TypeGun == 1){
		AudioSourceShirik.clip = clipShirik;
		AudioSourceShirik.Play();
		GameObject go = Instantiate(ShirikenPrefab,RayObject.transform.position,Quaternion.identity);
		go.GetComponent<Rigidbody>().AddForce(RayObject.transform.forward * ForceShiriken);
	}

	if(TypeGun == 2){
		if(!AnimationCatana.isPlaying){
			AudioSourceCatana.clip = clipCatana;
			AudioSourceCatana.Play();
			AnimationCatana.clip = animCatana;
			AnimationCatana.Play();
		}
	}

	// Only raises the flag; Update does the actual M16 firing.
	if(TypeGun == 5){
		M16Fire = 1;
	}

	if(TypeGun == 7){
		if(!AnimationDrob.isPlaying){
			AudioSourceDrob.clip = clipDrob;
			AudioSourceDrob.Play();
			FireRayCast();
			AnimationDrob.clip = AnimDrob;
			AnimationDrob.Play();
		}
	}

	if(TypeGun == 3){
		_Bow.FireBow();
	}
	
	if(TypeGun == 4){
			AudioSourceShirik.clip = clipShirik;
			AudioSourceShirik.Play();
			// The dart is briefly parented to RayObject so the offset and zero rotation are set in
			// RayObject's space. It is then unparented so it flies free in that pose before the
			// push along its own forward.
			GameObject go = Instantiate(DartPrefab,RayObject.transform.position,Quaternion.identity);
			go.transform.SetParent(RayObject.transform);
			go.transform.localPosition = new Vector3(-0.003199905f,0.002799988f,-0.4401993f);
			go.transform.localRotation = Quaternion.Euler(0,0,0);
			go.transform.SetParent(null);
			go.GetComponent<Rigidbody>().AddForce(go.transform.forward * ForceShiriken);
		}
	}
	}
	public void Jump(){
		if(Time.timeScale == 1 && _Jump == 0){
			GetComponent<Rigidbody>().AddForce(Vector3.up*JumpForce);
			_Jump = 1;
		}
	}
	public void VibOnOffGuns(){
		// The local vib flag stops the second check from hiding the menu that the first check just
		// opened in the same call.
		if(Time.timeScale == 1){
		int vib = 0;
		if(!ImageGuns.activeSelf){
			ImageGuns.SetActive(true);
			vib = 1;
		}
		if(vib == 0 && ImageGuns.activeSelf){
			ImageGuns.SetActive(false);
		}
		}
	}
	/// <summary>
	/// Clears the clips and the M16 fire state so nothing from the old weapon keeps playing, and
	/// hides every model before showing the chosen one. Types 5 and 6 both show the M16, and types
	/// 1 and 4 show no model.
	/// </summary>
	public void EnableGuns(int typeGun){
			AnimationM16.clip = null;
			AudioSourceM16.clip = null;
			AnimationPistol.clip = null;
			AudioSourcePistol.clip = null;
			_Bow.AnimationBow.clip = null;
			_Bow._AudioSource.clip = null;
			M16Fire = 0;
			tmM16 = 0;
			Catana.SetActive(false);
			Gun.SetActive(false);
			M16.SetActive(false);
			Bow.SetActive(false);
			ShotGun.SetActive(false);
			if(typeGun == 0){
				if(!Gun.activeSelf){
					Gun.SetActive(true);
				}
			}
			if(typeGun == 2){
				Catana.SetActive(true);
			}
			if(typeGun == 3){
				Bow.SetActive(true);
			}
			if(typeGun == 5){
				M16.SetActive(true);
			}
			if(typeGun == 6){
				M16.SetActive(true);
			}
			if(typeGun == 7){
				ShotGun.SetActive(true);
			}

		TypeGun = typeGun;
		ImageGuns.SetActive(false);	
	}
	void OnTriggerEnter(Collider other)
	{
		// Setting HP to 0 starts the death sequence on the next Update.
		if(other.gameObject.tag == "Death"){
			HP = 0;
		}
	}
	public void ClickDownRightJoysik(){
		// While BlockJoy is nonzero, pressing the stick does not start the footstep sound.
		if(BlockJoy == 0){
		ClickJoyLeft = 1;
		}
	}
	public void ClickUpRightJoysik(){
		ClickJoyLeft = 0;
	}
	public void ButStels(){
		// The local stels flag stops the second check from undoing the switch to stealth that the
		// first check just made.
		int stels = 0;
		if(Stels == 0){
		StelsImage.sprite = spriteStels2;
		stels = 1;
		Stels = 1;
		}
		if(stels == 0 && Stels == 1){
			StelsImage.sprite = spriteStels1;
			Stels = 0;
		}
	}
}
