/*
 * Drives the Lava Pit map through scripted steps, then checks what the local raptor did through
 * the logged lines, its public and private fields and the live scene objects. The constructor
 * builds a fresh map for each test. Some tests rebuild it with a setup callback that moves a
 * trigger or target first. Map plays the steps, and Runner.More carries on in the same run, so
 * raptor state, timers and objects carry over between the two. Touch and Live check collisions and
 * spawned rounds. Most expected numbers follow from timing: the lane rule turns seconds walked
 * into a segment, and hunger falls on fixed ticks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// What the raptor does in a map (J32-J38, J40, J41), and the damage, hunger and pickup rules.
// Lava Pit is built as host builds it, without its boss spawner, so nothing else bites the raptor.
// Lanes (see host/Scenes/MapActions.cs): walking 1 + k seconds ends in segment k of a lane.
public class RaptorActionTests : GameFixture {
	/// <summary>
	/// xUnit makes a new instance for every test, so each Fact starts from its own Lava Pit. Tests
	/// that call LavaPitWithoutBosses again with a callback replace this map before playing.
	/// </summary>
	public RaptorActionTests() => LavaPitWithoutBosses();

	// The map, 3 s on (the raptor spawns at 2 s), then the steps.
	List<string> Map(params string[] steps) => PlayMap("Lava Pit", steps);

	/// <summary>
	/// Reads through Mine every time, so once the raptor is removed (as in J35) Me can no longer be
	/// used, and that test asserts on Mine instead.
	/// </summary>
	static NetworkPlayers Me => Mine.GetComponent<NetworkPlayers>();

	/// <summary>
	/// Matches substrings, so a prefix with an open argument list counts every call of that rpc
	/// whatever its arguments.
	/// </summary>
	static int Count(List<string> lines, string part) => lines.Count(l => l.Contains(part));

	/// <summary>
	/// Only active objects count, so disabled rounds or effects left in the scene are not seen as
	/// live.
	/// </summary>
	static IEnumerable<GameObject> Live(string prefix) => Engine.AllObjects().Where(g => g.name.StartsWith(prefix) && g.activeInHierarchy);

	// Moves a map object onto the raptor for two frames (trigger enter, then stay), then away.
	static void Touch(GameObject thing) {
		Vector3 was = thing.transform.position;
		// Places the box's centre rather than its transform one unit above the raptor. With a
		// center of (0, 0.5, 0), the transform lands at the raptor's position plus (0, 0.5, 0).
		thing.transform.position = Me.transform.position + new Vector3(0, 1, 0) - (thing.GetComponent<BoxCollider>()?.center ?? Vector3.zero);
		Engine.RunFrames(2);
		// Moving it back and running a frame lets the trigger exit, so a later Touch enters
		// afresh.
		thing.transform.position = was;
		Engine.RunFrames(1);
	}

	[Fact]
	public void J32_RoarSoundsIsSentCostsHungerAndWaitsFourSeconds() {
		// The second R at 0.5 s falls inside the four second wait, so only one roar is sent.
		// Hunger drops from the starting 50 to 49.
		var lines = Map("join:Bob", "key:R", "wait:0.5", "key:R");
		Assert.Equal(1, Count(lines, "[rpc] raptorbonedMine.NetworkRawr("));
		Assert.Equal(49, Me.hungerPoints);
		Assert.Contains(Me.effects.Skip(6), e => e.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void RoarAgainAfterFourSeconds() {
		// At 4.1 s the wait has passed, so the second press sends a second roar.
		Assert.Equal(2, Count(Map("join:Bob", "key:R", "wait:4.1", "key:R"), "NetworkRawr("));
	}

	[Fact]
	public void J33_EatAtTriggerEat() {
		// Walking forward for 1 second ends in segment 0 of the forward lane, where TriggerEat is.
		// The 0.2 s pause lets the raptor stop inside the trigger before E.
		var lines = Map("join:Bob", "axis:Vertical=1", "wait:1", "axis:Vertical=0", "wait:0.2", "key:E");
		Assert.Contains("[rpc] raptorbonedMine.AnimationSync(\"RaptorEatMedium\") -> Others", lines);
		Assert.Equal(1, Count(lines, "[rpc] raptorbonedMine.chooseEatSound("));
		// Eating takes hunger from 50 to 80 and hit points from 100 to 106.
		Assert.Equal(80, Me.hungerPoints);
		Assert.Equal(106, Me.hitPoints);
	}

	[Fact]
	public void EatClipFollowsTheFoodHeight() {
		// Raising every TriggerEat by half a unit changes the clip from medium to high. The clip
		// is chosen from where the food sits, not from which trigger was hit.
		LavaPitWithoutBosses(() => { foreach (var t in GameObject.FindObjectsOfType(typeof(BoxCollider)).Cast<BoxCollider>().Where(b => b.name == "TriggerEat")) t.transform.position += new Vector3(0, 0.5f, 0); });
		Assert.Contains("[rpc] raptorbonedMine.AnimationSync(\"RaptorEatHigh\") -> Others",
			Map("join:Bob", "axis:Vertical=1", "wait:1", "axis:Vertical=0", "wait:0.2", "key:E"));
	}

	[Fact]
	public void DanceAtTriggerDance() {
		var lines = Map("join:Bob", "axis:Horizontal=1", "wait:1", "axis:Horizontal=0", "wait:0.2", "key:E");
		Assert.Contains("[rpc] raptorbonedMine.AnimationSync(\"RaptorDance\") -> Others", lines);
		// Right for 1 second reaches the dance segment at about 4.2 s, before the first hunger
		// tick at 5 s, so the whole 50 to 40 drop is the dance.
		Assert.Equal(40, Me.hungerPoints);
	}

	[Fact]
	public void ReachSendsActionToTheTrigger() {
		// Two seconds forward reaches segment 1, so E happens at about 5.2 s, just after the tick
		// the comment below counts.
		var lines = Map("join:Bob", "axis:Vertical=1", "wait:2", "axis:Vertical=0", "wait:0.2", "key:E");
		// The open rpc is sent from the reach trigger's own object, not from the raptor.
		Assert.Contains("[rpc] TriggerReach.open() -> Others", lines);
		Assert.Contains("[rpc] raptorbonedMine.AnimationSync(\"RaptorReach\") -> Others", lines);
		Assert.True(GameObject.Find("ReachLight").activeSelf);
		Assert.Equal(47, Me.hungerPoints);	// 2 for the reach, 1 for the regen tick at 5 s
	}

	[Fact]
	public void NoActionAwayFromTheTriggers() {
		var lines = Map("join:Bob", "key:E");
		// Away from every trigger E sends no animation and costs no hunger.
		Assert.DoesNotContain(lines, l => l.Contains("RaptorEat") || l.Contains("RaptorDance") || l.Contains("RaptorReach"));
		Assert.Equal(50, Me.hungerPoints);
	}

	[Fact]
	public void J34_PistolFiresAtItsRateAndSpeedAndIsGonePastItsRange() {
		var lines = Map("join:Bob", "hold:X", "wait:1.1", "release:X");
		// Three shots within 1.1 s of holding X pin the pistol's fire rate.
		Assert.Equal(3, Count(lines, "[rpc] raptorbonedMine.networkFireProjectile(1, "));
		var bullets = Live("Bullet 1 pistol(Clone)").ToList();
		// At most two rounds are alive, so earlier ones have already been removed past their
		// range.
		Assert.InRange(bullets.Count, 1, 2);
		Assert.All(bullets, b => Assert.Equal(staticC.pistolPSpeed, b.GetComponent<Rigidbody>().velocity.magnitude, 1));
		// The bound allows 0.2 s of travel plus one unit past the range.
		Assert.All(bullets, b => Assert.True(b.transform.position.z < staticC.pistolRange + staticC.pistolPSpeed * 0.2f + 1));
		Assert.Equal(staticC.pistolRange, PrivateField<float>(bullets[0].GetComponent<BulletProjectile>(), "range"));

		// turned back (-z), a round is gone past its range too
		Runner.More("wait:1", "axis:Vertical=-1", "wait:0.5", "axis:Vertical=0", "key:X", "wait:1");
		Assert.Empty(Live("Bullet 1 pistol(Clone)"));
	}

	[Fact]
	public void PickupSwitchesWeaponAndRate() {
		// One second left reaches segment 0 of the left lane, the ak47 pickup. Holding X then
		// fires with the new weapon.
		var lines = Map("join:Bob", "axis:Horizontal=-1", "wait:1", "axis:Horizontal=0", "hold:X", "wait:0.5");
		Assert.Equal(7, PrivateField<int>(Me, "currentWeapon"));
		Assert.Equal(staticC.ak47Rof, PrivateField<float>(Me, "reloadTime"));
		Assert.Equal(3, Count(lines, "networkFireProjectile(7, "));
		Assert.True(Me.weapons[7].activeSelf);
		Assert.False(Me.weapons[1].activeSelf);
		// The pickup's collider is switched off, so it cannot be taken a second time.
		Assert.False(GameObject.Find("Pickup 7 ak47").GetComponent<Collider>().enabled);
	}

	[Fact]
	public void GrenadeExplodesAtTheWall() {
		// Two seconds left reaches the grenade segment. The explosion appears at the wall between
		// z 7 and 8, and no grenade round remains.
		Map("axis:Horizontal=-1", "wait:2", "axis:Horizontal=0", "hold:X", "wait:0.4");
		var boom = Assert.Single(Live("Explosion 18 GL(Clone)"));
		Assert.InRange(boom.transform.position.z, 7, 8);
		Assert.Empty(Live("Bullet 18"));
	}

	[Fact]
	public void KunaiSticksInTheWall() {
		// Three seconds left gives the kunai. Its round turns kinematic at the wall instead of
		// being removed.
		Map("axis:Horizontal=-1", "wait:3", "axis:Horizontal=0", "hold:X", "wait:0.4", "release:X", "wait:1");
		var kunai = Assert.Single(Live("Bullet 4 kunai(Clone)"));
		Assert.True(kunai.GetComponent<Rigidbody>().isKinematic);
		Assert.InRange(kunai.transform.position.z, 7, 8);
	}

	[Fact]
	public void J35_ElectricThenDeathDefeats() {
		// One second back reaches the electric hazard. After a pause the raptor walks on for 3 s
		// into the death zone.
		var lines = Map("join:Bob", "axis:Vertical=-1", "wait:1", "axis:Vertical=0", "wait:1", "show:healthBar", "show:bloodEffect(Clone)",
			"axis:Vertical=-1", "wait:3");
		Assert.Contains(lines, l => l.StartsWith("[show] healthBar") );
		// The health bar is never logged at width 200.00 once the raptor has been hurt.
		Assert.DoesNotContain(lines, l => l.Contains("width:200.00"));
		Assert.Contains(lines, l => l.StartsWith("[show] bloodEffect(Clone) active=True"));
		Assert.Contains("[rpc] raptorbonedMine.defeatedEvent() -> Others", lines);
		Assert.Contains("[rpc] OptionsMenu.networkAT(\"enter name was defeated +2 xp\") -> Others", lines);
		Assert.True(staticV.defeated);
		// TIMESDIED goes from unset to 1 on this single defeat.
		Assert.Equal(1, PlayerPrefs.GetInt("TIMESDIED"));
		Assert.Contains(GUI.LastPass, c => c.Text == "Defeated!");
		Assert.Null(Mine);
	}

	[Fact]
	public void OtherPlayerDefeatedGivesTwoXpInTheArenas() {
		Map("join:Bob", "rpc:raptorboned(Clone):defeatedEvent", "wait:0.1");
		// Lava Pit gives 2 xp here while Hunters Den in the next test gives 5, so the two results
		// differ by three.
		Assert.Equal(152, PlayerPrefs.GetInt("EXP"));
		Assert.Null(GameObject.Find("raptorboned(Clone)"));
	}

	[Fact]
	public void OtherPlayerDefeatedGivesFiveXpElsewhere() {
		PlayMap("Hunters Den", "join:Bob", "rpc:raptorboned(Clone):defeatedEvent", "wait:0.1");
		Assert.Equal(155, PlayerPrefs.GetInt("EXP"));
	}

	[Fact]
	public void NoXpWhenAlreadyDefeated() {
		Map("join:Bob");
		// With the flag already set, the later defeatedEvent writes no EXP at all.
		staticV.defeated = true;
		Runner.More("rpc:raptorboned(Clone):defeatedEvent");
		Assert.Equal(0, PlayerPrefs.GetInt("EXP"));
	}

	[Fact]
	public void SpawnProtectionBlocksHazardsForThreeSeconds() {
		// With no steps the raptor is about one second old, so damage5 does nothing. After 2.5 s
		// more it is past three seconds old and loses 4.
		Map();
		Touch(GameObject.Find("damage5"));
		Assert.Equal(100, Me.hitPoints);
		Engine.RunFor(2.5f);
		Touch(GameObject.Find("damage5"));
		Assert.Equal(96, Me.hitPoints);
	}

	[Fact]
	public void DamageByTagAndByRoundName() {
		// The extra 3 s puts the raptor past its protection before any hazard is touched.
		Map("wait:3");
		Touch(GameObject.Find("damage10"));
		// damage10 takes 100 down to 92.
		Assert.Equal(92, Me.hitPoints);
		var ak = UnityEngine.Object.Instantiate(Me.bullet[7], Me.transform.position + new Vector3(0, 1, -1.2f), Quaternion.identity);
		Engine.RunFrames(1);
		Assert.Equal(92 - staticC.ak47Damage, Me.hitPoints);
		// The rocket launcher's explosion object is spawned directly on the raptor, and its damage
		// is read from staticC.
		var rl = (GameObject)Me.bullet[20].GetComponent<BulletProjectile>().explosionOBJ;
		UnityEngine.Object.Instantiate(rl, Me.transform.position, Quaternion.identity);
		Engine.RunFrames(1);
		Assert.Equal(92 - staticC.ak47Damage - staticC.rocketLauncherDamage, Me.hitPoints);
	}

	[Fact]
	public void ElectricHurtsOnEntryAndWhileStaying() {
		Map("wait:3");
		var electric = GameObject.Find("electric");
		electric.transform.position = Me.transform.position + new Vector3(0, 1, 0);
		Engine.RunFrames(2);
		// Entry deals 40 and the first stay frame deals 8.
		Assert.Equal(100 - 40 - 8, Me.hitPoints);
		// Another 0.42 s of staying adds exactly one more 8.
		Engine.RunFor(0.42f);
		Assert.Equal(100 - 40 - 8 - 8, Me.hitPoints);
	}

	[Fact]
	public void DeathZoneKillsEvenUnderProtection() {
		// The raptor is only about a second old here, yet the death zone still defeats it.
		Map();
		Touch(GameObject.Find("death"));
		Assert.True(staticV.defeated);
	}

	[Fact]
	public void J36_HungerFallsOnePerThreeSeconds() {
		// Thirty seconds cost 10 hunger, from 50 to 40. Hit points stay at 100 because they were
		// already full.
		Map("wait:30");
		Assert.Equal(40, Me.hungerPoints);
		Assert.Equal(100, Me.hitPoints);
	}

	[Fact]
	public void RegenFollowsHungerBands() {
		Map();
		(float hunger, float regen)[] bands = { (80, 3), (60, 2.2f), (40, 2), (10, 1) };
		foreach (var (hunger, regen) in bands) {
			Me.hungerPoints = hunger;
			Me.hitPoints = 50;
			Engine.RunFor(3);
			Assert.Equal(50 + regen, Me.hitPoints, 3);
		}
	}

	[Fact]
	public void PetsFourSevenAndNineChangeTheBands() {
		// The pet number is read during play, so changing it takes effect within 0.2 s without
		// reloading the map.
		staticV.petNumber = 9;
		Map();
		Me.hungerPoints = 80;
		Engine.RunFor(0.2f);
		Assert.Equal(5, PrivateField<float>(Me, "regenAmount"));
		staticV.petNumber = 4;
		Engine.RunFor(0.2f);
		Assert.Equal(17.5f, PrivateField<float>(Me, "jumpSpeed"));
		staticV.petNumber = 7;
		Engine.RunFor(0.2f);
		Assert.Equal(12, PrivateField<float>(Me, "speed"));
	}

	[Fact]
	public void FallingBelowTheKillHeightReturnsToTheStart() {
		Map();
		Vector3 start = Me.transform.position;
		// The controller is switched off so that direct position writes are not undone.
		Me.GetComponent<CharacterController>().enabled = false;
		Me.transform.position = new Vector3(20, -30, 20);
		// playerRegen is called directly. At -30 the raptor stays put, and at -41 it is returned
		// to its start.
		Me.playerRegen();
		Assert.Equal(-30, Me.transform.position.y);	// Lava Pit's floor is -40
		Me.transform.position = new Vector3(20, -41, 20);
		Me.playerRegen();
		Assert.True((start - Me.transform.position).magnitude < 0.01f);
	}

	[Fact]
	public void J37_JetpackGivesTenSecondsOfHighJumps() {
		// Two seconds right reaches the jetpack. Space with a jumpSpeed of 26 lifts the raptor
		// above y 5 within 0.5 s.
		Map("axis:Horizontal=1", "wait:2", "axis:Horizontal=0", "wait:0.1", "key:Space", "wait:0.5");
		Assert.Equal(26, PrivateField<float>(Me, "jumpSpeed"));
		Assert.True(Me.jetPacks[3].activeSelf);
		Assert.True(Me.transform.position.y > 5);
		Assert.False(GameObject.Find("Jetpack").GetComponent<Collider>().enabled);
	}

	[Fact]
	public void JetpackClosesAfterTenSeconds() {
		// The jetpack is picked up around 5 s, and 12 s later it has closed and jumpSpeed is back
		// under 20.
		Map("axis:Horizontal=1", "wait:2", "axis:Horizontal=0", "wait:12");
		Assert.False(Me.jetPacks[3].activeSelf);
		Assert.False(PrivateField<bool>(Me, "jetpackActive"));
		Assert.True(PrivateField<float>(Me, "jumpSpeed") < 20);
	}

	[Fact]
	public void J38_EggHeadSavedAndUnlocksHat24() {
		// Three seconds forward reaches the egg head segment, and the same run then loads
		// Customise.
		var lines = Map("axis:Vertical=1", "wait:3", "axis:Vertical=0", "wait:0.1", "show:easterEggInfo", "load:Customise", "wait:0.5");
		Assert.Contains(lines, l => l.StartsWith("[show] easterEggInfo active=True"));
		Assert.Equal("1", Saved("EASTEREGG"));
		// The other egg's key stays unset, so each egg saves only its own key.
		Assert.Equal("", Saved("EASTEREGGCAMO6"));
		var hats = FindComponent<HatSelection>();
		hats.state = 24;
		// Cycling with state 24 after the egg leaves the hat unlocked and selects it.
		hats.cycle();
		Assert.False(hats.showlocked);
		Assert.Equal(24, staticV.hairNumber);
	}

	[Fact]
	public void EggCamoSavedAndUnlocksSkin18() {
		// Four seconds forward reaches segment 3, the egg camo, and its trigger is switched off.
		Map("axis:Vertical=1", "wait:4", "axis:Vertical=0", "wait:0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("EASTEREGGCAMO6"));
		Assert.False(GameObject.Find("EggCamoTrigger").GetComponent<Collider>().enabled);
		Run("load:Customise", "wait:0.5");
		var skins = FindComponent<SkinSelection>();
		skins.state = 18;
		skins.cycle();
		Assert.Equal(18, staticV.RaptorSkin);
	}

	[Fact]
	public void J40_PetFollowsItsOwner() {
		staticV.petNumber = 4;
		Map("axis:Horizontal=1", "wait:1", "axis:Horizontal=0", "wait:1.5");
		var pet = Me.petFollow;
		Assert.True(pet.pets[4].activeSelf);
		// After 1.5 s standing still, the pet sits within half a unit of its target while the
		// owner has moved past x 5.
		Assert.True((pet.transform.position - pet.target.position).magnitude < 0.5f);
		Assert.True(Me.transform.position.x > 5);
	}

	[Fact]
	public void PetDropsWhenItsOwnerDies() {
		staticV.petNumber = 4;
		Map("wait:3");
		var pet = Me.petFollow;
		Touch(GameObject.Find("death"));
		// On the owner's death the pet is unparented, gains a Rigidbody and its petNo is reset to
		// 0.
		Assert.Null(pet.transform.parent);
		Assert.NotNull(pet.GetComponent<Rigidbody>());
		Assert.Equal(0, pet.petNo);
	}

	[Fact]
	public void J41_AimIsClampedToThirtyDegrees() {
		// The aim target sits far above the weapon, so an unclamped pitch would be much steeper
		// than 30 degrees.
		LavaPitWithoutBosses(() => GameObject.Find("camWepTarget").transform.localPosition = new Vector3(0, 100, 10));
		Map("wait:1");
		float pitch = Me.weaponRotateAt.localEulerAngles.x;
		// localEulerAngles runs from 0 to 360, so an upward 30 degrees reads as 330 and is turned
		// into -30.
		Assert.InRange(pitch > 180 ? pitch - 360 : pitch, -30.5f, -29.5f);
	}

	[Fact]
	public void BasicAimOnLeavesTheWeaponStraight() {
		staticV.basicAim = "On";
		Map("wait:1");
		// With basicAim on, the pitch stays 0 even with the target placed as usual.
		Assert.Equal(0, Me.weaponRotateAt.localEulerAngles.x, 3);
	}
}
