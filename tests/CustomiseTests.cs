/*
 * Xunit tests that load Menu or Customise through step scripts (type, click, wait, screen, show),
 * then check drawn labels and text fields, which hat, weapon and pet children are active, and what
 * is saved in PlayerPrefs. Enter sets exp to rank × 100, marks the first-time prompt as done and
 * names the raptor Rexy, so most tests start straight in the editor. The small builders produce
 * the exact log line for a label, a text field or a lock message.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Menu's offline preview raptor (J8) and the Customise scene (J9-J16), and the rules they rest on.
public class CustomiseTests : GameFixture {
	/// <summary>
	/// The first-time prompt as it appears in the log, with each newline written as a backslash and
	/// n.
	/// </summary>
	const string prompt = "[screen] Label \"Name and create\\nyour Raptor\\nbefore playing!\" (label2)";

	// Customise entered at that rank (its SaveAndLoad recomputes the rank from exp), past the first-time prompt.
	List<string> Enter(int rank, params string[] steps) {
		// Rank 3 becomes 300 exp, for example; the scene works the rank back out from this.
		staticV.exp = rank * 100;
		staticV.FirstCustomise = 1;
		staticV.RaptorName = "Rexy";
		return Run(new[] { "load:Customise", "frames:1" }.Concat(steps).ToArray());
	}

	static string Label(string text, string style = "label2") => "[screen] Label \"" + text + "\" (" + style + ")";
	static string Field(string text) => "[screen] TextField \"" + text + "\" (textfield)";
	static string Locked(int rank) => Label("Unlocks at rank " + rank, "labelBlack");
	/// <summary>
	/// This reads the child's own activeSelf flag, which stays true even when a parent is inactive.
	/// </summary>
	static bool Active(string parent, string child) => GameObject.Find(parent).transform.Find(child).gameObject.activeSelf;

	[Fact]
	public void J8_OfflineRaptorInMenuWearsSavedHatAndWeapon() {
		// With HAIRNUMBER 6 and WEPNUMBER 3 saved, the Menu's offline raptor must show only the
		// santa and colt children active; meshBody lines are left out.
		Prefs(("HAIRNUMBER", "6"), ("WEPNUMBER", "3"), ("FIRSTCUSTOMIZED", "1"), ("RaptorsName", "Rexy"));
		var lines = Run("wait:4", "touch", "frames:1", "show:OfflineRaptor");
		Assert.Contains("[scene] loaded Menu (index 1)", lines);
		Assert.Equal(new[] { "[show]   child colt active=True", "[show]   child santa active=True" },
			lines.Where(l => l.StartsWith("[show]   child") && l.EndsWith("active=True") && !l.Contains("meshBody")));
	}

	[Fact]
	public void J9_TypedNameIsCensoredCutAndSavedOnTabChange() {
		var lines = Enter(1, "type:Sh1tRex", "frames:2", "screen",
			"type:abcdefghijklmnopqrst", "frames:2", "screen", "click:Body");
		// Sh1tRex must show as rawr, and the 20-letter name must be cut to its first 14 letters.
		Assert.Contains(Field("rawr"), lines);
		Assert.Contains(Field("abcdefghijklmn"), lines);
		// The cut name is saved when the tab changes.
		Assert.Equal("abcdefghijklmn", PlayerPrefs.GetString("RaptorsName"));
	}

	[Fact]
	public void J10_FirstTimePromptBlocksTabsUntilSixSeconds() {
		var lines = Run("load:Customise", "click:Body", "frames:1", "screen", "wait:6", "screen", "click:Exit", "frames:1");
		// The check runs between the Body click and the last createTabActive line. The prompt
		// appears after the click and the Info tab stays open; after six seconds the prompt is
		// gone and FIRSTCUSTOMIZED is 1.
		int click = lines.IndexOf("[click] Body"), wait = lines.FindLastIndex(l => l.Contains("(createTabActive)"));
		Assert.True(lines.IndexOf(prompt, click) > click);
		Assert.Contains(Label("Swipe to rotate", "labelBlack"), lines.Skip(click));	// still the Info tab
		Assert.DoesNotContain(prompt, lines.Skip(wait));
		Assert.Equal("1", Saved("FIRSTCUSTOMIZED"));
	}

	[Fact]
	public void J10_PromptDismissedByItsButton() {
		var lines = Run("load:Customise", "click:pixelBox", "frames:1", "screen");
		Assert.DoesNotContain(prompt, lines.Skip(lines.IndexOf("[click] pixelBox")));
		Assert.Equal(1, PlayerPrefs.GetInt("FIRSTCUSTOMIZED"));
	}

	[Fact]
	public void J11_SkinsUnlockByRankFromSavedProgress() {
		Prefs(("EXP", "300"), ("FIRSTCUSTOMIZED", "1"), ("RaptorsName", "Rexy"));
		var lines = Run("wait:4", "touch", "click:Create", "click:Body", "click:arrowR#2", "click:arrowR#2", "click:arrowR#2",
			"frames:1", "screen", "show:RaptorBody", "click:arrowR#2", "frames:1", "screen", "show:RaptorBody");
		// With EXP 300, three steps reach skin 4 (tropical), which is saved. One more step
		// previews skin 5 (artic), locked at rank 5, and the saved number stays 4.
		Assert.Contains(Label("Skin : 4 / 20"), lines);
		Assert.Contains(lines, l => l.StartsWith("[show]   MeshRenderer enabled=True material=tropical "));
		Assert.Contains(Label("Skin : 5 / 20"), lines);
		Assert.Contains(Locked(5), lines);
		Assert.Contains(lines, l => l.StartsWith("[show]   MeshRenderer enabled=True material=artic "));
		Assert.Equal(4, PlayerPrefs.GetInt("RaptorSkinNumber"));
	}

	[Fact]
	public void J12_HatsStepShowTheHatAndSaveUnlockedOnes() {
		// From rank 2, four hat steps end on a hat locked at rank 4. The saved HAIRNUMBER stays 4,
		// with Party's child active and the paper bag's inactive.
		var lines = Enter(2, "click:Body", "click:arrowR", "frames:1", "screen", "click:arrowR", "click:arrowR", "click:arrowR", "frames:1", "screen");
		Assert.Contains(Label("Head : 2 / 27"), lines);
		Assert.Contains(Label("Paper Bag", "labelGreen"), lines);
		Assert.Contains(Label("Party", "labelGreen"), lines);
		Assert.Contains(Locked(4), lines);
		Assert.True(Active("Hats", "party"));
		Assert.False(Active("Hats", "paper"));
		Assert.Equal(4, PlayerPrefs.GetInt("HAIRNUMBER"));
	}

	[Fact]
	public void J13_WeaponsShowStatsFromTheTableAndSaveUnlockedOnes() {
		var lines = Enter(2, "click:Weapons", "click:arrowR", "frames:1", "screen", "show:iphoneTaser", "click:arrowR", "frames:1");
		Assert.Contains(Label("Weapon : 2 / 20"), lines);
		Assert.Contains(Label(staticC.iphoneTaserName, "labelGreen"), lines);
		Assert.Contains(Label("Piercing : " + (staticC.iphoneTaserPiercing ? "Yes" : "No")), lines);
		Assert.Contains(Label(staticC.iphoneTaserInfo.Replace("\n", "\\n")), lines);
		Assert.Contains(lines, l => l.StartsWith("[show]   AudioSource enabled=True playing=True"));
		var bars = GUI.LastPass.Where(c => c.Style == "bar").ToList();	// the colt's, locked at rank 2
		// The bars belong to the colt, locked here: 2.38 × 12 = 28.56, 143 − 71.5 × 0.7 = 92.95
		// and 2.03 × 35 = 71.05. Because it is locked, WEPNUMBER stays 2.
		Assert.Equal(2.38f * staticC.coltDamage, bars[0].Rect.width, 3);
		Assert.Equal(143 - 71.5f * staticC.coltRof, bars[1].Rect.width, 3);
		Assert.Equal(2.03f * staticC.coltRange, bars[2].Rect.width, 3);
		Assert.Contains(GUI.LastPass, c => c.Text == "Unlocks at rank 3");
		Assert.Equal(2, PlayerPrefs.GetInt("WEPNUMBER"));
	}

	[Fact]
	public void J14_PetsFollowAndSaveUpToTheRank() {
		// At rank 80 the pet steps pass Glamorous and Storm Cloud, which are saved up to PETNUMBER
		// 2, then reach Spy, locked at rank 91.
		var lines = Enter(80, "click:Pets", "click:arrowR", "frames:1", "screen", "show:Pet", "click:arrowR", "wait:1", "screen", "show:Pet",
			"click:arrowR", "frames:1", "screen");
		Assert.Contains(Label("Pet and Perk : 1 / 9"), lines);
		Assert.Contains(Label("Glamorous", "labelGreen"), lines);
		Assert.Contains("[show]   child Glamorous active=True", lines);
		Assert.Contains(Label("Storm Cloud", "labelGreen"), lines);
		Assert.Contains("[show]   child StormCloud active=True", lines);
		Assert.Contains(Label("Spy", "labelGreen"), lines);
		Assert.Contains(Locked(91), lines);
		var at = lines.Where(l => l.StartsWith("[show] Pet ")).ToList();
		// Two show lines a second apart must differ, and the pet must end within 0.3 metres of
		// PetTarget.
		Assert.NotEqual(at[0], at[1]);	// moving to the point beside the raptor
		Assert.InRange(Vector3.Distance(GameObject.Find("Pet").transform.position, GameObject.Find("PetTarget").transform.position), 0, 0.3f);
		Assert.Equal(2, PlayerPrefs.GetInt("PETNUMBER"));
	}

	[Fact]
	public void J15_JetpackPreviewHidesAndShows() {
		var lines = Enter(1, "wait:2", "click:Hide jetpack", "frames:1");
		// hiding plays the clip backward
		var state = GameObject.Find("Jetpack").GetComponent<Animation>()["JetpackStart"];
		// Hiding runs JetpackStart at speed −1, starting from a time of 1.4 to 1.5 seconds.
		Assert.Equal(-1f, state.speed);
		Assert.InRange(state.time, 1.4f, 1.5f);
		lines.AddRange(Runner.More("show:Jetpack", "show:JetpackHolder", "wait:1.6", "show:Jetpack",
			"wait:0.3", "click:Show jetpack", "frames:1", "show:Jetpack"));
		var shown = lines.Select((l, i) => (l, i)).Where(p => p.l.StartsWith("[show] Jetpack ")).Select(p => p.l.Split(' ')[2] + " " + lines[p.i + 1].Split(' ').Last());
		// Shortly after hiding starts the jetpack is still active, after another 1.6 seconds it is
		// inactive with no animation, and showing it plays the clip forward again.
		Assert.Equal(new[] { "active=True playing=JetpackStart(speed=-1)", "active=False playing=none", "active=True playing=JetpackStart" }, shown);
		Assert.Contains("[show]   AudioSource enabled=True playing=True clip=jetpack", lines);
		Assert.Equal(1f, GameObject.Find("Jetpack").GetComponent<Animation>()["JetpackStart"].speed);
	}

	[Fact]
	public void J16_ExitSavesAndReturnsToMenu() {
		var lines = Enter(3, "type:Velocity", "frames:1", "click:Body", "click:arrowR", "click:Exit", "frames:1");
		Assert.Contains("[scene] loaded Menu (index 1)", lines);
		// Velocity is saved as velocity, and one hat step saves HAIRNUMBER 2. Exit writes both and
		// then shows the paper bag on the Menu's offline raptor.
		Assert.Equal("velocity", Saved("RaptorsName"));
		Assert.Equal("2", Saved("HAIRNUMBER"));
		Assert.True(Active("OfflineRaptor", "paper"));
	}

	[Fact]
	public void HatsOfEggAndKillsUnlockOnlyWhenEarned() {
		// With 20 T-Rex kills and the egg found, four hat steps left must show Tyrannosaurus and
		// Egg Head without a padlock. The Spinosaurus and Tank'ceratops hats stay locked, and
		// HAIRNUMBER 24 is saved.
		staticV.BossesKilledTrex = 20;
		staticV.easterEggFound = 1;
		var lines = Enter(1, "click:Body", "click:arrowL", "frames:1", "screen", "click:arrowL", "frames:1", "screen",
			"click:arrowL", "frames:1", "screen", "click:arrowL", "frames:1", "screen");
		int trex = lines.IndexOf(Label("Tyrannosaurus", "labelGreen")), egg = lines.IndexOf(Label("Egg Head", "labelGreen"));
		Assert.DoesNotContain(lines.Skip(trex).Take(8), l => l.Contains("padlock"));
		Assert.Contains(Label("Defeat 25 Spinosaurus", "labelBlack"), lines);
		Assert.Contains(Label("Defeat 15 Tank'ceratops", "labelBlack"), lines);
		Assert.DoesNotContain(lines.Skip(egg), l => l.Contains("padlock"));
		Assert.Equal(24, PlayerPrefs.GetInt("HAIRNUMBER"));
	}

	[Fact]
	public void SkinsOfEggAndKillsStayLockedWithoutThem() {
		// At rank 50 with no kills and no egg, four skin steps left start at skin 20. The kill and
		// egg skins show their requirements and ghostly green has no padlock, so only skin 17 is
		// saved.
		var lines = Enter(50, "click:Body", "click:arrowL#2", "frames:1", "screen", "click:arrowL#2", "frames:1", "screen",
			"click:arrowL#2", "frames:1", "screen", "click:arrowL#2", "frames:1", "screen");
		Assert.Contains(Label("Skin : 20 / 20"), lines);
		Assert.Contains(Label("Defeat 20 T-Rex", "labelBlack"), lines);
		Assert.Contains(Label("Defeat 30 Spinosaurus", "labelBlack"), lines);
		Assert.Contains(Label("Find Easter Egg to Unlock", "labelBlack"), lines);
		Assert.DoesNotContain(lines.Skip(lines.IndexOf(Label("ghostly green", "labelGreen"))), l => l.Contains("padlock"));
		Assert.Equal(17, PlayerPrefs.GetInt("RaptorSkinNumber"));
	}

	[Fact]
	public void TabChangeShowsTheSavedChoiceAgain() {
		var lines = Enter(1, "click:Body", "click:arrowR", "click:arrowR", "frames:1", "screen", "click:Pets", "click:arrowL", "frames:1", "screen",
			"click:Body", "frames:1", "screen");
		// On the Pets tab at rank 1, one step left shows a choice locked at rank 155, so PETNUMBER
		// stays 0. Going back to Body shows the saved head 2 again, with its paper child active.
		Assert.Contains(Label("Rayman", "labelGreen"), lines);
		Assert.Contains(Locked(155), lines);
		Assert.Equal(Label("Head : 2 / 27"), lines.Last(l => l.StartsWith("[screen] Label \"Head")));
		Assert.True(Active("Hats", "paper"));
		Assert.False(Active("Hats", "rayman"));
		Assert.Equal(0, PlayerPrefs.GetInt("PETNUMBER"));
	}

	[Fact]
	public void CensorCatchesSwearsAndStaffNames() {
		var lines = Enter(1, "type:FUCKrex", "frames:2", "screen", "type:a d m i n", "frames:2", "screen",
			"type:d3v3l0p3r", "frames:2", "screen", "type:CoolRex", "frames:2", "screen");
		// FUCKrex must become rawwrr, a d m i n and d3v3l0p3r must become imposter, and CoolRex
		// must only be lowercased.
		Assert.Equal(new[] { Field("rawwrr"), Field("imposter"), Field("imposter"), Field("coolrex") },
			lines.Where(l => l.StartsWith("[screen] TextField")));
	}

	[Fact]
	public void BlankOrPaddedNameBecomesEnterName() {
		// Both the name with a double space and the empty name must end as "enter name", both in
		// staticV.RaptorName and in PlayerPrefs.
		var lines = Enter(1, "type:rex  rex", "frames:2", "screen", "type:", "frames:1", "click:Body");
		Assert.Contains(Field("enter name"), lines);
		Assert.Equal("enter name", staticV.RaptorName);
		Assert.Equal("enter name", PlayerPrefs.GetString("RaptorsName"));
	}

	[Fact]
	public void StaffNamesAreOnlyLowercasedAndMayBeLonger() {
		// With isAdmin set, the 22-letter name must be kept whole and only lowercased.
		staticV.isAdmin = true;
		Assert.Contains(Field("adminrexthegreatestone"), Enter(1, "type:AdminRexTheGreatestOne", "frames:2", "screen"));
	}
}
