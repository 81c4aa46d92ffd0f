using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BossTests : GameFixture {
	readonly ITestOutputHelper o;
	public BossTests(ITestOutputHelper o) { this.o = o; }

	static object F(object c, string n) => c.GetType().GetField(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c);
	static string Playing(Animation a) {
		foreach (var n in new[] { "idle", "walk", "run", "attack", "attack2", "rage", "die" }) if (a.IsPlaying(n)) return n;
		return "none";
	}

	[Theory]
	[InlineData("Spino Storm", "BossController")]
	[InlineData("Lava Pit", "CarnoBoss")]
	[InlineData("Lava Pit", "BossController2")]
	[InlineData("Snow where to Hide", "BossController3")]
	[InlineData("Spaced Out", "BossAISufferer")]
	[InlineData("Hunters Den", "TankceratopsBoss")]
	public void TraceOther(string map, string type) {
		UnityEngine.Random.HostSeed(3);
		var lines = Run("load:" + map, "wait:3");
		var sp = GameObject.Find("OptionsMenu").GetComponent<NetworkSpawnBosses>();
		if (type == "TankceratopsBoss") Network.Instantiate(sp.tankN, sp.firstSpawnPoint.position, Quaternion.identity, 1);
		var boss = Engine.AllObjects().First(g => g.GetComponent(type) != null && g.activeInHierarchy);
		var ai = boss.GetComponent(type);
		var me = GameObject.FindWithTag("Player");
		var np = me.GetComponent<NetworkPlayers>();
		for (int i = 0; i < 40; i++) {
			Engine.RunFor(0.5f);
			o.WriteLine($"{Time.time:0.0} {boss.name} pos={boss.transform.position} anim={Playing(boss.GetComponent<Animation>())} tgt={F(ai,"target")} me={me.transform.position} myhp={F(np,"hitPoints")}");
			if (i == 25) me.transform.position = new Vector3(0, 0, -200);
		}
		foreach (var l in lines) o.WriteLine(l);
	}

	[Fact]
	public void Trace() {
		UnityEngine.Random.HostSeed(3);
		var lines = Run("load:T-Rex City", "wait:3");
		var boss = Engine.AllObjects().First(g => g.GetComponent<BossAI>() != null && g.activeInHierarchy);
		var ai = boss.GetComponent<BossAI>();
		var me = GameObject.FindWithTag("Player"); o.WriteLine(me?.name);
		var np = me.GetComponent<NetworkPlayers>();
		for (int i = 0; i < 40; i++) {
			Engine.RunFor(0.5f);
			o.WriteLine($"{Time.time:0.0} {boss.name} pos={boss.transform.position} anim={Playing(boss.GetComponent<Animation>())} hp={ai.healthAmount} wp={F(ai,"waypointNumber")} tgt={F(ai,"target")} me={me.transform.position} myhp={F(np,"hitPoints")}");
			if (i == 25) me.transform.position = new Vector3(0, 0, -200);
		}
		foreach (var l in lines) o.WriteLine(l);
	}
}
