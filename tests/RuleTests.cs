/*
 * Pushes the same commands into edge cases: thresholds for sprinting and warnings, floors at zero,
 * which kills and meals count toward a mission, the last mission, survival mode, refused
 * purchases, and commands that the game rejects with ArgumentException.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
	[Fact]
	public void SpeedFollowsEnergy_SprintNeedsEnergyAndWater()
	{
		Start();
		pc.energyCurrent = 50;
		// One joy step at half energy moves the snake 0.09 forward.
		Do("joy 0 1");
		Assert.Equal(0.09f, z, 3);
		Do("joy 0 0");
		// Sprinting is refused at energy 5 and at water 4, and in each case the other stat is left
		// untouched.
		pc.energyCurrent = 5;
		Do("press btnRun");
		Assert.Equal((1f, 100), (pc.speedFocus, pc.waterCurrent));
		pc.energyCurrent = 100;
		pc.waterCurrent = 4;
		Do("press btnRun");
		Assert.Equal((1f, 100), (pc.speedFocus, pc.energyCurrent));
	}

	[Fact]
	public void AttackCostsEnergyOncePerSwing_FlooredAtZero()
	{
		Start();
		pc.energyCurrent = 3;
		// From 3 energy the swings leave energy at 0, not below, and the rabbit ends at 10 health,
		// the same as after a single hit.
		Do("touch FOOD Rabbit", "press btnAttack", "press btnAttack");
		Assert.Equal((0, 10f), (pc.energyCurrent, Get<Animal>("FOOD Rabbit").Health));
	}

	[Fact]
	public void EatingCountsOnlyTheMissionsFoodInsideItsZone()
	{
		Start(mission: 4);
		// Only one of the two meals inside NorthTown counts for mission 4, and eggs outside the
		// zone count for nothing, yet each of the four meals gives 20 XP.
		Do("touch FOOD Egg", "press btnFood");
		Assert.Equal(0, pc.currentEat);
		Do("enter NorthTown", "touch FOOD Mouse", "press btnFood", "touch FOOD Egg", "press btnFood");
		Assert.Equal(1, pc.currentEat);
		Do("exit NorthTown", "touch FOOD Egg", "press btnFood");
		Assert.Equal((1, 80), (pc.currentEat, info.XP));
	}

	[Fact]
	public void KillMissionIsWonByKillsOfItsKind()
	{
		Start(mission: 3);
		// A horse kill is counted but does not win mission 3; the rabbit kill does, and
		// LevelCurrent moves to 4.
		Get<Animal>("FOOD Horse").Health = 0;
		Do("wait 0.02");
		Assert.Equal((1, GameManager.GameState.Gameplay), (pc.currentHorse, state));
		Do("touch FOOD Rabbit", "press btnAttack", "wait 0.7", "press btnAttack");
		Assert.Equal((1, GameManager.GameState.Win, 4), (pc.currentRabbits, state, info.LevelCurrent));
	}

	[Fact]
	public void LastMissionStaysTheLastWhenWon()
	{
		Start(mission: 15);
		// Winning mission 15 pays 1500 gold and keeps LevelCurrent at 15.
		pc.currentBear = 1;
		Do("wait 0.02");
		Assert.Equal((GameManager.GameState.Win, 15, 1500), (state, info.LevelCurrent, info.xpCurrency));
	}

	[Fact]
	public void NoDrinkWhenWaterIsFull()
	{
		Start();
		// Nothing is drunk at full water, and PTC.coltag stays null.
		Do("touch RIVER FOOD", "press btnFood");
		Assert.Equal(100, pc.waterCurrent);
		Assert.Null(pc.PTC.coltag);
	}

	[Fact]
	public void SurvivalNeverWinsNorLoses()
	{
		Start(survival: true);
		Assert.Equal("生存", pc.TEXTMISS.text);
		Assert.False(pc.TEXTINFO.enabled);
		Do("touch FOOD Mouse", "press btnFood");
		pc.healthCurrent = 0;
		Do("wait 0.1");
		Assert.Equal((GameManager.GameState.Gameplay, 1, 0), (state, info.LevelCurrent, info.xpCurrency));
		Do("wait 5");
		Assert.Equal(100, pc.healthCurrent);
	}

	[Fact]
	public void PurchaseRefusedAtLevelTen_CritUnlocksAtPlayerLevel21()
	{
		Start();
		info.PENERGY = 10;
		info.PLEVEL = 21;
		info.xpCurrency = 100000;
		Do("press btnUpgrade");
		Assert.Contains("active=False", game.Show("buyEnergy"));
		Assert.Equal("crit_unlocked", Get<UnityEngine.UI.Image>("crit").sprite.name);
		Get<UpgradeBox>("UpgradeBox").IncreaseType(1);
		Assert.Equal((10, 100000), (info.PENERGY, info.xpCurrency));
	}

	[Fact]
	public void HealthWarningShowsWhenHealthFallsToAQuarter()
	{
		Start();
		pc.healthCurrent = 26;
		Do("wait 0.02");
		Assert.False(pc.inHp.GetBool("LOW"));
		pc.healthCurrent = 25;
		Do("wait 0.02");
		Assert.True(pc.inHp.GetBool("LOW"));
	}

	[Fact]
	public void WizardsFarAwayNeitherChaseNorCast()
	{
		Start();
		Do("breed", "enter WizardsSpawn", "wait 5");
		Assert.Equal(100, pc.healthCurrent);
	}

	[Fact]
	public void MistakenCommandsAreRefusedAndTheRunGoesOn()
	{
		Start();
		// Each of these is malformed or names nothing that the command can use, so each throws,
		// and the stick still works afterward.
		foreach (string mistake in new[] { "fly", "joy 1", "wait soon", "press nothing", "press btnFood", "touch Sounder", "enter Wizard 1" })
			Assert.Throws<ArgumentException>(() => game.Command(mistake));
		Do("joy 0 1");
		Assert.True(z > 0f);
	}
}
