/*
 * Drives the game only through SnakeExample's text commands, such as "joy x y" for the stick,
 * "wait s" for seconds of play, "press", "touch", "enter" and "exit". It reads the results from
 * the player controller, the game manager, the UI text that Show gives and the saved
 * PlayerPrefs.txt. Start writes the tutorial flag and the mission before it builds the game, so
 * the game begins from them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scene through its commands, from empty saved data.</summary>
public abstract class SceneTest
{
	protected SnakeExample game;
	protected PlayerController pc { get { return game.pc; } }
	protected GameManager.PlayerInfo info { get { return game.gm.playerInfo; } }
	protected GameManager.GameState state { get { return game.gm.gameState; } }
	protected float z { get { return pc.player.transform.position.z; } }

	/// <summary>A new player on a mission, with the tutorial done unless told otherwise.</summary>
	protected void Start(int mission = 1, bool survival = false, bool tutorialDone = true)
	{
		// Wiped first so that values saved by an earlier test cannot leak into this one.
		PlayerPrefs.DeleteAll();
		StaticData.TutorialCompleted = tutorialDone;
		PlayerPrefs.SetInt("LevelCurrent", mission);
		game = new SnakeExample(survival);
	}

	protected void Do(params string[] commands)
	{
		foreach (string command in commands)
			game.Command(command);
	}

	/// <summary>
	/// Find sees only active objects, so a hidden or missing name throws NullReferenceException
	/// here.
	/// </summary>
	protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
}

/// <summary>One test for each thing the game does, played as a player would.</summary>
public class JobTests : SceneTest
{

	[Fact]
	public void JoystickMovesTurnsAndSpendsEnergy()
	{
		Start();
		// Two seconds at full forward stick take the snake past z 10 and cost energy; a second of
		// rest then lets energy climb back.
		Do("joy 0 1", "wait 2");
		Assert.True(z > 10f);
		int tired = pc.energyCurrent;
		Assert.True(tired < 100);
		Do("joy 1 0", "wait 0.5");
		Assert.InRange(pc.player.transform.eulerAngles.y, 100f, 200f);
		Do("joy 0 0", "wait 1");
		Assert.True(pc.energyCurrent > tired);
	}

	[Fact]
	public void SprintDoublesSpeedForFiveSeconds()
	{
		Start();
		// One press costs 10 energy and 5 water at once.
		Do("press btnRun");
		Assert.Equal((90, 95, 2f), (pc.energyCurrent, pc.waterCurrent, pc.speedFocus));
		Do("wait 5.1");
		Assert.Equal(1f, pc.speedFocus);
	}

	[Fact]
	public void AttackHurtsTheAnimalInFront()
	{
		Start();
		Do("touch FOOD Rabbit", "press btnAttack");
		Assert.Equal(95, pc.energyCurrent);
		Assert.Equal(10f, Get<Animal>("FOOD Rabbit").Health);
	}

	[Fact]
	public void EatingFoodGivesXpAndRemovesIt_WheatStays()
	{
		Start();
		pc.foodCurrent = 50;
		// The egg gives 20 food (50 to 70) and 20 XP and is removed, leaving two eggs of that
		// name; the wheat gives 20 food, no XP, and stays.
		Do("touch FOOD Egg", "press btnFood");
		Assert.Equal((70, 20), (pc.foodCurrent, info.XP));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("food").Count(o => o.name == "FOOD Egg"));
		Do("touch WheatField FOOD", "press btnFood");
		Assert.Equal((90, 20), (pc.foodCurrent, info.XP));
		Assert.NotNull(GameObject.Find("WheatField FOOD"));
	}

	[Fact]
	public void DrinkFromRiverAndBarrel_BarrelComesBack()
	{
		Start();
		pc.waterCurrent = 50;
		Do("touch RIVER FOOD", "press btnFood");
		Assert.Equal(70, pc.waterCurrent);
		Do("touch water_barrel FOOD", "press btnFood");
		Assert.Equal(90, pc.waterCurrent);
		MeshRenderer barrel = Get<MeshRenderer>("water_barrel FOOD");
		// The barrel is still off, with no food button, 29.5 seconds after drinking and back a
		// second later, so its refill lands between those times.
		Do("wait 29.5");
		Assert.False(barrel.enabled);
		Assert.Contains("active=False", game.Show("btnFood"));
		Do("wait 1");
		Assert.True(barrel.enabled);
		Assert.Equal("water", barrel.tag);
		Assert.True(Get<water_barrel>("water_barrel FOOD").enable);
	}

	[Fact]
	public void FoodButtonShowsForFoodInFront()
	{
		Start();
		Do("touch FOOD Egg");
		Assert.Contains("active=True image=eat", game.Show("btnFood"));
		Do("touch RIVER FOOD");
		Assert.Contains("active=True image=drink", game.Show("btnFood"));
		Do("untouch");
		Assert.Contains("active=False", game.Show("btnFood"));
	}

	[Fact]
	public void OneJumpAtATime()
	{
		Start();
		Rigidbody body = pc.player.GetComponent<Rigidbody>();
		Do("press btnJump");
		Assert.Equal(("Jump", 6f), (pc.anim.clip, body.velocity.y));
		// The velocity is zeroed so that a later press shows whether the snake jumps again: one
		// second on it does not, two seconds on it does.
		body.velocity = Vector3.zero;
		Do("wait 1", "press btnJump");
		Assert.Equal(0f, body.velocity.y);
		Do("wait 1", "press btnJump");
		Assert.Equal(6f, body.velocity.y);
	}

	[Fact]
	public void HungerAndThirstWearTheSnakeDown()
	{
		Start();
		// In 4.1 seconds food drops by 2 and water by 1; from 1 each they stop at 0 and health
		// loses 2 instead, which the bar shows as 0.98.
		Do("wait 4.1");
		Assert.Equal((98, 99), (pc.foodCurrent, pc.waterCurrent));
		pc.foodCurrent = 1;
		pc.waterCurrent = 1;
		Do("wait 4.1");
		Assert.Equal((0, 0, 98), (pc.foodCurrent, pc.waterCurrent, pc.healthCurrent));
		Assert.True(pc.inFd.GetBool("LOW") && pc.inWt.GetBool("LOW"));
		Assert.True(Get<Image>("FadeRed").color.a > 0.5f);
		Assert.Equal(0.98f, pc.barHealth.fillAmount, 3);
	}

	[Fact]
	public void DeathInTheStoryLosesTheRunAndRespawns()
	{
		Start();
		Do("joy 0 1", "wait 0.5", "joy 0 0");
		pc.healthCurrent = 0;
		Do("wait 0.1");
		Assert.Equal(GameManager.GameState.Lose, state);
		Assert.True(Get<Image>("FadeDeath").enabled);
		// Pausing and resuming keep the Lose state; five seconds on, the snake is back at z 0 with
		// full health and water.
		Do("press btnPause", "press btnResume", "wait 5");
		Assert.Equal(GameManager.GameState.Lose, state);
		Assert.Equal((100, 100, 0f), (pc.healthCurrent, pc.waterCurrent, z));
		Assert.False(Get<Image>("FadeDeath").enabled);
	}

	[Fact]
	public void XpRaisesTheLevelAndGivesAllies()
	{
		Start();
		// 400 XP at level 1 is not enough and 401 is, which zeroes XP; level 4 with 1001 XP
		// reaches 5 and one ally, and level 9 with 2001 reaches 10 and one child.
		info.XP = 400;
		Do("wait 0.02");
		Assert.Equal(1, info.PLEVEL);
		info.XP = 401;
		Do("wait 0.02");
		Assert.Equal((2, 0, "2"), (info.PLEVEL, info.XP, pc.counterLEVEL.text));
		info.PLEVEL = 4;
		info.XP = 1001;
		Do("wait 0.02");
		Assert.Equal((5, 1, 0), (info.PLEVEL, info.allyAmount, info.childAmount));
		info.PLEVEL = 9;
		info.XP = 2001;
		Do("wait 0.02");
		Assert.Equal((10, 1, 1), (info.PLEVEL, info.allyAmount, info.childAmount));
	}

	[Fact]
	public void MetMissionPaysGoldAndSavesTheNext()
	{
		Start(mission: 2);
		Assert.Equal("进食3个鸡蛋", pc.TEXTMISS.text);
		Do("touch FOOD Egg", "press btnFood");
		Assert.Equal("进度 1/3", pc.TEXTINFO.text);
		// The third egg wins the mission, pays 200 gold, saves level 3 and leaves no active
		// GameMenu.
		Do("touch FOOD Egg", "press btnFood", "touch FOOD Egg", "press btnFood");
		Assert.Equal(GameManager.GameState.Win, state);
		Assert.Equal((200, 3), (info.xpCurrency, info.LevelCurrent));
		Assert.Contains("LevelCurrent=3", File.ReadAllLines("PlayerPrefs.txt"));
		Assert.Null(GameObject.Find("GameMenu"));
	}

	[Fact]
	public void AnimationFollowsWhatTheSnakeDoes()
	{
		Start();
		Do("wait 0.1");
		Assert.Contains(pc.anim.clip, pc.stayAnims);
		Do("joy 0 1");
		Assert.Equal("move", pc.anim.clip);
		// Eating sets animstate 3 and the roar clip; zeroed health later switches to the death
		// clip.
		Do("joy 0 0", "touch FOOD Egg", "press btnFood");
		Assert.Equal((3, "roar"), (pc.animstate, pc.anim.clip));
		Do("touch FOOD Rabbit", "press btnAttack");
		Assert.Equal("attack 1", pc.anim.clip);
		Assert.True(Sounder.Instance.IsPlaying("attack"));
		Do("wait 1");
		pc.healthCurrent = 0;
		Do("wait 0.02");
		Assert.Equal("death", pc.anim.clip);
	}

	[Fact]
	public void PauseButtonPausesThroughThePlatform()
	{
		Start();
		// While paused the stick is ignored, so z stays 0 until resume.
		Do("press btnPause", "joy 0 1", "wait 1");
		Assert.EndsWith(".pause", PlatformAction.actions.Last());
		Assert.Equal((GameManager.GameState.Pause, 0f), (state, z));
		Assert.Contains("active=True", game.Show("screenPause"));
		Do("press btnResume", "wait 1");
		Assert.Equal(GameManager.GameState.Gameplay, state);
		Assert.True(z > 0f);
	}

	[Fact]
	public void TutorialStepsWaitForClicksAndTheirButtons()
	{
		Start(tutorialDone: false);
		Assert.Equal(GameManager.GameState.Pause, state);
		// Twelve clicks reach the menu step; a step that names a button then waits for that press
		// rather than for a click.
		for (int i = 0; i < 12; i++)
			Do("click");
		Assert.Equal("点击蟒蛇图标可进入主菜单。", Get<Text>("message").text);
		Do("press btnMenu");
		Assert.Equal("在这里你可以检查你的所有参数和你当前的任务。", Get<Text>("message").text);
		Do("click", "click", "click", "click", "click");
		Assert.Equal("在这里你也可以升级你的蟒蛇，努力赚取黄金并将其用于升级吧！", Get<Text>("message").text);
		Do("press btnUpgrade", "click");
		Assert.Equal(GameManager.GameState.Gameplay, state);
		Assert.Contains("TutorialCompleted=1", File.ReadAllLines("PlayerPrefs.txt"));
		game = new SnakeExample(false);
		Assert.Contains("Tutorial active=False", game.Show("Tutorial"));
		Assert.Equal(GameManager.GameState.Gameplay, state);
	}

	[Fact]
	public void UpgradesAreBoughtWithGold()
	{
		Start();
		info.xpCurrency = 250;
		Do("press btnUpgrade", "wait 0.02");
		Assert.Contains("text=\"健康值\"", game.Show("Name"));
		Assert.Contains("active=False", game.Show("FBButton"));
		Assert.Equal("crit_locked", Get<Image>("crit").sprite.name);
		// The first health upgrade costs 100 gold (250 to 150) and shows 200 as the next price;
		// the second press is refused because 150 is short of 200.
		Do("press buyHealth");
		Assert.Equal((1, 150, "150", "200"), (info.PHEALTH, info.xpCurrency, Get<Text>("gold").text, Get<Text>("price").text));
		Assert.Contains("PHEALTH=1", File.ReadAllLines("PlayerPrefs.txt"));
		Do("press buyHealth");
		Assert.Equal((1, 150), (info.PHEALTH, info.xpCurrency));
	}

	[Fact]
	public void GoldViewShowsTheGold()
	{
		Start();
		info.xpCurrency = 350;
		Do("wait 0.02");
		Assert.Equal("350", Get<Text>("moneyview").text);
	}

	[Fact]
	public void WizardsCastAndDie()
	{
		Start();
		Do("enter WizardsSpawn", "wait 5");
		Assert.True(pc.healthCurrent <= 93);
		Wizard wizard = Get<Wizard>("Wizard 1");
		// Three swings 0.7 seconds apart kill Wizard 1, and the kill is counted once in
		// currentHunter; a swing at the dead wizard adds nothing.
		Do("touch Wizard 1", "press btnAttack", "wait 0.7", "press btnAttack", "wait 0.7", "press btnAttack");
		Assert.True(wizard.Dead);
		Assert.Equal((1, "Death"), (pc.currentHunter, wizard.anim.trigger));
		Assert.True(Sounder.Instance.IsPlaying("wizard_death") && Sounder.Instance.IsPlaying("get_goins"));
		Do("wait 0.7", "press btnAttack");
		Assert.Equal(1, pc.currentHunter);
		Do("wait 5");
		Assert.False(wizard.gameObject.activeSelf);
	}

	[Fact]
	public void WizardsShowInTheirZoneAndComeBack()
	{
		Start();
		Do("enter WizardsSpawn", "wait 2");
		Wizard wizard = Get<Wizard>("Wizard 1");
		// Zeroed two seconds after entering, the wizard is still hidden 9.9 seconds later and back
		// alive near (0, 0, 8) 0.14 seconds after that.
		wizard.Health = 0;
		Do("wait 9.9");
		Assert.False(wizard.gameObject.activeSelf);
		Do("wait 0.14");
		Assert.True(wizard.gameObject.activeSelf && !wizard.Dead);
		Assert.True(Vector3.Distance(new Vector3(0, 0, 8), wizard.transform.position) < 0.3f);
		Do("exit WizardsSpawn");
		Assert.Contains("Wizards active=False", game.Show("Wizards"));
	}

	[Fact]
	public void TestBreedGoesToTheAlly()
	{
		Start();
		// The breed shortcut gives level 35, ten allies and ten children, and moves the snake to x
		// 33.
		Do("breed");
		Assert.Equal((35, 10, 10), (info.PLEVEL, info.allyAmount, info.childAmount));
		Assert.Equal(33f, pc.player.transform.position.x, 3);
	}
}
