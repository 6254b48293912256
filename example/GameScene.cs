/*
 * Builds the player, weapon models, HUD objects, twenty enemies and a death trigger as plain
 * engine objects, wires them into PlayerController and its helpers, then drives the scene one
 * typed line at a time. The constructor has to run first: it clears the shared Host state, creates
 * everything and runs one frame, so that every component has had Awake and Start. Run turns a line
 * into joystick, touch, wait or button input and advances frames through Host. State then reads
 * the player, enemy, physics and playback state back into one line.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The game scene, built in code as the editor would build it, played from typed lines. Art is blank:
/// clips with a length, empty sprites.
/// </summary>
public class GameScene {
	public PlayerController Player;
	/// <summary>
	/// The constructor fills this, with index i holding the object named "enemy" + i; State counts
	/// the chasing enemies from it.
	/// </summary>
	public EnemyController[] Enemies = new EnemyController[20];
	public Kills Kills;
	/// <summary>
	/// A typed line can call only these PlayerController methods. Run looks each one up by name
	/// with reflection, so each must be public.
	/// </summary>
	static readonly string[] Buttons = { "ShotFire", "ShotFireStop", "Jump", "VibOnOffGuns", "EnableGuns", "ButStels", "ClickDownRightJoysik", "ClickUpRightJoysik" };

	public GameScene() {
		// Host keeps the scene, touches, contacts and clock in static lists, so clearing first
		// keeps objects from an earlier scene out of this one's frames.
		Host.Clear();
		GameObject body = new GameObject("Player") { tag = "Player" };
		body.AddComponent<Rigidbody>();
		// The camera sits 1.75 above the body's origin, level with the enemies' Head spheres at y
		// 1.75.
		GameObject cam = Make("Camera", body, 0, 1.75f, 0);
		cam.AddComponent<Camera>();
		SimpleSmoothMouseLook look = cam.AddComponent<SimpleSmoothMouseLook>();
		look.characterBody = body;
		Kills = new GameObject("Kills").AddComponent<Kills>();
		PlayerController p = Player = body.AddComponent<PlayerController>();
		// The sphere is centred 1 above the feet with radius 1, so it contains the camera point at
		// 1.75; Raycast skips a sphere that holds the ray's origin, so State never reports the
		// player's own body.
		p._SphereCollider = Sphere(body, 1, 1, false);
		p._MainCamera = cam;
		p.RayObject = Make("RayObject", cam, 0, 0, 0);
		p._SimpleSmoothMouseLook = look;
		p._Kills = Kills;
		p.TagHips = "Hips";
		p.TagFoot = "Foot";
		p.TagSpine = "Spine";
		p.TagHead = "Head";
		p.SpeedMove = 0.05f;
		p.JumpForce = 300;
		p.ForceShiriken = 1000;

		// Weapon puts each model 0.3 in front of the camera. Only the pistol starts active, which
		// State shows as "model Gun".
		p.Gun = Weapon("Gun", cam, true, out p.AnimationPistol, out p.AudioSourcePistol);
		p.AnimatorPistol = p.Gun.AddComponent<Animator>();
		p.MusFlashPist1 = p.Gun.AddComponent<MeshRenderer>();
		p.MusFlashPist2 = p.Gun.AddComponent<MeshRenderer>();
		// A clip's length is how long Play keeps isPlaying true: 0.3 s is 15 frames of 0.02 s.
		p.AnimPistol = Clip<AnimationClip>("pistolShot", 0.3f);
		p.clipShootPistol = Clip<AudioClip>("pistolSound", 0.3f);
		p.M16 = Weapon("M16", cam, false, out p.AnimationM16, out p.AudioSourceM16);
		p.MusFlashM161 = p.M16.AddComponent<MeshRenderer>();
		p.MusFlashM162 = p.M16.AddComponent<MeshRenderer>();
		p.Anim16 = Clip<AnimationClip>("m16Shot", 1);
		p.clipM16 = Clip<AudioClip>("m16Sound", 0.1f);
		p.ShotGun = Weapon("ShotGun", cam, false, out p.AnimationDrob, out p.AudioSourceDrob);
		p.AnimDrob = Clip<AnimationClip>("shotgunShot", 0.8f);
		p.clipDrob = Clip<AudioClip>("shotgunSound", 0.8f);
		p.Catana = Weapon("Catana", cam, false, out p.AnimationCatana, out p.AudioSourceCatana);
		p.animCatana = Clip<AnimationClip>("katanaSwing", 0.5f);
		p.clipCatana = Clip<AudioClip>("katanaSound", 0.5f);
		p.Bow = Weapon("Bow", cam, false, out Animation bowAnimation, out AudioSource bowAudio);
		Bow bow = p._Bow = p.Bow.AddComponent<Bow>();
		bow.AnimationBow = bowAnimation;
		bow._AudioSource = bowAudio;
		bow.animBow = Clip<AnimationClip>("bowShot", 0.6f);
		bow.clipBow = Clip<AudioClip>("bowSound", 0.6f);
		// Projectile takes the prefab out of the scene, so only copies made by Instantiate move,
		// collide and count as flying in State.
		bow.ArrowPrefab = Projectile("Arrow");
		bow.ForceArrow = 1000;
		p.ShirikenPrefab = Projectile("Star");
		p.DartPrefab = Projectile("Dart");
		p.BloodPrefab = new GameObject("Blood");
		// The prefab is out of the scene like the projectiles; State counts its copies by the name
		// Instantiate gives them, Blood(Clone).
		Host.Prefab(p.BloodPrefab);
		p.AudioSourceShirik = Make("Throw", cam, 0, 0, 0).AddComponent<AudioSource>();
		p.clipShirik = Clip<AudioClip>("throwSound", 0.2f);
		p.AudioSourcePlayer = Make("Steps", body, 0, 0, 0).AddComponent<AudioSource>();
		p.Run = Clip<AudioClip>("run", 0.4f);
		p.clipWalk = Clip<AudioClip>("walk", 0.5f);

		p.TextHP = Make("TextHP", null, 0, 0, 0).AddComponent<Text>();
		p.TextHeadShot = Make("TextHeadShot", null, 0, 0, 0).AddComponent<Text>();
		p.TextHeadShot.gameObject.AddComponent<Animation>();
		p.TextStels = Make("TextStels", null, 0, 0, 0).AddComponent<Text>();
		p.TextStels.gameObject.AddComponent<Animation>();
		p.clipHeadShot = Clip<AnimationClip>("headShot", 1);
		p.StelsImage = Make("StelsImage", null, 0, 0, 0).AddComponent<Image>();
		p.spriteStels1 = new Sprite { name = "stels1" };
		p.spriteStels2 = new Sprite { name = "stels2" };
		p.StelsImage.sprite = p.spriteStels1;
		p.ImageJoyRight = Make("JoyRight", null, 0, 0, 0).AddComponent<Image>();
		// ImageGuns, MenuVin and DeadBlood start inactive; State shows ImageGuns as closed and
		// MenuVin as hidden until something activates them.
		p.ImageGuns = Make("ImageGuns", null, 0, 0, 0, false);
		p.MenuVin = Make("MenuVin", null, 0, 0, 0, false);
		p.textRsult = Make("textRsult", p.MenuVin, 0, 0, 0).AddComponent<Text>();
		p.DeadBlood = Make("DeadBlood", null, 0, 0, 0, false).AddComponent<Animation>();
		p.deadbloodAnim = Clip<AnimationClip>("deadBlood", 1.5f);

		// Twenty enemies on a circle, one every 18 degrees, alternately 15 and 40 units away.
		for(int i = 0; i < 20; i++){
			// For example, i = 5 gives a = 90 degrees and, being odd, d = 40, so enemy5 stands at
			// (40, 0, 0); i = 0 gives (0, 0, 15), straight ahead of the unturned camera.
			float a = i * 18 * MathF.PI / 180, d = i % 2 == 0 ? 15 : 40;
			GameObject e = Make("enemy" + i, null, d * MathF.Sin(a), 0, d * MathF.Cos(a));
			EnemyController ec = Enemies[i] = e.AddComponent<EnemyController>();
			ec._NavMeshAgent = e.AddComponent<NavMeshAgent>();
			ec._Kills = Kills;
			// The marker is a child of its enemy; State prints the name of the marker's parent.
			ec.TolkNap = Make("TolkNap", e, 0, 0, 0);
			// Four tagged hit spheres are stacked from foot to head. Their tags match the Tag
			// fields given to PlayerController and to the projectiles, and each part points back
			// to its enemy.
			Part(ec, "Foot", 0.3f, 0.3f);
			Part(ec, "Hips", 0.9f, 0.3f);
			Part(ec, "Spine", 1.3f, 0.3f);
			Part(ec, "Head", 1.75f, 0.2f);
		}
		// This is a trigger sphere tagged Death, 6 units behind the start. Its centre (0, 0.5, -6)
		// is about 6.02 from the player's sphere centre (0, 1, 0), more than the 1.5 of their
		// summed radii, so the two don't overlap at start.
		Sphere(Make("Death", null, 0, 0, -6), 0.5f, 0.5f, true).gameObject.tag = "Death";
		// One frame runs Awake and Start on every live component before the first State.
		Host.Frame();
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent; with null
	/// they are world coordinates. An inactive object also makes its children inactive in the
	/// hierarchy.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x, float y, float z, bool active = true) {
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent?.transform);
		g.transform.localPosition = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	/// <summary>A weapon model in front of the camera, with its Animation and AudioSource.</summary>
	static GameObject Weapon(string name, GameObject cam, bool active, out Animation animation, out AudioSource audio) {
		GameObject g = Make(name, cam, 0, 0, 0.3f, active);
		animation = g.AddComponent<Animation>();
		audio = g.AddComponent<AudioSource>();
		return g;
	}

	/// <summary>
	/// The collider is returned so a caller can reach its object, as the Death sphere does to set
	/// its tag.
	/// </summary>
	static SphereCollider Sphere(GameObject g, float y, float radius, bool trigger) {
		SphereCollider s = g.AddComponent<SphereCollider>();
		s.center = new Vector3(0, y, 0);
		s.radius = radius;
		s.isTrigger = trigger;
		return s;
	}

	static T Clip<T>(string name, float length) where T : UnityEngine.Clip, new() {
		return new T { name = name, length = length };
	}

	/// <summary>
	/// Each part is its own child object, so a hit reports the part's tag rather than the enemy's.
	/// </summary>
	static void Part(EnemyController ec, string tag, float y, float radius) {
		GameObject g = Make(tag, ec.gameObject, 0, y, 0);
		g.tag = tag;
		Sphere(g, 0, radius, false);
		g.AddComponent<PosredEnemyContrl>()._EnemyController = ec;
	}

	/// <summary>
	/// A projectile uses the same four tag names as PlayerController. Gravity is off, so a copy
	/// flies straight along the force it was given, and its small trigger sphere reports the hits.
	/// </summary>
	static GameObject Projectile(string name) {
		GameObject g = new GameObject(name);
		Shiriken s = g.AddComponent<Shiriken>();
		s.TagHips = "Hips";
		s.TagFoot = "Foot";
		s.TagSpine = "Spine";
		s.TagHead = "Head";
		Sphere(g, 0, 0.05f, true);
		g.AddComponent<Rigidbody>().useGravity = false;
		Host.Prefab(g);
		return g;
	}

	/// <summary>Runs one typed line, then at least one frame, and returns the state line.</summary>
	public string Run(string line) {
		// Empty entries are dropped, so repeated spaces do no harm; a line of only spaces leaves w
		// empty, and w[0] throws IndexOutOfRangeException.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		if(w[0] == "joy"){
			// Number parses with the invariant culture, so "0.5" works in any locale.
			Player.ImageJoyRight.rectTransform.anchoredPosition = new Vector2(Number(w[1]), Number(w[2]));
		} else if(w[0] == "touch"){
			// Three quarters across the screen is x = 960 of 1280, in the right half that
			// SimpleSmoothMouseLook reads.
			Vector2 at = new Vector2(Screen.width * 0.75f, Screen.height / 2f);
			// Each phase gets its own frame, and the touch is removed after it, so the drag's
			// delta is applied in the Moved frame only. For example, "touch 10 0" turns the body
			// 10 degrees of yaw at sensitivity 1. The frame loop below then adds a fourth frame.
			foreach(TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended }){
				Vector2 delta = phase == TouchPhase.Moved ? new Vector2(Number(w[1]), Number(w[2])) : new Vector2(0, 0);
				Host.touches.Add(new Touch { phase = phase, position = at, deltaPosition = delta });
				Host.Frame();
				Host.touches.Clear();
			}
		} else if(w[0] == "wait"){
			// "wait N" runs N frames instead of one; 0 or a negative number runs none and only
			// reads the state.
			frames = int.Parse(w[1]);
		} else if(Buttons.Contains(w[0])){
			// The words after the name become int arguments, so "Jump" calls Jump() with none, and
			// a wrong count throws TargetParameterCountException.
			typeof(PlayerController).GetMethod(w[0]).Invoke(Player, w.Skip(1).Select(a => (object)int.Parse(a)).ToArray());
		} else {
			throw new ArgumentException("unknown line: " + line);
		}
		for(int i = 0; i < frames; i++){
			Host.Frame();
		}
		return State();
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>What a player would see: one line.</summary>
	public string State() {
		PlayerController p = Player;
		string ray = "-";
		RaycastHit h;
		// A hit on an enemy part names the enemy, the part's tag, the enemy's HP and the object
		// that holds its marker; any other hit names the object it struck.
		if(Physics.Raycast(p.RayObject.transform.position, p.RayObject.transform.forward, out h)){
			PosredEnemyContrl part = h.collider.GetComponent<PosredEnemyContrl>();
			ray = part ? part._EnemyController.gameObject.name + "." + h.collider.gameObject.tag + " HP " + part._EnemyController.HP
				+ " marker on " + part._EnemyController.TolkNap.transform.parent.gameObject.name : h.collider.gameObject.name;
		}
		// The active models are listed in this order, or "none" when no model is active.
		GameObject[] models = { p.Gun, p.M16, p.Bow, p.Catana, p.ShotGun };
		// This lists every scene object whose Animation or AudioSource is still within its clip's
		// length, as name:clip. Prefabs are not in Host.scene, so they never appear.
		var playing = Host.scene.SelectMany(g => g.GetComponent<Animation>() is Animation a && a.isPlaying ? new[] { g.name + ":" + a.clip?.name } : new string[0])
			.Concat(Host.scene.SelectMany(g => g.GetComponent<AudioSource>() is AudioSource s && s.isPlaying ? new[] { g.name + ":" + s.clip?.name } : new string[0]));
		// eulerAngles gives 0 to 360, so a pitch above 180 is shown as negative: 350 reads as -10.
		Vector3 pos = p.transform.position, view = p._MainCamera.transform.eulerAngles;
		// The invariant culture keeps the decimal point a dot. "chasing" counts alerted enemies
		// that are still alive, "flying" counts live Shiriken copies, and "coins" is read from
		// PlayerPrefs.
		return string.Format(CultureInfo.InvariantCulture,
			"HP {0} | pos {1:0.00} {2:0.00} {3:0.00} | yaw {4:0.0} pitch {5:0.0} | TypeGun {6} model {7} picker {8} | Stels {9} sprite {10} | AutoNavodka {11} | ray {12} | kills {13} chasing {14} | blood {15} flying {16} | playing {17} | timeScale {18} | MenuVin {19} \"{20}\" | coins {21}",
			p.TextHP.text, pos.x, pos.y, pos.z, view.y, view.x > 180 ? view.x - 360 : view.x, p.TypeGun,
			string.Join(",", models.Where(m => m.activeSelf).Select(m => m.name).DefaultIfEmpty("none")), p.ImageGuns.activeSelf ? "open" : "closed",
			p.Stels, p.StelsImage.sprite.name, p.AutoNavodka, ray, Kills._Kills, Enemies.Count(e => e.GoNavMesh == 1 && e.HP > 0),
			Host.scene.Count(g => g.name == "Blood(Clone)"), Host.scene.Count(g => g.GetComponent<Shiriken>() != null),
			string.Join(",", playing.DefaultIfEmpty("-")), Time.timeScale, p.MenuVin.activeSelf ? "shown" : "hidden",
			p.textRsult.text?.Replace("\n", " / "), PlayerPrefs.GetInt("Coins"));
	}
}
