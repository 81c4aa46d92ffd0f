using System.Linq;
using UnityEngine;
using static Build;

// newsVersion (terms, ban notice, version check and news picture), Bonus (own stats and links)
// and Highscores (top-100 list).
public static class NewsBonusScores {
	public static void NewsVersion() {
		var gui = Obj("VersionNews");
		var vcsip = Add<VCSIP>(gui);
		var cheatSubmit = Add<CheatSubmit>(gui);
		// Start sets the font of customStyles[8].
		var versionNews = Add<VersionNews>(gui, v => {
			v.customSkin = Skin(Styles(9, "white", "pixelBox", "label2", "deny", "accept", "arrowL", "arrowR", "restart"));
			v.versionChecker = vcsip;
			v.cheatSubmitter = cheatSubmit;
		});
		vcsip.VersionNewsView = versionNews;
		cheatSubmit.versionNews = versionNews;

		// The news picture: urlRender loads newsRO.jpg into this GUITexture's texture; it fades in.
		var news = Obj("News", pos: new Vector3(0.5f, 0.5f, 0));
		var picture = Add<GUITexture>(news, t => { t.texture = Tex(); t.pixelInset = new Rect(-64, 40, 128, 64); });
		Add<guiTextureFontFix>(news, f => f.justHeight = 3);
		Add<fadeInOut>(news, f => { f.myGui = picture; f.fadeOut = false; });
		Add<urlRender>(news);

		Add<SaveAndLoad>(Obj("SaveAndLoad"), s => s.load = false);
	}

	public static void Bonus() {
		var gui = Obj("Bonus");
		Add<Bonus>(gui, b => b.customSkin = Skin("white", "arrowL", "facebook", "twitter", "youtube", "contact", "website", "fanart", "empty"));
		Add<SaveAndLoad>(gui, s => s.load = false);
	}

	public static void Highscores() {
		var gui = Obj("Scores");
		// Start sets the font of customStyles[8] and [25].
		Add<Scores>(gui, s => s.skin = Skin(Styles(26, "white", "help", "arrowL", "pixelBox", "label2", "close")));
		Add<SaveAndLoad>(gui, s => s.load = false);
	}

	// The named styles, padded with unnamed ones up to count (for skins the code indexes).
	static string[] Styles(int count, params string[] names) {
		return names.Concat(Enumerable.Range(names.Length, System.Math.Max(0, count - names.Length)).Select(i => "style" + i)).ToArray();
	}
}
