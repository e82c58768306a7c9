/*
 * Tests player profiles and RPG units on the Lua-started game from LuaScene. Profiles are created
 * by Lua on first use and stored in EvilPlayerPrefs, and units take their stats from the Lua
 * createStats functions. Perks are added by mode, and the Lua global perks is expected to collect
 * a plus or minus entry for each perk added or removed, so tests can see which hooks ran.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Player profiles made by Lua and kept in prefs; RPG units, their stats and perks.
public class RpgTests : IDisposable {
	readonly string dir = Path.Combine(Path.GetTempPath(), "rpgtests-" + Guid.NewGuid().ToString("N"));
	readonly LogLines log;
	readonly PlayerProfileManager profiles = PlayerProfileManager.Self;

	public RpgTests() {
		log = LuaScene.Start(dir);
	}

	public void Dispose() {
		Frames.Reset();
		Application.persistentDataPath = null;
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// The values the test Lua scripts give a new tester profile, checked both after creation and
	/// after loading.
	/// </summary>
	static void AssertTester(PlayerProfile p) {
		Assert.Equal("tester", p.playerName);
		Assert.Equal(250f, p.playerStats.getStatValue("Resources", "Money"));
		Assert.Equal("Tester", p.playerStats.getStatString("Generics", "Name"));
		Assert.Equal(2, p.inventory["Weapons"].capacity);
		Assert.Equal(2, p.inventory["Weapons"].slots.Length);
	}

	[Fact]
	public void ProfileMadeByLuaIsSavedAndLoadedBackInTheNextRun() {
		profiles.loadOrCreatePlayerProfile("tester");
		Assert.True(log.Has("Creating profile for player tester"));
		AssertTester(PlayerProfileManager.currentPlayer);

		// Resets the prefs cache and the current player, so the second call has to load the
		// profile saved by the first.
		LuaScene.NewRun();
		PlayerProfileManager.currentPlayer = null;
		profiles.loadOrCreatePlayerProfile("tester");
		Assert.True(log.Has("Loading profile for player tester"));
		AssertTester(PlayerProfileManager.currentPlayer);
	}

	[Fact]
	public void CorruptProfileDataMakesANewOne() {
		// Truncated XML under the profile key makes loading fail; a new profile is then made and
		// saved, replacing it with a full XML document.
		EvilPlayerPrefs.SetString(profiles.buildProfileName("tester"), "<PlayerProfile><playerStats>");
		profiles.loadOrCreatePlayerProfile("tester");
		Assert.True(log.Has("Error in player profile data for player tester, creating a new one"));
		AssertTester(PlayerProfileManager.currentPlayer);
		Assert.StartsWith("<?xml", EvilPlayerPrefs.GetString(profiles.buildProfileName("tester")));
	}

	[Fact]
	public void UnitsGetTheirStatsFromCreateStats() {
		RPGUnit unit = GameUnitFactory.getRPGUnit("probe");
		Assert.Equal("Probe", unit.objectStats.getStatString("Generics", "Name"));
		Assert.Equal(40f, unit.objectStats.getStatValue("Body", "Life"));
		Assert.True(unit.pickable);
		Assert.Equal(40f, GameUnitFactory.getEmptyGameUnit("probe").rpgUnit.objectStats.getStatValue("Body", "Life"));
		// An unknown unit name gives null and a log line instead of an exception.
		Assert.Null(GameUnitFactory.getRPGUnit("nobody"));
		Assert.True(log.Has("getRPGUnit: nobody gameUnit not found"));
	}

	/// <summary>
	/// Steps in 0.1 s frames; rounding rather than truncating keeps the step count exact when the
	/// float division lands just below a whole number.
	/// </summary>
	static void Run(float seconds) {
		for (int i = Mathf.RoundToInt(seconds / 0.1f); i > 0; i--) Frames.Step(0.1f);
	}

	[Fact]
	public void PerksActByModeAndTheTimedOneIsRemovedAfterItsTime() {
		foreach (string p in new[] { "Potion", "Shield", "Haste" }) PerkFactory.Self.addPerk(p);
		Assert.Equal(perkMode.timed, PerkFactory.Self.getPerk("Haste").mode);
		Assert.Equal(2f, PerkFactory.Self.getPerk("Haste").perkDuration);
		RPGUnit unit = GameUnitFactory.getRPGUnit("probe");
		foreach (string p in new[] { "Potion", "Shield", "Haste" }) unit.addPerk(p);

		Assert.Equal(1f, unit.objectStats.getStatValue("Perks", "Potion"));
		Assert.Equal(perkMode.oneShot, PerkFactory.Self.getPerk("Potion").mode);
		Assert.Equal("Shield", Assert.Single(unit.permanentPerks).perkType);
		Assert.Equal("Haste", Assert.Single(unit.timedPerks).perkType);
		// Haste lasts 2 s: it is still present after 1.5 s and gone by 2.5 s, while the permanent
		// Shield stays.
		Run(1.5f);
		Assert.Single(unit.timedPerks);
		Run(1f);
		Assert.Empty(unit.timedPerks);
		Assert.Single(unit.permanentPerks);
		unit.removePerk(unit.permanentPerks[0]);
		Assert.Empty(unit.permanentPerks);
		// Potion is one-shot: it adds its stat but is never kept in a perk list, so the string
		// holds no minus entry for it.
		Assert.Equal("+Potion+Shield+Haste-Haste-Shield", LuaScene.Lua("perks"));
	}

	[Fact]
	public void TearDownDropsTheTimedPerksEasing() {
		PerkFactory.Self.addPerk("Haste");
		RPGUnit unit = GameUnitFactory.getRPGUnit("probe");
		unit.addPerk("Haste");
		// After tearDown, Haste is still listed after 3 s, past its 2 s duration, and no minus
		// entry appears, so its timed removal never ran.
		unit.tearDown();
		Run(3f);
		Assert.Single(unit.timedPerks);
		Assert.Equal("+Haste", LuaScene.Lua("perks"));
	}
}
