/*
 * Xunit tests that drive scenes through the fixture's step scripts, then move raptors, touch
 * bosses with named triggers, and check RPC log lines, animations, drawn text and saved
 * PlayerPrefs. Most tests follow one pattern: find the boss, bring my raptor near it with Meet,
 * and cut its health so one Hit kills it. They then check the reward message, EXP and that boss's
 * kill counter. Tests that depend on wandering or attack choice call HostSeed(3) first so the same
 * frames replay.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The bosses, the health-only enemy and the dummy (J54-J63), and the damage, regeneration and reward rules.
public class BossTests : GameFixture {
	/// <summary>
	/// The lookup runs on every access, so after each scene load it returns the spawner of that
	/// scene.
	/// </summary>
	static NetworkSpawnBosses Spawner => GameObject.Find("OptionsMenu").GetComponent<NetworkSpawnBosses>();

	static float MyHealth => Mine.GetComponent<NetworkPlayers>().hitPoints;

	// A trigger named (and tagged) as the boss scripts read, touching the target for that long, then gone.
	static void Hit(Component target, string name, string tag = "Untagged", float seconds = 0.1f) {
		var go = new GameObject(name) { tag = tag };
		go.transform.position = target.transform.position + Vector3.up;
		go.AddComponent<SphereCollider>().isTrigger = true;
		Engine.RunFor(seconds);
		Object.Destroy(go);
		Engine.RunFrames(2);
	}

	static T Spawn<T>(Transform prefab) where T : Component {
		// Spawns through Network in group 1 at the spawner's first spawn point.
		var clone = (Transform)Network.Instantiate(prefab, Spawner.firstSpawnPoint.position, Quaternion.identity, 1);
		return clone.GetComponent<T>();
	}

	// My raptor (after its spawn protection) a few metres from the boss; remote copies far away.
	static void Meet(Component boss, float distance) {
		// Every Player, mine included, is first sent 200 metres off. Only mine is then brought
		// back to distance metres behind the boss on z.
		foreach (var p in GameObject.FindGameObjectsWithTag("Player")) p.transform.position = new Vector3(0, 0, -200);
		Mine.transform.position = boss.transform.position + new Vector3(0, 0, -distance);
	}

	static bool Said(string text) => IsDrawn(null, text);

	[Fact]
	public void J54_TRexPatrolsChasesBitesAndGivesUp() {
		UnityEngine.Random.HostSeed(3);
		var lines = Run("load:T-Rex City", "join:Bob", "wait:10");
		// From 20 metres the T-Rex is expected to walk, run and attack within seven seconds and
		// take some of my health.
		Meet(FindComponent<BossAI>(), 20);
		lines.AddRange(Runner.More("wait:7"));
		Assert.Contains("[rpc] TRex(Clone).AnimationSync(\"walk\") -> Others", lines);
		Assert.Contains("[rpc] TRex(Clone).AnimationSync(\"run\") -> Others", lines);
		Assert.Contains("[rpc] TRex(Clone).AnimationSync(\"attack\") -> Others", lines);
		Assert.True(MyHealth < 100);
		// Six seconds after everyone leaves, it must be back to walking.
		foreach (var p in GameObject.FindGameObjectsWithTag("Player")) p.transform.position = new Vector3(0, 0, -200);
		Engine.RunFor(6);
		Assert.True(FindComponent<BossAI>().GetComponent<Animation>().IsPlaying("walk"));
	}

	[Fact]
	public void J54_ShotTRexDiesRewardsAndGoes() {
		UnityEngine.Random.HostSeed(3);
		var lines = Run("load:T-Rex City", "join:Bob", "wait:2");
		var rex = FindComponent<BossAI>();
		Assert.Equal(1, Engine.AllObjects().Count(g => g.GetComponent<BossAI>() != null));	// T-Rex City's one boss
		int exp = staticV.exp;
		// With 5 health left, a single pistol hit is enough to kill it.
		rex.healthAmount = 5;
		Hit(rex, "pistol");
		Engine.RunFor(0.5f);
		Assert.True(rex.GetComponent<Animation>().IsPlaying("die"));
		Assert.All(rex.colliders, c => Assert.False(c.enabled));
		Assert.True(Said("T-Rex defeated +15 xp"));
		Assert.Equal(exp + 15, PlayerPrefs.GetInt("EXP"));
		Assert.Equal(1, PlayerPrefs.GetInt("BOSSESKILLEDTREX"));
		// After 19 more seconds the dead boss is gone; Unity's overloaded null check treats a
		// destroyed object as null.
		Engine.RunFor(19);
		Assert.True(rex == null);
		// A second kill must raise the counter to 2, showing the count adds up across kills.
		var second = Spawn<BossAI>(Spawner.trexN);
		Engine.RunFrames(2);
		second.healthAmount = 5;
		Hit(second, "pistol");
		Assert.Equal(2, PlayerPrefs.GetInt("BOSSESKILLEDTREX"));
	}

	[Fact]
	public void J55_MechaFiresLaserAndCannonsAndGives30() {
		UnityEngine.Random.HostSeed(3);
		var lines = Run("load:T-Rex City", "join:Bob", "wait:1");
		var mecha = Spawn<BossAI>(Spawner.trexM);
		int exp = staticV.exp;
		lines.AddRange(Runner.More("wait:15"));
		Assert.Contains(lines, l => l.StartsWith("[rpc] MechaTRex(Clone).networkFireProjectileBoss("));
		Assert.Contains(lines, l => l.StartsWith("[rpc] MechaTRex(Clone).networkFireProjectileCannonsBoss("));
		mecha.healthAmount = 5;
		Hit(mecha, "laser");
		Engine.RunFor(0.5f);
		Assert.True(Said("Mecha T-Rex defeated +30 xp"));
		Assert.Equal(exp + 30, PlayerPrefs.GetInt("EXP"));
		Assert.Equal(1, PlayerPrefs.GetInt("BOSSESKILLEDTREX"));
	}

	[Fact]
	public void J56_SuffererLosesHeadAndRagesAtAQuarter() {
		var lines = Run("load:Spaced Out", "join:Bob", "wait:2");
		Assert.Equal(2, Engine.AllObjects().Count(g => g.GetComponent<BossAISufferer>() != null));
		var suf = FindComponent<BossAISufferer>();
		// At 105 health one pistol hit must knock the head off as a ragdoll and start the rage
		// animation; health 5 then lets the next hit kill it.
		suf.healthAmount = 105;
		Hit(suf, "pistol");
		Engine.RunFor(0.5f);
		Assert.False(suf.headOBJ.activeSelf);
		Assert.NotNull(GameObject.Find("SuffererHeadRagdoll(Clone)"));
		Assert.True(suf.GetComponent<Animation>().IsPlaying("rage"));
		suf.healthAmount = 5;
		Hit(suf, "pistol");
		Engine.RunFor(0.5f);
		Assert.True(Said("Sufferer defeated +15 xp"));
		Assert.Equal(1, PlayerPrefs.GetInt("BOSSESKILLEDSUFF"));
	}

	[Fact]
	public void J57_SpinoChasesAttacksAndGivesUp() {
		UnityEngine.Random.HostSeed(3);
		Run("load:Spino Storm", "wait:4");
		var spino = FindComponent<BossController>();
		Meet(spino, 10);
		Engine.RunFor(3);
		Assert.True(spino.GetComponent<Animation>().IsPlaying("attack"));
		Mine.transform.position = new Vector3(0, 0, -200);
		Engine.RunFor(6);
		Assert.False(spino.GetComponent<Animation>().IsPlaying("attack"));
		spino.hitPoints = 5;
		Hit(spino, "ak");
		Engine.RunFor(0.5f);
		Assert.True(Said("Spino defeated +20 xp"));
		Assert.Equal(1, PlayerPrefs.GetInt("BOSSESKILLEDSPINO"));
	}

	[Fact]
	public void J58_AnkyloIgnoresMeUntilHitThenAlternatesAttacks() {
		var lines = Run("load:Lava Pit", "join:Bob", "wait:4");
		var ankylo = FindComponent<BossController2>();
		Meet(ankylo, 8);
		lines.AddRange(Runner.More("wait:3"));
		// While unprovoked, the Ankylo sends no attack RPC, even with my raptor 8 metres away.
		Assert.DoesNotContain(lines, l => l.StartsWith("[rpc] Ankylo(Clone).AnimationSync(\"attack"));
		Hit(ankylo, "colt");
		lines.AddRange(Runner.More("wait:4"));
		// Once hit, it must use both attack variants within four seconds.
		Assert.Contains("[rpc] Ankylo(Clone).AnimationSync(\"attack\") -> Others", lines);
		Assert.Contains("[rpc] Ankylo(Clone).AnimationSync(\"attack2\") -> Others", lines);
	}

	[Fact]
	public void J59_TriceratopsDiesAtOnceInADeathTrigger() {
		Run("load:Snow where to Hide", "wait:2");
		var tri = FindComponent<BossController3>();
		// A trigger tagged death kills it whatever its health.
		Hit(tri, "Lava", "death");
		Engine.RunFor(0.5f);
		Assert.True(tri.GetComponent<Animation>().IsPlaying("die"));
		Assert.True(Said("Triceratops defeated +15 xp"));
		Assert.Equal(1, PlayerPrefs.GetInt("BOSSESKILLEDTRI"));
	}

	[Fact]
	public void J60_CarnoChasesAttacksAndGivesUp() {
		Run("load:Lava Pit", "wait:4");
		var carno = FindComponent<CarnoBoss>();
		Meet(carno, 10);
		Engine.RunFor(3);
		Assert.True(carno.GetComponent<Animation>().IsPlaying("attack"));
		Mine.transform.position = new Vector3(0, 0, -200);
		Engine.RunFor(6);
		Assert.False(carno.GetComponent<Animation>().IsPlaying("attack"));
		carno.hitPoints = 5;
		Hit(carno, "Lightning", "electric");
		Engine.RunFor(0.5f);
		Assert.True(Said("Carno defeated +15 xp"));
		Assert.Equal(1, PlayerPrefs.GetInt("BOSSESKILLEDCAR"));
	}

	[Fact]
	public void J61_TankceratopsLeavesItsGolem() {
		Run("load:Hunters Den", "wait:2");
		var tank = Spawn<TankceratopsBoss>(Spawner.tankN);
		Engine.RunFor(2);
		Meet(tank, 10);
		Engine.RunFor(4);
		Assert.True(tank.GetComponent<Animation>().IsPlaying("attack") || tank.GetComponent<Animation>().IsPlaying("attack2"));
		Assert.True(MyHealth < 100);
		tank.hitPoints = 5;
		Hit(tank, "sniper");
		Engine.RunFor(0.5f);
		// The Tankceratops object is gone at once and a TankGolem clone remains. Its kill is
		// counted under the general BOSSESKILLED key.
		Assert.True(tank == null);
		Assert.NotNull(GameObject.Find("TankGolem(Clone)"));
		Assert.True(Said("Tankceratops defeated +15 xp"));
		Assert.Equal(1, PlayerPrefs.GetInt("BOSSESKILLED"));
	}

	[Fact]
	public void J62_HealthEnemyDiesFromElectricFloorsAndBullet2() {
		Run("load:Aftiki Beach", "wait:3");
		var enemy = GameObject.Find("HealthEnemy").GetComponent<DamageEnemy>();
		int exp = staticV.exp;
		// my raptor takes the taser and touches the enemy with it
		Mine.transform.position = GameObject.Find("Pickup 2 iPhone").transform.position;
		Engine.RunFrames(2);
		Mine.transform.position = enemy.transform.position - new Vector3(0, 0, 2.5f);
		Engine.RunFrames(2);
		Mine.transform.position = Vector3.zero;
		Engine.RunFrames(2);
		Assert.Equal(100 - (int)staticC.iphoneTaserDamage, enemy.hitPoints);
		// Six seconds on an electric floor finish it, leaving GolemRubble and giving 15 xp.
		Hit(enemy, "ElectricFloor", "electric", 6);
		Assert.True(enemy == null);
		Assert.NotNull(GameObject.Find("GolemRubble(Clone)"));
		Assert.Equal(exp + 15, PlayerPrefs.GetInt("EXP"));
		Assert.Equal(1, PlayerPrefs.GetInt("BOSSESKILLED"));
	}

	[Fact]
	public void J63_DummyTakesEveryHitRegeneratesAndNeverDies() {
		Run("load:Chill out Spa", "wait:6");
		var dummy = GameObject.Find("RaptorDummy").GetComponent<RaptorDummy>();
		Hit(dummy, "Spikes", "damage10");
		// A damage10 trigger costs exactly 10 health: 100 → 90.
		Assert.Equal(90, dummy.hitPoints);
		Hit(dummy, "Pit", "death");
		// A death trigger takes 999 instead of killing, 90 − 999 = −909, and still spawns the
		// blood effect.
		Assert.Equal(-909, dummy.hitPoints);
		Assert.NotNull(GameObject.Find("BloodDeath(Clone)"));
		Engine.RunFor(3);
		// Three seconds of regeneration add 25 points, −909 → −884, and the dummy is never
		// removed.
		Assert.Equal(-884, dummy.hitPoints);
		Assert.NotNull(GameObject.Find("RaptorDummy"));
	}

	[Fact]
	public void RemoteCopyPlaysAndRewardsAsTheServers() {
		UnityEngine.Random.HostSeed(3);
		Run("load:T-Rex City", "wait:2");
		int exp = staticV.exp;
		var rex = FindComponent<BossAI>();
		var view = rex.GetComponent<NetworkView>();
		// Delivers the server's RPCs to this copy: sound index 7 plays, and the two defeat calls
		// turn off colliders and grant the reward locally.
		view.HostReceiveRPC("PlaySound", new object[] { 7 });
		view.HostReceiveRPC("NetworkDefeated", new object[] { 1 });
		view.HostReceiveRPC("Defeated", new object[] { 1 });
		Engine.RunFor(0.5f);
		Assert.True(rex.effects[7].GetComponent<AudioSource>().isPlaying);
		Assert.All(rex.colliders, c => Assert.False(c.enabled));
		Assert.True(Said("T-Rex defeated +15 xp"));
		Assert.Equal(exp + 15, PlayerPrefs.GetInt("EXP"));
		Assert.Equal(1, PlayerPrefs.GetInt("BOSSESKILLEDTREX"));
	}

	[Fact]
	public void DamageChainWeaponsExplosionsAndHazards() {
		UnityEngine.Random.HostSeed(3);
		Run("load:T-Rex City", "wait:2");
		var rex = FindComponent<BossAI>();
		// hp follows the expected health. Each weapon hit subtracts its table damage, while a rock
		// changes nothing.
		float hp = rex.healthAmount, width = rex.healthGUI.pixelInset.width;
		Hit(rex, "ak");
		Assert.Equal(hp -= staticC.ak47Damage, rex.healthAmount);
		Hit(rex, "Explosion 19 RPG(Clone)");
		Assert.Equal(hp -= staticC.rpgDamage, rex.healthAmount);
		Hit(rex, "rock");
		Assert.Equal(hp, rex.healthAmount);
		Hit(rex, "Floor", "electric", 0.5f);
		// Half a second on an electric floor must cost 201 + 2 × 50 = 301, and the health bar must
		// get narrower.
		Assert.Equal(hp -= 201 + 2 * 50, rex.healthAmount);
		Assert.True(rex.healthGUI.pixelInset.width < width);
	}

	[Fact]
	public void RegenerationGrowsWithPlayersUpToFullHealth() {
		UnityEngine.Random.HostSeed(3);
		Run("load:T-Rex City", "wait:1.5");
		var rex = FindComponent<BossAI>();
		rex.healthAmount = 1000;
		Engine.RunFor(11);
		// Eleven seconds at 1000 health must add (int)(9 × (1 / 1.5)) = 6 points.
		Assert.Equal(1000 + (int)(9 * (1 / 1.5f)), rex.healthAmount);
		rex.healthAmount = rex.healthAmountMax - 1;
		Engine.RunFor(5);
		// Starting one point below the maximum, five seconds must stop exactly at healthAmountMax.
		Assert.Equal(rex.healthAmountMax, rex.healthAmount);
	}

	// Bosses that find nobody in reach (my raptor on a ledge above them) search every frame, but regenerate only on their scan.
	[Fact]
	public void BossesWithNobodyInReachRegenerateOnlyOnTheirScan() {
		Run("load:Spino Storm", "wait:3");
		Mine.transform.position = new Vector3(0, 40, 0);
		var bosses = new Component[] { Spawn<BossController>(Spawner.spinoN), Spawn<BossController2>(Spawner.anklyN),
			Spawn<BossController3>(Spawner.triN), Spawn<CarnoBoss>(Spawner.carnoN), Spawn<TankceratopsBoss>(Spawner.tankN) };
		Engine.RunFrames(2);
		// The five boss types share no shown base type, so their hitPoints fields are read and
		// written by reflection. From 100, one second may add up to 10 points.
		var hitPoints = bosses.Select(b => b.GetType().GetField("hitPoints")).ToArray();
		for (int i = 0; i < bosses.Length; i++) hitPoints[i].SetValue(bosses[i], 100);
		Engine.RunFor(1);
		for (int i = 0; i < bosses.Length; i++) Assert.InRange((int)hitPoints[i].GetValue(bosses[i]), 100, 110);
	}

	[Fact]
	public void DefeatedPlayerGetsNoRewardAndCountsAreCapped() {
		UnityEngine.Random.HostSeed(3);
		Run("load:T-Rex City", "wait:2");
		var rex = FindComponent<BossAI>();
		int exp = staticV.exp;
		// While staticV.defeated is set, a kill grants no exp.
		staticV.defeated = true;
		rex.healthAmount = 5;
		Hit(rex, "pistol");
		Assert.Equal(exp, staticV.exp);
		staticV.defeated = false;
		// 9999990 + 15 must cap at 9999999, and a T-Rex count already at 9999 must stay at 9999.
		staticV.exp = 9999990;
		staticV.BossesKilledTrex = 9999;
		var second = Spawn<BossAI>(Spawner.trexN);
		Engine.RunFrames(2);
		second.healthAmount = 5;
		Hit(second, "pistol");
		Assert.Equal(9999999, PlayerPrefs.GetInt("EXP"));
		Assert.Equal(9999, PlayerPrefs.GetInt("BOSSESKILLEDTREX"));
	}
}
