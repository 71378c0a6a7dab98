using UnityEngine;

/// <summary>
/// A hunted animal, tagged "Animal". Its death counts its kind for the kill missions.
/// </summary>
public class Animal : Bot
{
	public enum Kind { none, rabbit, horse, hog, wolf, bear }

	public Kind kind;
	public float hpMax = 20f;

	float hp;
	bool dead;

	void Awake()
	{
		// hp is filled from hpMax only here. Changing HealthMax later does not refill it.
		hp = hpMax;
	}

	public override float Health
	{
		get { return hp; }
		set
		{
			hp = value;

			// The dead flag makes Die run once, even if Health is set below zero again.
			if(hp <= 0 && !dead)
			{
				dead = true;
				Die();
			}
		}
	}

	public override bool Agressive { get; set; }

	public override float HealthMax
	{
		get { return hpMax; }
		set { hpMax = value; }
	}

	void Die()
	{
		PlayerController player = PlayerController.Instance;

		// Kind.none counts nothing, so killing the mouse adds to no kill mission.
		switch(kind)
		{
		case Kind.rabbit:
			player.currentRabbits ++;
			break;
		case Kind.horse:
			player.currentHorse ++;
			break;
		case Kind.hog:
			player.currentHogs ++;
			break;
		case Kind.wolf:
			player.currentWofs ++;
			break;
		case Kind.bear:
			player.currentBear ++;
			break;
		}
	}
}
