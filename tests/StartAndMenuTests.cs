/*
 * Boots the game through Run steps and checks logged lines, saved prefs and staticV across start,
 * menu, adverts, music and high scores. SavedRaptor and Prefs seed storage before a run.
 * Runner.Reset starts a new boot that keeps those prefs, and Runner.More continues the current
 * one. Some tests take the servers down, use a scores list of their own, or register a changed
 * Menu scene.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Boot, progress, adverts, music and the main menu (J1-J7), and the rules they rest on.
public class StartAndMenuTests : GameFixture {
	static readonly (string, string)[] progress = { ("BOSSESKILLEDTREX", "5"), ("GAMESPLAYED", "3"), ("PAGESVIEWED", "10"), ("EXP", "400") };

	[Fact]
	public void J1_BootReadsProgressAndTouchLoadsMenu() {
		SavedRaptor(progress);
		// touchObj is hidden at 3 s and shown by 4 s. The position part of each line is cut off
		// before comparing.
		var lines = Run("wait:3", "show:touchObj", "wait:1", "show:touchObj", "touch", "wait:1");
		Assert.Equal(new[] { "[show] touchObj active=False", "[show] touchObj active=True" },
			lines.Where(l => l.StartsWith("[show] touchObj")).Select(l => l.Substring(0, l.IndexOf(" position"))));
		Assert.Equal(4, staticV.rank);
		Assert.Equal("rex", staticV.RaptorName);
		Assert.Contains("[scene] loaded Menu (index 1)", lines);
		// Saved progress raises no cheat report.
		Assert.DoesNotContain(lines, l => l.Contains("cheatsubmit2.php"));
	}

	[Fact]
	public void J2_TamperedValueReportsCheatAndBans() {
		// Prefs stores values as given. The check posts a report with the name and saves a number
		// from 1 to 100.
		Prefs(("RaptorsName", "Rex"), ("ISDEVELOPER", "1"));
		var lines = Run("wait:5", "show:touchObj");
		Assert.Contains(lines, l => l.StartsWith("[http] POST http://www.game-reports.example/gameScripts/cheatsubmit2.php? game=") && l.EndsWith("&name=Rex"));
		Assert.InRange(int.Parse(Saved("hug8ui02i3")), 1, 100);
		Assert.Contains(lines, l => l.StartsWith("[show] touchObj active=True"));
	}

	[Fact]
	public void J2_ServerDownTriesBackupAndWritesNoBan() {
		ServerDown();
		Prefs(("RaptorsName", "Rex"), ("ISDEVELOPER", "1"));
		var lines = Run("wait:5", "show:touchObj");
		// When the main server is down, the report goes to the backup host. Nothing is saved and
		// touchObj stays hidden.
		Assert.Contains(lines, l => l.StartsWith("[http] POST http://203.0.113.10/cheatsubmit2.php?"));
		Assert.Equal("", Saved("hug8ui02i3"));
		Assert.Contains(lines, l => l.StartsWith("[show] touchObj active=False"));
	}

	[Fact]
	public void UnknownColourIsReportedToo() {
		Prefs(("RaptorsName", "Rex"), ("COLOUR", "black"));
		Assert.Contains(Run("wait:1"), l => l.Contains("cheatsubmit2.php"));
	}

	[Fact]
	public void J3_CountersSavedAndReadBack() {
		SavedRaptor(progress);
		// Boot plus touch counts a page view, taking 10 to 11. The second boot after Reset reads
		// 11 and raises it to 12, while games played stays 3 since no map was played.
		Run("wait:4", "touch", "wait:1");
		Assert.Equal("11", Saved("PAGESVIEWED"));
		Runner.Reset();
		Run("wait:1");
		Assert.Equal(12, staticV.PagesViewed);
		Assert.Equal(3, staticV.GamesPlayed);
	}

	[Fact]
	public void J4_TopScoreSubmittedAndListed() {
		Prefs(("RaptorsName", "BigRex"), ("FIRSTCUSTOMIZED", "1"), ("EXP", "10000"), ("BOSSESKILLEDTREX", "100"));
		var lines = new List<string>();
		// A list of its own (other tests post scores too); the list asked for once the submit is answered.
		WithOwnServer(null, () => {
			lines = Run("wait:1");
			// Polls up to 500 times, 10 ms apart, one frame each, until the reply to the score
			// post is logged.
			for (int i = 0; i < 500 && !lines.Any(l => l.StartsWith("[http] reply http://www.scores.example/")); i++) {
				Thread.Sleep(10);
				lines.AddRange(Runner.More("frames:1"));
			}
			lines.AddRange(Runner.More("load:Highscores", "wait:3", "screen"));
		});
		// The name is sent in lower case.
		Assert.Contains(lines, l => l.StartsWith("[http] POST http://www.scores.example/highscores/ScoresROd.php? name=bigrex&rank=101&bosskills=100&"));
		Assert.Contains("[screen] Label \"bigrex - 101 - 100\" (label)", lines);
	}

	[Theory]
	[InlineData("300", 1)]
	[InlineData("200", 0)]
	public void J5_AdvertEveryFifthMenuVisitFromRank3(string exp, int adverts) {
		Prefs(("RaptorsName", "Rex"), ("EXP", exp));
		// The touch and four loads make five menu visits, so EXP 300 shows one advert and EXP 200
		// none.
		var lines = Run("wait:4", "touch", "wait:1", "load:Menu", "frames:1", "load:Menu", "frames:1", "load:Menu", "frames:1", "load:Menu", "frames:1");
		Assert.Equal(adverts, lines.Count(l => l == "[advert] advert shown"));
	}

	[Fact]
	public void J6_MusicStopsInMapsAndComesBack() {
		SavedRaptor(progress);
		var lines = Run("wait:1", "show:Music", "load:Aftiki Beach", "frames:1", "show:Music", "load:Menu", "frames:1", "show:Music")
			.Where(l => l.Contains("AudioSource")).ToList();
		// Three lines: menu playing, map stopped, menu playing again.
		Assert.Equal(3, lines.Count);
		Assert.Contains("playing=True", lines[0]);
		Assert.Contains("playing=False", lines[1]);
		Assert.Contains("playing=True", lines[2]);
	}

	[Theory]
	[InlineData("Play", "Customise")]
	[InlineData("Create", "Customise")]
	[InlineData("Bonus", "Bonus")]
	[InlineData("Scores", "Highscores")]
	public void J7_MenuButtons(string button, string scene) {
		Assert.Contains(Run("load:Menu", "click:" + button), l => l.StartsWith("[scene] loaded " + scene + " "));
	}

	[Fact]
	public void J7_PlayWithNameGoesToNewsAndNameIsCensoredAndSaved() {
		// The name is censored to "rawr" when saved. With FIRSTCUSTOMIZED set, Play leads to
		// newsVersion, and exactly one decoration lights, never event 0.
		Prefs(("RaptorsName", "Sh1t"), ("FIRSTCUSTOMIZED", "1"));
		var lines = Run("wait:4", "touch", "show:Menu", "click:Play");
		Assert.Contains("[scene] loaded newsVersion (index 3)", lines);
		Assert.Equal("rawr", Saved("RaptorsName"));
		var lit = lines.Where(l => l.Contains("child event") && l.EndsWith("active=True")).ToList();
		Assert.Single(lit);
		Assert.DoesNotContain("event 0", lit[0]);
	}

	// A menu with fewer decorations than the usual five switches one of its own on.
	[Fact]
	public void J7_MenuWithThreeDecorationsLightsOneOfThem() {
		Engine.RegisterScene(1, "Menu", () => {
			StartScenes.Menu();
			var menu = FindComponent<mainMenuButtons>();
			menu.events = menu.events.Take(3).ToArray();
		});
		// Eight seeds vary the random pick. No error and one lit child show the choice stays
		// within three.
		for (int seed = 0; seed < 8; seed++) {
			UnityEngine.Random.HostSeed(seed);
			var lines = Run("load:Menu", "show:Menu");
			Assert.DoesNotContain(lines, l => l.StartsWith("[error]"));
			Assert.Single(lines, l => l.Contains("child event") && l.EndsWith("active=True"));
		}
	}

	// The engine allows no Screen call while it makes a script (constructor, field initializers): each reads it on starting.
	[Fact]
	public void EveryScriptIsMadeWithoutReadingTheScreen() {
		var holder = new GameObject("holder");
		// On an inactive holder, AddComponent only constructs each script without running Awake,
		// so the loop checks construction alone.
		holder.SetActive(false);
		foreach (var type in typeof(Chat).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract))
			holder.AddComponent(type);
	}
}
