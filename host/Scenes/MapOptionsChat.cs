using System.Linq;
using UnityEngine;
using static Build;

// In a map: what the options menu and chat need beyond the common scene: the "Event" decorations and the
// GravityController of "Spaced Out".
public static partial class Maps {
	// The boss-hat decorations of an "Event" object, by Extras.setEvent's index ranges: 0-1 christmas, 2-3 easter,
	// 4-6 halloween, 7 party, 8-20 random, 21 spino-rex.
	public static readonly string[] EventDecorations = {
		"Christmas hat 1", "Christmas hat 2", "Easter hat 1", "Easter hat 2", "Halloween hat 1", "Halloween hat 2",
		"Halloween hat 3", "Party hat", "Random hat 1", "Random hat 2", "Random hat 3", "Random hat 4", "Random hat 5",
		"Random hat 6", "Random hat 7", "Random hat 8", "Random hat 9", "Random hat 10", "Random hat 11",
		"Random hat 12", "Random hat 13", "Spino-Rex",
	};

	static partial void AddOptionsChat(string map, GameObject raptorPrefab) {
		// Boss-hat decorations, switched by OptionsMenu.findEvents through setEvent.
		var events = Obj("EventDecorations", pos: new Vector3(3, 0, 4), tag: "Event");
		var decorations = EventDecorations.Select(n => {
			var d = Obj(n, events, new Vector3(3, 0, 4), active: false);
			Add<MeshRenderer>(d, r => r.material = Mat(n));
			return d;
		}).ToArray();
		Add<Extras>(events, e => e.objs = decorations);

		// The low-gravity alert of the space map: every 30 s the host switches it on or off for everyone.
		if (map == "Spaced Out") {
			var on = Mat("AlertSignOn");
			var signs = new[] { new Vector3(-3, 2, 6), new Vector3(3, 2, 6) }.Select((p, i) => {
				var s = Obj("AlertSign " + (i + 1), pos: p);
				Add<MeshRenderer>(s, r => r.material = on);
				return s;
			}).ToArray();
			var gravity = Obj("GravityController", pos: new Vector3(0, 2, 6));
			Add<NetworkView>(gravity);
			Add<AudioSource>(gravity, a => a.playOnAwake = false);
			Add<GravityController>(gravity, g => {
				g.greenAlert = Clip("greenAlert", 2f);
				g.redAlert = Clip("redAlert", 3f);
				g.lightObj = GameObject.Find("Light");
				g.alertSigns = signs;
				g.alertLight = Mat("AlertLight");
				g.alertSignWarnM = Mat("AlertSignWarn");
				g.alertSignOnM = on;
			});
		}
	}
}
