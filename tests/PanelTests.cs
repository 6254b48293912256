using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The preview scenes of the start: a panel over two models.</summary>
public class PanelTests {
	static void AllFlags(PreviewScene s, string flag, bool value) {
		Assert.All(s.Models, m => Assert.Equal(value, m.GetBool(flag)));
	}

	[Fact]
	public void RiflePanelSwitchesGroupsAndSetsFlags() {
		PreviewScene s = new PreviewScene("rifle");
		Assert.Equal(new[] { "idle0", "idle1", "walk", "run", "pickUp", "roll_front", "roll_left", "roll_right", "STAND_WAR", "CRAWL_IDLE" }, Host.drawn);
		s.Run("click STAND_WAR");
		Assert.Equal(new[] { "STAND_IDLE", "prepareWar", "attack0", "attack1", "skill0", "skill1", "defense", "wound", "death", "reloadBullet" }, Host.drawn);
		AllFlags(s, "idle0ToPrepareWar", true);
		s.Run("state prepareWar");
		s.Run("click attack0");
		AllFlags(s, "prepareWarToAttack0", true);
		// Away from prepareWar, every pass of the war group clears the exits from it.
		s.Run("state attack0");
		AllFlags(s, "prepareWarToAttack0", false);
		s.Run("click STAND_IDLE");
		s.Run("state idle0");
		s.Run("click CRAWL_IDLE");
		Assert.Equal(new[] { "STAND_IDLE", "crawl_idle0", "crawl_idle1", "crawl", "CRAWL_WAR" }, Host.drawn);
		AllFlags(s, "idle0ToCrawl_start", true);
		// A group entered away from its base pose only switches the layout.
		s.Run("state crawl");
		s.Run("click CRAWL_WAR");
		Assert.Equal(new[] { "CRAWL_IDLE", "crawl_prepareWar", "crawl_attack0", "crawl_wound", "crawl_death" }, Host.drawn);
		AllFlags(s, "crawl_idle0ToCrawl_prepareWar", true);
		AllFlags(s, "crawlToCrawl_idle0", true);
	}

	[Fact]
	public void SubmachinePanelHasTheTwoStandingGroups() {
		PreviewScene s = new PreviewScene("submachine");
		Assert.Equal(new[] { "idle0", "idle1", "walk", "run", "pickUp", "STAND_WAR" }, Host.drawn);
		s.Run("click walk");
		AllFlags(s, "idle0ToWalk", true);
		// Away from idle0 the idle group's pass clears the exits from idle0.
		s.Run("state walk");
		AllFlags(s, "idle0ToWalk", false);
		s.Run("click STAND_WAR");
		Assert.Equal(new[] { "STAND_IDLE", "prepareWar", "attack0", "attack1", "skill0", "skill1", "defense", "wound", "death", "reloadBullet" }, Host.drawn);
		AllFlags(s, "walkToIdle0", true);
		AllFlags(s, "idle0ToPrepareWar", true);
	}
}
