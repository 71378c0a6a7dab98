/*
 * Runs a hostile bot that decides every delay seconds what to do. When the player is inside its
 * radii, it chases the player and casts; otherwise it may wander at random. It turns only around
 * the vertical axis and moves by setting its transform directly. When health first reaches zero,
 * it fires OnDeath, plays sounds and its death animation, and is hidden five seconds later; Init
 * restores full health for reuse.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wizard : Bot
{
	public float attack_cd;
	public float attack_damage;

	public float mobility;
	public float speed;
	public float rotationSpeed;

	public float findRadius;
	public float attackRadius;

	public float delay;

	public Animator anim;
	public WizardAnimEvents anim_events;

	Rigidbody 		m_rigidbody;

	Quaternion 		targetRotation;

	float 		   	timer;
	Vector3 	   	direction;
	float 		   	currentSpeed;

	/// <summary>
	/// Starts equal to hpMax (30), and Init resets it to that value.
	/// </summary>
	float 		   	hp = 30f;
	float 		   	hpMax = 30;

	Transform 	   	target;

	float 		   	attack_timer;

	public bool		Dead;

	public event System.Action<Wizard> OnDeath;

	void Awake()
	{
		m_rigidbody = GetComponent<Rigidbody>();

		Init();
	}

	public void Init()
	{
		gameObject.SetActive(true);

		targetRotation = Quaternion.LookRotation(transform.forward);
		hp = hpMax;
		Dead = false;
	}

	public override float Health 
	{
		get { return hp; }
		set 
		{ 
			// The first set at or below zero calls Die; a dead wizard stays dead until Init.
			hp = value; 

			if(hp <= 0 && !Dead)
			{
				Die();
			}
		
		}
	}

	public override bool Agressive 
	{
		get { return true; }
		// The setter ignores its value, so this bot always reports itself aggressive.
		set {  }
	}

	public override float HealthMax 
	{
		get { return hpMax; }
		set { hpMax = value; }
	}


	void Die()
	{
		if(OnDeath != null)
			OnDeath(this);

		PlayerController.Instance.currentHunter ++;

		Sounder.Instance.Play("wizard_death");
		Sounder.Instance.Play("get_goins");

		anim.SetTrigger("Death");
		// Set only after the OnDeath handlers have run.
		Dead = true;
		// Deactivates instead of destroying, so the same object can later be brought back with
		// Init.
		Invoke("DestroyThis", 5);
	}

	void DestroyThis()
	{
		gameObject.SetActive(false);
	}


	void Update()
	{
		if(Dead)
			return;

		timer += Time.deltaTime;

		// Stops growing once it reaches attack_cd; it stays ready until Attack sets it back to
		// zero.
		if(attack_timer < attack_cd)
			attack_timer += Time.deltaTime;

		if(CanChangeState())
			ChangeState();

		Move();
	}

	bool CanChangeState()
	{
		return timer > delay;
	}

	void ChangeState()
	{
		timer = 0f;

		if(PlayerIsNear(findRadius))
		{
			AgresiveBehaviour();
		}
		else
		{
			// When the player is out of range and this roll fails, the previous speed and heading
			// carry on.
			if(Random.value < mobility)
			{
				SimpleBehaviour();
			}
		}
	}

	void AgresiveBehaviour()
	{
		anim.SetBool("Agrro", true);

		target = PlayerController.Instance.player.transform;

		bool can_attack = CanAttackPlayer();

		anim.SetBool("AttackRange", can_attack);

		if(can_attack)
		{
			// The cast trigger is set again at each decision while the cooldown is ready, until
			// Attack resets attack_timer.
			if(attack_timer >= attack_cd)
			{
				anim.SetTrigger("CastEnable");
			}
				
			currentSpeed = 0;
		}
		else
		{
			currentSpeed = speed;
		}

		targetRotation = Quaternion.LookRotation(target.position - transform.position);
		// Drops the pitch, so the wizard turns toward the player but stays upright.
		targetRotation = Quaternion.Euler(0, targetRotation.eulerAngles.y, 0);
	}

	void SimpleBehaviour()
	{
		anim.SetBool("Agrro", false);

		if(Random.Range(0f, 1f) < 0.5f)
		{
			anim.SetBool("Walk", true);

			// Look in random direction
			direction = Random.onUnitSphere;
			direction.y = 0f;	// Keep the direction strictly horizontal

			currentSpeed = speed;

			//Rotation
			targetRotation = Quaternion.LookRotation(direction);
			targetRotation = Quaternion.Euler(0, targetRotation.eulerAngles.y, 0);
		}
		else
		{
			anim.SetBool("Walk", false);

			currentSpeed = 0;
		}
	}

	void Move()
	{
		if(m_rigidbody != null)
		{
			// Eases toward targetRotation; with rotationSpeed 5 at 60 fps, about 8% of the
			// remaining angle closes each frame.
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);

			transform.position += transform.forward * currentSpeed * Time.deltaTime;
		}
	}

	bool PlayerIsNear(float radius)
	{
		return (Vector3.Distance(transform.position, PlayerController.Instance.player.transform.position) < radius) ? true : false;
	}

	bool CanAttackPlayer()
	{
		return (Vector3.Distance(transform.position, PlayerController.Instance.player.transform.position) < attackRadius) ? true : false;
	}

	public void Attack()
	{
		attack_timer = 0f;
		// Takes a fixed 7 from the player's current health.
		PlayerController.Instance.healthCurrent -= 7;

		GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
	}
}
