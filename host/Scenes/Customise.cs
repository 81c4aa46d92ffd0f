using System.Reflection;
using UnityEngine;
using static Build;

// Customise (the character creator: name, skin, hat, weapon, pet, jetpack preview) and Menu's offline preview raptor.
public static class CustomiseScene {
	// Object and material fields of the pickers and OfflineHatWeapon, named as the maps' raptor names them:
	// hats 1-27, weapons 1-20, skins 1-20, pets 0-9 (0 is the "none" slot, never shown).
	static readonly string[] hats = Maps.hatNames;
	static readonly string[] weapons = Maps.weaponNames[1..];
	static readonly string[] skins = Maps.skinNames[1..];
	static readonly string[] pets = Maps.petNames;

	public static void Customise() {
		// Made first so its Start recomputes the rank before the pickers' Start reads it.
		Add<SaveAndLoad>(Obj("SaveAndLoad"), s => s.load = false);
		var censor = Add<Censor>(Obj("Censor"));

		// The preview raptor: body (skin), hats, weapons, and the pet following a point beside it.
		var raptor = Obj("Raptor");
		var body = Obj("RaptorBody", raptor);
		Add<MeshRenderer>(body);
		var skin = Add<SkinSelection>(body);
		foreach (var n in skins) Set(skin, n, Mat(n));
		var hat = Add<HatSelection>(Obj("Hats", raptor));
		foreach (var n in hats) Set(hat, n, Obj(n, hat.gameObject, active: false));
		var wep = Add<WeaponSelection>(Obj("Weapons", raptor));
		foreach (var n in weapons) {
			var w = Obj(n, wep.gameObject, active: false);
			Add<AudioSource>(w, a => { a.clip = Clip(n + " sound", 0.5f); a.playOnAwake = false; });
			Set(wep, n, w);
		}
		var petTarget = Obj("PetTarget", raptor, new Vector3(1, 1, -1));
		var petObj = Obj("Pet", pos: new Vector3(3, 0, 1));
		var petList = new GameObject[pets.Length];
		for (int i = 0; i < pets.Length; i++) petList[i] = Obj(pets[i], petObj, active: false);
		var follow = Add<PetFollow>(petObj, f => { f.isCreating = true; f.pets = petList; f.target = petTarget.transform; f.targetPlayer = raptor.transform; });
		var pet = Add<PetsSelection>(Obj("PetSelection"), p => { p.pets = petList; p.petFollow = follow; });

		// Jetpack preview: the holder sounds, its child plays "JetpackStart" (forward on show, backward on hide).
		var holder = Obj("JetpackHolder");
		Add<AudioSource>(holder, a => { a.clip = Clip("jetpack", 1f); a.playOnAwake = false; });
		var jetpack = Obj("Jetpack", holder);
		var open = new AnimationClip { name = "JetpackStart", length = 1.5f };
		Add<Animation>(jetpack, a => { a.clip = open; a.AddClip(open, open.name); });

		var tabs = Obj("CustomiseMenu");
		Add<AudioSource>(tabs, a => { a.clip = Clip("click", 0.2f); a.playOnAwake = false; });
		var page = Add<tabPages>(tabs, t => {
			t.skin = TabSkin();
			t.censor = censor;
			t.arrow = Obj("arrow");
			t.animationHolder = holder;
			t.animationOBJ = jetpack;
			t.skinSelector = skin;
			t.hatSelector = hat;
			t.weaponSelector = wep;
			t.petSelector = pet;
		});
		hat.PageTabs = page;
		wep.PageTabs = page;
		pet.PageTabs = page;
	}

	// Menu's offline preview raptor: OfflineHatWeapon switches on the saved weapon and hat among its inactive children.
	public static void AddOfflineRaptor() {
		var raptor = Obj("OfflineRaptor");
		var o = Add<OfflineHatWeapon>(raptor);
		o.meshBody = Obj("meshBody", raptor);
		foreach (var n in weapons) Set(o, n, Obj(n, raptor, active: false));
		foreach (var n in hats) Set(o, n, Obj(n, raptor, active: false));
	}

	// tabPages names these styles and sets the font size of customStyles 8, 21, 22, 24 and 25.
	static GUISkin TabSkin() {
		return Skin("black", "white", "labelGreen", "createTab", "createTabActive", "label2", "labelBlack", "pixelBox",
			"label2 large", "close", "arrowL", "arrowR", "padlock", "bar", "barOverlay", "spare 15",
			"spare 16", "spare 17", "spare 18", "spare 19", "spare 20", "tab width", "tab title", "spare 23",
			"info height", "name height");
	}

	// Sets a public inspector field named like the object it holds.
	static void Set(Component c, string field, object value) {
		c.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance).SetValue(c, value);
	}
}
