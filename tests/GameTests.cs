/*
 * Tests drive a GameScene by feeding it text commands (touches, joystick moves, button names and
 * waits) and check the player, the enemies and the objects in Host.scene. Each test's constructor
 * sends console output to a buffer, so ad requests can be counted, and points PlayerPrefs at an
 * empty temp file that Dispose deletes. A test that needs a fresh scene replaces g, while the
 * buffer and the prefs file carry over. The tests run one at a time because they change
 * Console.Out and PlayerPrefs.path, which are shared for the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game scene of the start, played with the lines a player types.</summary>
public class GameTests : IDisposable {
	/// <summary>
	/// P and the other helpers read this field on each use, so once a test assigns a new GameScene,
	/// they follow that new scene.
	/// </summary>
	GameScene g;
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// Console.Out is saved before the constructor replaces it, so Dispose can put it back.
	/// </summary>
	readonly TextWriter console = Console.Out;

	public GameTests() {
		// Coins saved by a scene go to this file, which is empty at the start of each test. It has
		// to be set before the scene is built.
		PlayerPrefs.path = Path.GetTempFileName();
		Console.SetOut(output);
		g = new GameScene();
	}

	public void Dispose() {
		Console.SetOut(console);
		File.Delete(PlayerPrefs.path);
	}

	PlayerController P { get { return g.Player; } }
	/// <summary>
	/// Counts every ad request in the buffer since the test began, so requests made in earlier
	/// scenes of the same test are included.
	/// </summary>
	int Ads { get { return Regex.Matches(output.ToString(), "an ad was asked").Count; } }
	/// <summary>
	/// The bow test expects this to return 1 after one arrow is shot, so arrows carry a Shiriken
	/// component too.
	/// </summary>
	int Flying { get { return Host.scene.Count(o => o.GetComponent<Shiriken>() != null); } }
	static bool Playing(Component c) { return c.GetComponent<Animation>().isPlaying; }

	void Run(params string[] lines) {
		foreach(string line in lines){
			g.Run(line);
		}
	}

	/// <summary>One look touch that turns the centre ray onto an enemy's part.</summary>
	void Aim(int enemy, string part) {
		// Touch units turn the view one degree each: "touch 9 -5" gives a yaw of 9 and a pitch of
		// 5.
		Transform cam = P._MainCamera.transform;
		// Finds the child of that enemy tagged with the part name. First throws if there is none.
		GameObject target = Host.scene.First(o => o.tag == part && o.transform.parent == g.Enemies[enemy].transform);
		Vector3 d = target.transform.position - cam.position, now = cam.eulerAngles;
		// Atan2(x, z) makes +z a yaw of 0. Pitch is negated because a positive x rotation looks
		// down. For d=(15,0,15) the yaw is 45.
		float yaw = MathF.Atan2(d.x, d.z) * 180 / MathF.PI, pitch = -MathF.Asin(d.y / d.magnitude) * 180 / MathF.PI;
		// Invariant formatting keeps '.' as the decimal mark whatever the culture. The vertical
		// delta is negated to match how touches map to pitch.
		Run(FormattableString.Invariant($"touch {Angle(yaw - now.y)} {-Angle(pitch - now.x)}"));
	}

	/// <summary>
	/// Wraps a value into [-180,180) so the turn takes the short way. For example, 350 becomes -10
	/// and -190 becomes 170. Adding 540 keeps the operand positive for values above -540.
	/// </summary>
	static float Angle(float a) { return ((a % 360) + 540) % 360 - 180; }

	[Fact]
	public void JoystickMovesAlongForwardAndRightAndPlaysSteps() {
		// Nine waits on the joystick move the player 1.0. After the same nine waits in stealth,
		// the player has moved only 0.5 more.
		Run("joy 0 100", "wait 9");
		Assert.Equal(1.0f, P.transform.position.z, 3);
		Run("ButStels", "wait 9");
		Assert.Equal(1.5f, P.transform.position.z, 3);
		Run("joy 100 0", "wait 9");
		Assert.Equal(0.5f, P.transform.position.x, 3);
		Run("ClickDownRightJoysik");
		Assert.True(P.AudioSourcePlayer.isPlaying);
		Assert.Same(P.clipWalk, P.AudioSourcePlayer.clip);
		// The second ButStels ends stealth, and thirty waits later the step sound has switched to
		// the running clip.
		Run("ButStels", "wait 30");
		Assert.Same(P.Run, P.AudioSourcePlayer.clip);
		Run("ClickUpRightJoysik");
		Assert.False(P.AudioSourcePlayer.isPlaying);
		// With BlockJoy set, pressing the joystick starts no step sound.
		P.BlockJoy = 1;
		Run("ClickDownRightJoysik");
		Assert.False(P.AudioSourcePlayer.isPlaying);
	}

	[Fact]
	public void StealthButtonFlipsStelsAndSprite() {
		Run("ButStels");
		Assert.Equal(1, P.Stels);
		Assert.Same(P.spriteStels2, P.StelsImage.sprite);
		Run("ButStels");
		Assert.Equal(0, P.Stels);
		Assert.Same(P.spriteStels1, P.StelsImage.sprite);
	}

	[Fact]
	public void WeaponPickerShowsOnlyTheChosenModel() {
		Run("VibOnOffGuns");
		Assert.True(P.ImageGuns.activeSelf);
		Run("VibOnOffGuns");
		Assert.False(P.ImageGuns.activeSelf);
		// Choosing weapon 6 closes the picker and leaves the M16 as the only model shown. Weapon 4
		// shows none of the five models.
		Run("VibOnOffGuns", "EnableGuns 6");
		Assert.False(P.ImageGuns.activeSelf);
		Assert.Equal(6, P.TypeGun);
		Assert.Equal(new[] { P.M16 }, new[] { P.Gun, P.M16, P.Bow, P.Catana, P.ShotGun }.Where(m => m.activeSelf));
		Assert.Null(P.AnimationPistol.clip);
		Run("EnableGuns 4");
		Assert.DoesNotContain(new[] { P.Gun, P.M16, P.Bow, P.Catana, P.ShotGun }, m => m.activeSelf);
	}

	[Fact]
	public void HitScanPistolOncePerAnimationAndM16WhileHeld() {
		Aim(0, "Spine");
		// The second ShotFire comes while the first shot's animation is still playing, so it adds
		// no hit: there is only one blood clone.
		Run("ShotFire", "ShotFire");
		EnemyController e = g.Enemies[0];
		Assert.Equal(60, e.HP);
		Assert.Equal(1, e.GoNavMesh);
		Assert.Equal("Spine", e.TolkNap.transform.parent.gameObject.tag);
		Assert.Single(Host.scene, o => o.name == "Blood(Clone)");
		// Held for 49 waits, the M16 makes 9 to 12 hits. Once it is released, no more blood
		// appears.
		Run("EnableGuns 5", "ShotFire", "wait 49");
		int rays = Host.scene.Count(o => o.name == "Blood(Clone)") - 1;
		Assert.InRange(rays, 9, 12);
		Run("ShotFireStop", "wait 20");
		Assert.Equal(rays + 1, Host.scene.Count(o => o.name == "Blood(Clone)"));
	}

	[Fact]
	public void HitScanDamageByPartWeaponAndDistance() {
		// weapon, enemy (even ones are 15 units away, odd ones 40), part, HP left, alerted
		var cases = new (int, int, string, int, int)[] {
			(0, 0, "Foot", 70, 1), (5, 0, "Hips", 90, 1), (5, 0, "Spine", 85, 1),
			(7, 0, "Spine", 20, 1), (0, 1, "Hips", -30, 0), (7, 1, "Head", 0, 0),
		};
		foreach(var (gun, enemy, part, hp, alerted) in cases){
			// Each case gets a new scene, so damage and alerts from earlier cases do not carry
			// over.
			g = new GameScene();
			Run("EnableGuns " + gun);
			Aim(enemy, part);
			Run("ShotFire");
			Assert.Equal((hp, alerted), (g.Enemies[enemy].HP, g.Enemies[enemy].GoNavMesh));
		}
	}

	[Fact]
	public void HeadshotBannerFollowsStealth() {
		// The starting view, with no touch, gives a head shot.
		Run("ShotFire");
		Assert.True(Playing(P.TextHeadShot));
		Assert.False(Playing(P.TextStels));
		g = new GameScene();
		Run("ButStels", "ShotFire");
		Assert.False(Playing(P.TextHeadShot));
		Assert.True(Playing(P.TextStels));
		// A far body shot shows no banner out of stealth and the stealth one in stealth.
		g = new GameScene();
		Aim(1, "Spine");
		Run("ShotFire", "wait 20");
		Assert.False(Playing(P.TextHeadShot) || Playing(P.TextStels));
		Aim(3, "Spine");
		Run("ButStels", "ShotFire");
		Assert.True(Playing(P.TextStels));
		g = new GameScene();
		Run("ButStels", "EnableGuns 1", "ShotFire", "wait 50");
		Assert.False(Playing(P.TextHeadShot));
		Assert.True(Playing(P.TextStels));
	}

	[Fact]
	public void StarAndDartHitOncePerPartThenVanish() {
		// "touch 9 0" turns the view away, so the star misses. It still exists after 230 waits and
		// is gone after 250.
		Run("EnableGuns 1", "touch 9 0", "ShotFire", "wait 230");
		Assert.Equal(1, Flying);
		Run("wait 20");
		Assert.Equal(0, Flying);
		Aim(0, "Head");
		Run("ShotFire", "wait 50");
		Assert.Equal((0, 0), (g.Enemies[0].HP, Flying));
		Run("EnableGuns 4");
		Aim(4, "Foot");
		Run("ShotFire", "wait 50");
		Assert.Equal((60, 0), (g.Enemies[4].HP, g.Enemies[4].GoNavMesh));
		Aim(6, "Spine");
		Run("ShotFire", "wait 50");
		Assert.Equal((55, 0), (g.Enemies[6].HP, g.Enemies[6].GoNavMesh));
		Aim(2, "Hips");
		Run("ShotFire", "wait 50");
		Assert.Equal((60, 1), (g.Enemies[2].HP, g.Enemies[2].GoNavMesh));
		// Aimed between hips and spine, the star enters both in one step and hits once.
		g = new GameScene();
		Run("EnableGuns 1", "touch 0 -2.48", "ShotFire", "wait 50");
		Assert.Equal(60, g.Enemies[0].HP);
	}

	[Fact]
	public void KatanaSwingsOnceAndBowShootsItsArrow() {
		// The second ShotFire, 19 waits into the swing, is ignored. By wait 25 the swing and its
		// sound have ended, so a third ShotFire starts a new swing.
		Run("EnableGuns 2", "ShotFire", "wait 19", "ShotFire", "wait 6");
		Assert.False(P.AnimationCatana.isPlaying);
		Assert.False(P.AudioSourceCatana.isPlaying);
		Run("ShotFire");
		Assert.True(P.AnimationCatana.isPlaying && P.AudioSourceCatana.isPlaying);
		// Two presses on the bow make only one arrow, which kills enemy 0 within 50 waits.
		Run("EnableGuns 3", "ShotFire", "ShotFire");
		Assert.True(P._Bow.AnimationBow.isPlaying && P._Bow._AudioSource.isPlaying);
		Assert.Equal(1, Flying);
		Run("wait 50");
		Assert.Equal(0, g.Enemies[0].HP);
	}

	[Fact]
	public void AimLocksBreaksOnTouchAndDropsOnDeath() {
		// The aim lock starts at 1 and becomes 2 when the view lands on an enemy. A touch turning
		// away sets it to 0.
		Assert.Equal(1, P.AutoNavodka);
		Aim(0, "Spine");
		Assert.Equal(2, P.AutoNavodka);
		Run("touch 9 0");
		Assert.Equal(0, P.AutoNavodka);
		Run("touch 8.8 0");
		Assert.Equal(1, P.AutoNavodka);
		Assert.Equal(18, P._MainCamera.transform.eulerAngles.y, 1);
		Assert.Equal(18, P.transform.eulerAngles.y, 1);
		Run("ShotFire");
		Assert.Equal(0, P.AutoNavodka);
	}

	[Fact]
	public void JumpPushesUpThenWaitsTwoSeconds() {
		// A second Jump 69 waits after the first does nothing, but one at wait 103 lifts the
		// player again.
		Run("Jump", "wait 9");
		Assert.True(P.transform.position.y > 0.5f);
		Run("wait 60", "Jump", "wait 4");
		Assert.Equal(0, P.transform.position.y);
		Run("wait 30", "Jump", "wait 4");
		Assert.True(P.transform.position.y > 0);
	}

	[Fact]
	public void DeathShowsResultOnceAndFreezes() {
		Run("ShotFire", "joy 0 -100", "wait 50");
		Assert.Equal("0", P.TextHP.text);
		Assert.True(P.DeadBlood.gameObject.activeSelf && P.DeadBlood.isPlaying);
		Assert.Equal(1, Ads);
		Run("wait 100");
		Assert.False(P.MenuVin.activeSelf);
		Run("wait 60");
		Assert.True(P.MenuVin.activeSelf);
		Assert.Equal("KILL -1\nCOINS +1", P.textRsult.text);
		Assert.Equal(0, Time.timeScale);
		// After the result menu, setting HP below zero changes nothing: the shown text stays "0",
		// shots and jumps do nothing, and no further ads or coins are counted.
		P.HP = -20;
		Run("ShotFire", "Jump", "wait 10");
		Assert.Equal("0", P.TextHP.text);
		Assert.False(P.AnimationPistol.isPlaying);
		Assert.Equal(0, P.GetComponent<Rigidbody>().velocity.y);
		Assert.Equal((1, 1), (Ads, PlayerPrefs.GetInt("Coins")));
	}

	[Fact]
	public void TwentyKillsWin() {
		// Each head shot is followed by 15 waits before the next enemy is aimed at.
		for(int i = 0; i < 20; i++){
			Aim(i, "Head");
			Run("ShotFire", "wait 15");
		}
		Run("wait 5");
		Assert.Equal(20, g.Kills._Kills);
		Assert.True(P.MenuVin.activeSelf);
		Assert.Equal("KILL -20\nCOINS +20", P.textRsult.text);
		Assert.Equal((1, 20), (Ads, PlayerPrefs.GetInt("Coins")));
	}

	[Fact]
	public void AlertedEnemyChasesAndCountsOneKill() {
		// A foot shot alerts enemy 0, which starts 15 units away and moves to about 11.5 within 49
		// waits.
		Aim(0, "Foot");
		Run("ShotFire", "wait 49");
		EnemyController e = g.Enemies[0];
		Assert.InRange(e.transform.position.z, 11.4f, 11.7f);
		Aim(0, "Head");
		Run("ShotFire");
		// The enemy's position after the head shot is recorded. The spine shot that follows makes
		// one kill in total, and the body stays where it was.
		Vector3 at = e.transform.position;
		Aim(0, "Spine");
		Run("ShotFire", "wait 50");
		Assert.Equal(1, g.Kills._Kills);
		Assert.Equal(at.z, e.transform.position.z, 3);
	}

	[Fact]
	public void RightHalfTouchTurnsBodyAndCamera() {
		Run("touch 9 -5");
		Assert.Equal(9, P.transform.eulerAngles.y, 1);
		Assert.Equal(5, P._MainCamera.transform.localRotation.eulerAngles.x, 1);
		// Only the touch on the right half turns the view: the yaw goes from 9 to 13, and the
		// right-hand touch's index is stored in numTouch.
		Host.touches.Add(new Touch { phase = TouchPhase.Moved, position = new Vector2(100, 300), deltaPosition = new Vector2(50, 0) });
		Host.touches.Add(new Touch { phase = TouchPhase.Moved, position = new Vector2(1000, 300), deltaPosition = new Vector2(4, 0) });
		Host.Frame();
		Assert.Equal(1, P._SimpleSmoothMouseLook.numTouch);
		Assert.Equal(13, P.transform.eulerAngles.y, 1);
	}
}
