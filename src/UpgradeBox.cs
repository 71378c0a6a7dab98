/*
 * Shows and buys stat upgrades. Four UpgradeItem rows are mapped to stat types. Each row shows its
 * level as a fraction of 10 and the price of the next level. IncreaseType spends currency from the
 * shared player info to raise one stat by one level. Awake builds the map and shows the panel, so
 * items is ready before any purchase. Start walks each row's hierarchy to hide children named
 * FBButton and sets the texts of the rows' direct label children. Player data is saved after each
 * successful purchase and when no case matches.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeBox : MonoBehaviour 
{
	public UpgradeItem health;
	public UpgradeItem energy;
	public UpgradeItem hunger;
	public UpgradeItem o2;

	[Space(5)]
	public Text	gold;

	public Image 	crit;
	[Space(5)]
	public Sprite 	crit_locked;
	public Sprite 	crit_unlocked;

	/// <summary>
	/// Keyed by stat type so Show can loop over all rows; IncreaseType finds a row by casting its
	/// int argument.
	/// </summary>
	Dictionary<StatType, UpgradeItem> items;

	void Awake()
	{
		Init();
	}

	public void Init()
	{
		items = new Dictionary<StatType, UpgradeItem>();

		items.Add(StatType.health, health);
		items.Add(StatType.energy, energy);
		items.Add(StatType.hunger, hunger);
		// The water stat is shown by the row named o2.
		items.Add(StatType.water, o2);

		Show();
	}

	public void Show()
	{
		gameObject.SetActive(true);

		gold.text = GameManager.Instance.playerInfo.xpCurrency.ToString();

		foreach(var itm in items)
		{
			// Levels run from 0 to 10, so level 3 gives 0.3 and level 10 gives exactly 1, which
			// hides that row's buy button.
			float percentage = GetLevelOfStat(itm.Key) / 10f;
			itm.Value.SetValue(percentage, calk_price(GetLevelOfStat(itm.Key)));
		}

		// The unlocked sprite is used from player level 21 upward.
		crit.sprite = GameManager.Instance.playerInfo.PLEVEL < 21 ? crit_locked : crit_unlocked;
	}

	/// <summary>
	/// Returns 100 plus 100 times the sum of 0..lvl, i.e. 100 + 50·lvl·(lvl+1). Level 0 costs 100,
	/// level 3 costs 700 (100+0+100+200+300), and level 9 costs 4600.
	/// </summary>
	int calk_price(int lvl)
	{
		int price = 100;
		for(int i = 0; i <= lvl; i++)
		{
			price += (i * 100);
		}
		return price;
	}

	/// <summary>
	/// Any type not matched falls through to level 0.
	/// </summary>
	int GetLevelOfStat(StatType type)
	{
		switch(type)
		{
		case StatType.health:
			return GameManager.Instance.playerInfo.PHEALTH;
		case StatType.energy:
			return GameManager.Instance.playerInfo.PENERGY;
		case StatType.hunger:
			return GameManager.Instance.playerInfo.PFOOD;
		case StatType.water:
			return GameManager.Instance.playerInfo.PWATER;
		}

		return 0;
	}

	/// <summary>
	/// type_val 0 to 3 means health, energy, hunger, water. The casts to StatType assume the enum's
	/// values match, so that the dictionary returns the row just upgraded.
	/// </summary>
	public void IncreaseType(int type_val)
	{
		switch(type_val)
		{
		case 0:
			int health_cur_level = GameManager.Instance.playerInfo.PHEALTH;
			int health_price = calk_price(health_cur_level);

			// Returns without saving when the player can't afford the price or the stat is already
			// at 10. For example, 650 currency at level 3 (price 700) is refused.
			if(GameManager.Instance.playerInfo.xpCurrency < health_price || health_cur_level == 10)
				return;

			// Currency is paid before the level rises, and the row is then refreshed with the new
			// level. After buying level 3 to 4, it shows 0.4 and the level-4 price, 1100.
			GameManager.Instance.playerInfo.xpCurrency = GameManager.Instance.playerInfo.xpCurrency - health_price;
			GameManager.Instance.playerInfo.PHEALTH = GameManager.Instance.playerInfo.PHEALTH + 1;

			float percentage = GetLevelOfStat((StatType)type_val) / 10f;
			items[(StatType)type_val].SetValue(percentage, calk_price(GetLevelOfStat((StatType)type_val)));
			gold.text = GameManager.Instance.playerInfo.xpCurrency.ToString();

			break;
		case 1:
			int energy_cur_value = GameManager.Instance.playerInfo.PENERGY;
			int energy_price = calk_price(energy_cur_value);

			if(GameManager.Instance.playerInfo.xpCurrency < energy_price || energy_cur_value == 10)
				return;

			GameManager.Instance.playerInfo.xpCurrency = GameManager.Instance.playerInfo.xpCurrency - energy_price;
			GameManager.Instance.playerInfo.PENERGY = GameManager.Instance.playerInfo.PENERGY + 1;

			float energy_percentage = GetLevelOfStat((StatType)type_val) / 10f;
			items[(StatType)type_val].SetValue(energy_percentage, calk_price(GetLevelOfStat((StatType)type_val)));
			gold.text = GameManager.Instance.playerInfo.xpCurrency.ToString();

			break;
		case 2:
			int hunger_cur_value = GameManager.Instance.playerInfo.PFOOD;
			int hunger_price = calk_price(hunger_cur_value);

			if(GameManager.Instance.playerInfo.xpCurrency < hunger_price || hunger_cur_value == 10)
				return;

			GameManager.Instance.playerInfo.xpCurrency = GameManager.Instance.playerInfo.xpCurrency - hunger_price;
			GameManager.Instance.playerInfo.PFOOD = GameManager.Instance.playerInfo.PFOOD + 1;

			float hunger_percentage = GetLevelOfStat((StatType)type_val) / 10f;
			items[(StatType)type_val].SetValue(hunger_percentage, calk_price(GetLevelOfStat((StatType)type_val)));
			gold.text = GameManager.Instance.playerInfo.xpCurrency.ToString();

			break;
		case 3:
			int water_cur_value = GameManager.Instance.playerInfo.PWATER;
			int water_price = calk_price(water_cur_value);

			if(GameManager.Instance.playerInfo.xpCurrency < water_price || water_cur_value == 10)
				return;

			GameManager.Instance.playerInfo.xpCurrency = GameManager.Instance.playerInfo.xpCurrency - water_price;
			GameManager.Instance.playerInfo.PWATER = GameManager.Instance.playerInfo.PWATER + 1;

			float water_percentage = GetLevelOfStat((StatType)type_val) / 10f;
			items[(StatType)type_val].SetValue(water_percentage, calk_price(GetLevelOfStat((StatType)type_val)));
			gold.text = GameManager.Instance.playerInfo.xpCurrency.ToString();

			break;
		}

		// Reached after a successful purchase, and also when type_val matched no case.
		GameManager.Instance.SavePlayerData();
	}

	/// <summary>
	/// Depth-first walk over all descendants that logs each one and deactivates every child named
	/// FBButton, at any depth.
	/// </summary>
	void FindObjects(GameObject obj)
	{
		print(obj.transform.childCount);

		for(int i = 0; i < obj.transform.childCount; i++)
		{
			Transform a = obj.transform.GetChild(i);
			print("parent: " + obj.name + "child: " + i + " " + a.name);

			if("FBButton" == a.name)
			{
				a.gameObject.SetActive(false);
			}

			if(a.childCount > 0)
			{
				FindObjects(a.gameObject);
			}
		}
	}

	/// <summary>
	/// Runs after Awake's Init. The label loops below check only the direct children of each row,
	/// unlike FindObjects.
	/// </summary>
	void Start()
	{
		print("debug start");
		FindObjects(health.gameObject);
		print("debug end health");
		FindObjects(energy.gameObject);
		print("debug end energy");
		FindObjects(hunger.gameObject);
		print("debug end hunger");
		FindObjects(o2.gameObject);
		print("debug end o2");

		// Children named "Name" and "Name (1)" get fixed label texts; other children are left
		// alone.
		for(int i = 0; i < health.gameObject.transform.childCount; i++)
		{
			Transform a = health.gameObject.transform.GetChild(i);
		
			if("Name" == a.name)
			{
				a.GetComponent<Text>().text = "健康值";
			}

			if("Name (1)" == a.name)
			{
				a.GetComponent<Text>().text = "让你更强壮";
			}
		}

		for(int i = 0; i < energy.gameObject.transform.childCount; i++)
		{
			Transform a = energy.gameObject.transform.GetChild(i);

			if("Name" == a.name)
			{
				a.GetComponent<Text>().text = "能量值";
			}

			if("Name (1)" == a.name)
			{
				a.GetComponent<Text>().text = "让你更有力量";
			}
		}

		for(int i = 0; i < hunger.gameObject.transform.childCount; i++)
		{
			Transform a = hunger.gameObject.transform.GetChild(i);

			if("Name" == a.name)
			{
				a.GetComponent<Text>().text = "进食值";
			}

			if("Name (1)" == a.name)
			{
				a.GetComponent<Text>().text = "减少饥饿";
			}
		}

		for(int i = 0; i < o2.gameObject.transform.childCount; i++)
		{
			Transform a = o2.gameObject.transform.GetChild(i);

			if("Name" == a.name)
			{
				a.GetComponent<Text>().text = "饮水值";
			}

			if("Name (1)" == a.name)
			{
				a.GetComponent<Text>().text = "补充水分";
			}
		}


	}
}
