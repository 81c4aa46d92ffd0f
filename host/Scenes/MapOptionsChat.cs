using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// In a map: what the options menu, chat, FPS counter, boss-hat events and low-gravity alert need
// beyond the common scene: the skins' styles by index and name, the "Event" decorations, the GravityController
// of "Spaced Out".
public static partial class Maps {
	// OptionsMenu.customSkin: Start sets the font of styles 5, 8, 16, 19 and 20 (so 21 of them); OnGUI names these.
	public static readonly string[] OptionsStyles = {
		"settings", "settingsClose", "close", "restart", "controls", "label2", "arrowL", "arrowR",
		"pixelBox", "white", "labelRed", "menuTab", "menuTabActive",
	};

	// Chat.customSkin / OptionsMenu.customSkinChat: Chat.Start sets the font of styles 2-12 (so 13 of them); the chat
	// lines, the adventure lines and the "123 ABC" label are drawn in the colour's style.
	public static readonly string[] ChatStyles = {
		"opened", "closed", "green", "white", "blue", "yellow", "orange", "purple", "pink", "red", "aqua", "Dev",
		"send", "colour",
	};

	// The boss-hat decorations of an "Event" object, by Extras.setEvent's index ranges: 0-1 christmas, 2-3 easter,
	// 4-6 halloween, 7 party, 8-20 random, 21 spino-rex.
	public static readonly string[] EventDecorations = {
		"Christmas hat 1", "Christmas hat 2", "Easter hat 1", "Easter hat 2", "Halloween hat 1", "Halloween hat 2",
		"Halloween hat 3", "Party hat", "Random hat 1", "Random hat 2", "Random hat 3", "Random hat 4", "Random hat 5",
		"Random hat 6", "Random hat 7", "Random hat 8", "Random hat 9", "Random hat 10", "Random hat 11",
		"Random hat 12", "Random hat 13", "Spino-Rex",
	};

	static partial void AddOptionsChat(string map, GameObject raptorPrefab) {
		var optionsObj = GameObject.Find("OptionsMenu");
		var chatObj = GameObject.Find("Chat");
		var options = optionsObj ? optionsObj.GetComponent<OptionsMenu>() : null;
		var chat = chatObj ? chatObj.GetComponent<Chat>() : null;

		// Skins: keep the styles already there, add any the code names or indexes that are missing.
		if (options) {
			options.customSkin = Styled(options.customSkin, 21, OptionsStyles);
			options.customSkinChat = Styled(options.customSkinChat ?? (chat ? chat.customSkin : null), 13, ChatStyles);
		}
		if (chat) chat.customSkin = Styled(chat.customSkin ?? (options ? options.customSkinChat : null), 13, ChatStyles);

		// Boss-hat decorations, switched by OptionsMenu.findEvents through setEvent.
		var events = global::Build.Obj("EventDecorations", pos: new Vector3(3, 0, 4), tag: "Event");
		var decorations = EventDecorations.Select(n => {
			var d = global::Build.Obj(n, events, new Vector3(3, 0, 4), active: false);
			global::Build.Add<MeshRenderer>(d, r => r.material = global::Build.Mat(n));
			return d;
		}).ToArray();
		global::Build.Add<Extras>(events, e => e.objs = decorations);

		// The low-gravity alert of the space map: every 30 s the host switches it on or off for everyone.
		if (map == "Spaced Out") {
			var on = global::Build.Mat("AlertSignOn");
			var signs = new[] { new Vector3(-3, 2, 6), new Vector3(3, 2, 6) }.Select((p, i) => {
				var s = global::Build.Obj("AlertSign " + (i + 1), pos: p);
				global::Build.Add<MeshRenderer>(s, r => r.material = on);
				return s;
			}).ToArray();
			var gravity = global::Build.Obj("GravityController", pos: new Vector3(0, 2, 6));
			global::Build.Add<NetworkView>(gravity);
			global::Build.Add<AudioSource>(gravity, a => a.playOnAwake = false);
			global::Build.Add<GravityController>(gravity, g => {
				g.greenAlert = global::Build.Clip("greenAlert", 2f);
				g.redAlert = global::Build.Clip("redAlert", 3f);
				g.lightObj = GameObject.Find("Light");
				g.alertSigns = signs;
				g.alertLight = global::Build.Mat("AlertLight");
				g.alertSignWarnM = global::Build.Mat("AlertSignWarn");
				g.alertSignOnM = on;
			});
		}
	}

	// The skin extended to what the code needs: a style for each name and at least count styles (the styles already
	// there stay where they are).
	static GUISkin Styled(GUISkin skin, int count, string[] names) {
		var styles = (skin?.customStyles ?? new GUIStyle[0]).Where(s => s != null).ToList();
		foreach (var n in names)
			if (!styles.Any(s => string.Equals(s.name, n, StringComparison.OrdinalIgnoreCase))) styles.Add(new GUIStyle { name = n });
		while (styles.Count < count) styles.Add(new GUIStyle { name = "unused" + styles.Count });
		if (skin == null) return global::Build.Skin(styles.Select(s => s.name).ToArray());
		skin.customStyles = styles.ToArray();
		return skin;
	}
}
