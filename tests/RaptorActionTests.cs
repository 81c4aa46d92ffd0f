using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class RaptorScratch : GameFixture {
	readonly ITestOutputHelper o;
	public RaptorScratch(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Scratch() {
		Run("load:Lava Pit", "wait:3", "hold:X", "frames:1");
		for (int i = 0; i < 10; i++) {
			foreach (var g in Engine.AllObjects().Where(g => g.name.EndsWith("(Clone)") && g.GetComponent<Rigidbody>())) o.WriteLine(Time.time + " " + g.name + " " + g.transform.position + " v=" + g.GetComponent<Rigidbody>().velocity);
			Engine.Frame();
		}
		var me = GameObject.Find("raptorbonedMine");
		var np = me.GetComponent<NetworkPlayers>(); var f = typeof(NetworkPlayers).GetField("bulletType", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance); o.WriteLine("bt=" + f.GetValue(np) + " " + string.Join(",", np.bullet.Select(b => b == null ? "null" : b.name))); o.WriteLine(me.transform.position + " " + me.GetComponent<NetworkPlayers>().weaponRotateAt.rotation.eulerAngles);
	}
}
