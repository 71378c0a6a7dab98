// The start: builds the game's scene in code, as the scene file would hold it (objects, components,
// inspector values, parents, button wiring), and plays it from commands typed one a line, doing the
// engine's part (frames, clicks, the physics' trigger callbacks) and no more.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SnakeExample
{
	public PlayerController pc;
	public GameManager gm;
	GameObject player;
	/// <summary>The collider in front of the player, inside its front trigger.</summary>
	Collider front;
	List<GameObject> built = new List<GameObject>();

	/// <summary>survival is the mode that the main menu would choose.</summary>
	public SnakeExample(bool survival)
	{
		// Saved before the scene is built, so the mode is already in PlayerPrefs when the scene's
		// first frame runs.
		PlayerPrefs.SetInt("GameMode", survival ? 1 : 0);
		EngineLoop.NewScene();
		Build();
		// One frame runs here, so the status that Main prints first shows the scene after it has
		// started.
		Frame();
	}

	public static void Main(string[] args)
	{
		SnakeExample game = new SnakeExample(args.Contains("--survival"));
		Console.WriteLine(game.Status());
		// Input ends at end of input or at a "quit" line; blank lines are skipped.
		for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
		{
			if (line.Trim() == "")
				continue;
			// Only ArgumentException is caught, because the commands throw it for a mistaken line.
			// Any other exception leaves Main and ends the program.
			try
			{
				Console.WriteLine(game.Command(line));
			}
			catch (ArgumentException e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	GameObject Make(string name, Transform parent = null, bool ui = false)
	{
		// A UI object, or a child of one, gets a RectTransform. The casts to RectTransform in
		// Build depend on this.
		GameObject o = ui || parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		o.transform.SetParent(parent);
		// Every object is kept here, whether or not it is active. GameObject.Find sees only active
		// ones, so Show needs this list.
		built.Add(o);
		return o;
	}

	T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	Button AddButton(string name, Transform parent, Action onClick)
	{
		Button button = Add<Button>(name, parent);
		button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>A world object with a collider, tagged for the player's front trigger.</summary>
	GameObject Thing(string name, string tag, float x, float z)
	{
		GameObject o = Make(name);
		o.tag = tag;
		o.transform.position = new Vector3(x, 0, z);
		// Each thing needs a collider, because touch, enter and exit look it up with ColliderOf.
		o.AddComponent<Collider>();
		return o;
	}

	Animal Prey(string name, Animal.Kind kind, float hp, float x, float z)
	{
		// Animal reads hpMax only in Awake. Set it before the object wakes, or the prey starts
		// with the default 20.
		Animal animal = Thing(name, "Animal", x, z).AddComponent<Animal>();
		animal.kind = kind;
		animal.hpMax = hp;
		return animal;
	}

	void Build()
	{
		// The player, its children and its start.
		Transform stPos = Make("stPos").transform;
		player = Make("Player");
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		player.AddComponent<Collider>();
		TaskAuxScript task = player.AddComponent<TaskAuxScript>();
		GameObject game = Make("Game");
		gm = game.AddComponent<GameManager>();
		pc = game.AddComponent<PlayerController>();
		pc.player = player;
		pc.stPos = stPos;
		pc.task_aux = task;
		pc.anim = player.AddComponent<Animation>();
		pc.move = player.AddComponent<AudioSource>();
		pc.PTC = Add<PlayerTriggerCollider>("PTC", player.transform);
		pc.PTCBack = Add<PlayerTriggerCollider>("PTCBack", player.transform);
		pc.trForward = Make("trForward", player.transform).transform;
		pc.trCenter = Make("trCenter", player.transform).transform;
		pc.trJump = Make("trJump", player.transform).transform;
		pc.trJump.localPosition = new Vector3(0, 2, 1);
		// The tests assume every bar starts at 100.
		pc.healthMax = pc.energyMax = pc.foodMax = pc.waterMax = 100;
		pc.runSpeed = 6f;
		pc.turnSpeed = 3f;
		pc.attackSpeed = 4f;
		pc.jumpSpeed = 3f;
		pc.Damage = 10;
		pc.stayAnims = new[] { "idle", "stand", "roar" };

		Sounder sounder = Add<Sounder>("Sounder");
		// Each sound is a child AudioSource named after the sound. The tests check
		// Sounder.IsPlaying with these names, such as "attack".
		sounder.sounds = new[] { "event", "hit", "drink", "attack", "wizard_death", "get_goins" }
			.Select(n => Add<AudioSource>(n, sounder.transform)).ToArray();

		// The HUD.
		Transform hud = Make("GameMenu", null, true).transform;
		pc.barHealth = Add<Image>("barHealth", hud);
		pc.barEnergy = Add<Image>("barEnergy", hud);
		pc.barFood = Add<Image>("barFood", hud);
		pc.barWater = Add<Image>("barWater", hud);
		pc.inHp = pc.barHealth.gameObject.AddComponent<Animator>();
		pc.ibEn = pc.barEnergy.gameObject.AddComponent<Animator>();
		pc.inFd = pc.barFood.gameObject.AddComponent<Animator>();
		pc.inWt = pc.barWater.gameObject.AddComponent<Animator>();
		pc.counterLEVEL = Add<Text>("counterLEVEL", hud);
		pc.TEXTMISS = Add<Text>("TEXTMISS", hud);
		pc.TEXTINFO = Add<Text>("TEXTINFO", hud);
		// These buttons are pressed by name with "press", so a button's name is its command word.
		AddButton("btnAttack", hud, pc.PlayerAttack);
		AddButton("btnJump", hud, pc.PlayerJump);
		AddButton("btnRun", hud, pc.PlayerRun);
		pc.btnFood = AddButton("btnFood", hud, pc.PlayerFood).gameObject;
		pc.eat_sprite = new Sprite("eat");
		pc.drink_sprite = new Sprite("drink");
		gm.screenPause = Make("screenPause", hud);
		// The pause screen is shown before the state changes.
		AddButton("btnPause", hud, () => { gm.screenPause.SetActive(true); gm.ChangeState("Pause"); });
		// btnResume sits under screenPause, so Find, and therefore "press", can reach it only
		// while the pause screen is shown.
		AddButton("btnResume", gm.screenPause.transform, () => { gm.screenPause.SetActive(false); gm.ChangeState("Play"); });
		// The screen is hidden only after its button is added, so the scene starts with it closed.
		gm.screenPause.SetActive(false);
		Add<GUITexture>("SingleJoyBack", hud);
		GameObject menu = Make("Menu", hud);
		pc.TEXTMISS2 = Add<Text>("TEXTMISS2", menu.transform);
		menu.SetActive(false);
		Button btnMenu = AddButton("btnMenu", hud, () => menu.SetActive(!menu.activeSelf));

		moneyview gold = Add<moneyview>("moneyview", null);
		gold.text = gold.gameObject.AddComponent<Text>();
		FadeRed fade = Add<FadeRed>("FadeRed", null);
		// The red fade starts fully transparent (alpha 0).
		fade.gameObject.AddComponent<Image>().color = new Color(1, 0, 0, 0);
		pc.FadeDeath = Make("FadeDeath");
		pc.FadeDeath.AddComponent<FadeRed>().duration = 3.6f;
		Image black = pc.FadeDeath.AddComponent<Image>();
		black.color = new Color(0, 0, 0, 0);
		// The black death screen stays disabled until the player dies.
		black.enabled = false;

		// The upgrade screen, opened by the upgrade button.
		Transform box = Make("UpgradeBox", null, true).transform;
		UpgradeBox upgrades = box.gameObject.AddComponent<UpgradeBox>();
		upgrades.gold = Add<Text>("gold", box);
		upgrades.crit = Add<Image>("crit", box);
		upgrades.crit_locked = new Sprite("crit_locked");
		upgrades.crit_unlocked = new Sprite("crit_unlocked");
		// Every item has children with the same names ("Name", "slider", "price"). Show and Find
		// by such a name reach the health item, because it is built first.
		UpgradeItem Item(string name, string buy, int type)
		{
			UpgradeItem item = Add<UpgradeItem>(name, box);
			Add<Text>("Name", item.transform);
			Add<Text>("Name (1)", item.transform);
			Make("FBButton", item.transform);
			item.slider = Add<Slider>("slider", item.transform);
			item.price_label = Add<Text>("price", item.transform);
			// The type passed to IncreaseType is 0 for health, 1 energy, 2 hunger, 3 water, as in
			// the calls below.
			item.button = AddButton(buy, item.transform, () => upgrades.IncreaseType(type)).gameObject;
			return item;
		}
		upgrades.health = Item("health", "buyHealth", 0);
		upgrades.energy = Item("energy", "buyEnergy", 1);
		upgrades.hunger = Item("hunger", "buyHunger", 2);
		// The water item goes in the field named o2.
		upgrades.o2 = Item("water", "buyWater", 3);
		// The box stays hidden until btnUpgrade calls Show.
		box.gameObject.SetActive(false);
		Button btnUpgrade = AddButton("btnUpgrade", hud, upgrades.Show);

		// The tutorial overlay, shown by GameManager while the tutorial is not completed.
		Transform overlay = Make("Tutorial", null, true).transform;
		TutorialController tutorial = overlay.gameObject.AddComponent<TutorialController>();
		tutorial.message = Add<Text>("message", overlay);
		tutorial.arrow = (RectTransform)Make("arrow", overlay).transform;
		tutorial.popup = (RectTransform)Make("popup", overlay).transform;
		tutorial.window = (RectTransform)Make("window", overlay).transform;
		tutorial.clicker = Add<Button>("clicker", overlay);
		tutorial.whale_menu = (RectTransform)btnMenu.transform;
		tutorial.upgrages = (RectTransform)btnUpgrade.transform;
		// There are 16 arrow positions: x runs from -300 to -300 + 40 × 15 = 300, and y is -100
		// for all.
		tutorial.arrow_values = Enumerable.Range(0, 16).Select(i => new Vector3(-300 + 40 * i, -100, 45)).ToArray();
		tutorial.popup_positions = new[] { new Vector2(0, 150), new Vector2(0, -150) };
		tutorial.icons = new GameObject[0];
		overlay.gameObject.SetActive(false);
		gm.tutorial = overlay.gameObject;

		// The world: mission food and prey, a mission zone, water.
		Prey("FOOD Mouse", Animal.Kind.none, 10, 2, 3);
		for (int i = 0; i < 3; i++)
			Thing("FOOD Egg", "food", -2, 3 + i);
		Prey("FOOD Rabbit", Animal.Kind.rabbit, 20, 5, 5);
		Prey("FOOD Horse", Animal.Kind.horse, 40, -5, 5);
		task.mission_zones[4] = task.mission_zones[11] = Thing("NorthTown", "Untagged", 0, 40).GetComponent<Collider>();
		Thing("WheatField FOOD", "food", 6, -3).AddComponent<wheat_field>();
		Thing("RIVER FOOD", "water", -10, 0);
		GameObject barrel = Thing("water_barrel FOOD", "water", 4, -6);
		// The barrel gets a MeshRenderer so that its enabled flag can be checked while the barrel
		// refills.
		barrel.AddComponent<MeshRenderer>();
		barrel.AddComponent<water_barrel>();

		// The hunters' zone and its group of wizards.
		WizardsSpawn spawn = Thing("WizardsSpawn", "Untagged", 0, 10).AddComponent<WizardsSpawn>();
		spawn.parent = Make("Wizards");
		spawn.respawn_time = 10f;
		spawn.wizards = new[] { Wizard("Wizard 1", 0, 8, spawn.parent), Wizard("Wizard 2", 3, 8, spawn.parent) };
		// The wizards' group starts hidden. The tests find them only after entering WizardsSpawn.
		spawn.parent.SetActive(false);

		GameObject ally = Thing("Ally", "ally", 30, 0);
		ally.AddComponent<allyScript>();
	}

	Wizard Wizard(string name, float x, float z, GameObject group)
	{
		GameObject body = Thing(name, "Animal", x, z);
		// SetParent keeps the world position, so the wizard stays at (x, 0, z).
		body.transform.SetParent(group.transform);
		body.AddComponent<Rigidbody>();
		Wizard wizard = body.AddComponent<Wizard>();
		GameObject model = Make("Model", body.transform);
		wizard.anim = model.AddComponent<Animator>();
		wizard.anim.events["CastEnable"] = "Attack";
		wizard.anim_events = model.AddComponent<WizardAnimEvents>();
		wizard.anim_events.wizard = wizard;
		wizard.attack_cd = 2f;
		wizard.mobility = 0.5f;
		wizard.speed = 2f;
		wizard.rotationSpeed = 5f;
		wizard.findRadius = 10f;
		wizard.attackRadius = 3f;
		wizard.delay = 0.5f;
		return wizard;
	}

	/// <summary>One frame, with the front trigger's stay callback first, as the physics would send it.</summary>
	void Frame(Action input = null, bool mouseRelease = false)
	{
		// The stay callback comes before the frame, so the front object is known within the same
		// frame as the input. An object that has been destroyed compares equal to null, so it
		// stops being sent.
		if (front != null && front.gameObject.activeInHierarchy && front.enabled)
			pc.PTC.gameObject.SendMessage("OnTriggerStay", front);
		EngineLoop.Frame(input, mouseRelease);
	}

	static GameObject Active(string name)
	{
		// Only active objects are found, so a hidden button cannot be pressed.
		return GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);
	}

	static Collider ColliderOf(string name)
	{
		return Active(name).GetComponent<Collider>() ?? throw new ArgumentException(name + " has no collider");
	}

	static float Number(string text)
	{
		// Parsing uses the invariant culture, so "0.5" reads the same under any system locale.
		if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
			throw new ArgumentException("not a number: " + text);
		return value;
	}

	/// <summary>Runs one command and returns what it prints; a mistaken command throws ArgumentException.</summary>
	public string Command(string line)
	{
		// The line splits into at most two parts, because object names contain spaces ("FOOD
		// Rabbit").
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
		case "joy":
			string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (xy.Length != 2)
				throw new ArgumentException("joy takes X and Y");
			gm.JoyPos = new Vector2(Number(xy[0]), Number(xy[1]));
			Frame();
			break;
		case "wait":
			// Seconds become frames: "wait 2" runs 2 / 0.02 = 100 frames. Zero or a negative time
			// runs none.
			for (int i = (int)Math.Round(Number(rest) / Time.deltaTime); i > 0; i--)
				Frame();
			break;
		case "press":
			Button button = Active(rest).GetComponent<Button>();
			if (button == null || !button.enabled)
				throw new ArgumentException(rest + " is no button that can be clicked");
			// The click's listeners run inside a frame that also reports a mouse release, as a
			// real tap would.
			Frame(button.onClick.Invoke, true);
			break;
		case "click":
			Frame(null, true);
			break;
		case "touch":
			// Touching another object replaces the front without an exit callback. Only untouch
			// sends OnTriggerExit.
			front = ColliderOf(rest);
			Frame();
			break;
		case "untouch":
			if (front != null)
				pc.PTC.gameObject.SendMessage("OnTriggerExit", front);
			front = null;
			Frame();
			break;
		case "enter":
		case "exit":
			Collider zone = ColliderOf(rest);
			string callback = words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
			// Both sides get the callback: the zone is given the player's collider, and the player
			// is given the zone.
			zone.gameObject.SendMessage(callback, player.GetComponent<Collider>());
			player.SendMessage(callback, zone);
			Frame();
			break;
		case "breed":
			pc.TestBreed();
			Frame();
			break;
		case "show":
			// show runs no frame and returns no status.
			return Show(rest);
		default:
			throw new ArgumentException("unknown command " + words[0]);
		}
		return Status();
	}

	public string Status()
	{
		GameManager.PlayerInfo info = gm.playerInfo;
		return string.Format("state={0} hp={1} energy={2} food={3} water={4} plevel={5} xp={6} gold={7} allies={8} children={9} mission={10} task=\"{11}\" progress=\"{12}\" anim={13} clip={14} pos={15} front={16}",
			gm.gameState, pc.healthCurrent, pc.energyCurrent, pc.foodCurrent, pc.waterCurrent, info.PLEVEL, info.XP,
			info.xpCurrency, info.allyAmount, info.childAmount, info.LevelCurrent, pc.TEXTMISS.text, pc.TEXTINFO.text,
			pc.animstate, pc.anim.clip, player.transform.position, pc.PTC.colobj != null ? pc.PTC.colobj.name : "-");
	}

	/// <summary>An object as the screen or the inspector would show it, active or not.</summary>
	public string Show(string name)
	{
		// Among objects with the same name, an active one comes first. Destroyed objects compare
		// equal to null and are skipped.
		GameObject o = built.Where(b => b != null && b.name == name).OrderBy(b => !b.activeInHierarchy).FirstOrDefault()
			?? throw new ArgumentException("no object named " + name);
		string shown = name + " active=" + o.activeInHierarchy;
		Text text = o.GetComponent<Text>();
		Image image = o.GetComponent<Image>();
		Slider slider = o.GetComponent<Slider>();
		Button button = o.GetComponent<Button>();
		if (text != null)
			shown += " text=\"" + text.text + "\"";
		if (image != null)
			shown += string.Format(" image={0} enabled={1} fill={2:F2} color={3}", image.sprite != null ? image.sprite.name : "-", image.enabled, image.fillAmount, image.color);
		if (slider != null)
			shown += " slider=" + slider.value.ToString("F2", CultureInfo.InvariantCulture);
		if (button != null)
			shown += " button=" + (button.enabled ? "on" : "off");
		return shown + " pos=" + o.transform.position;
	}
}
