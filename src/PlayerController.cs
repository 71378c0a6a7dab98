/*
 * Drives a player-controlled animal from the joystick value and game state held by the GameManager
 * on the same object. FixedUpdate moves and turns the animal. Update clamps and draws health,
 * energy, food and water, drains food and water over time, raises the level from XP, plays clips
 * and checks level missions. The public actions PlayerRun, PlayerAttack, PlayerFood and PlayerJump
 * change those stats and set animstate, a code that AnimUpdate turns into clips. What is in front
 * of the animal comes from the PlayerTriggerCollider in PTC, whose tag and object decide eating,
 * drinking, hitting and whether the food button shows. Awake must run first, since it finds the
 * GameManager, loads saved data and fills the stats that every update reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so a second controller in the scene would replace the first.
	/// </summary>
	public static PlayerController Instance;

	/// <summary>
	/// Keeps the death coroutine from starting twice: Update sets it when health reaches zero and
	/// death clears it once the respawn is done.
	/// </summary>
	bool oneDeath;
	//Game Object Parts
	public GameObject player;
	[Header("General")]
	public GameObject[] animals;
	/// <summary>
	/// Spawn point used both in Awake and when death respawns the player.
	/// </summary>
	public Transform stPos;
	public PlayerTriggerCollider PTC;
	public PlayerTriggerCollider PTCBack;
	/// <summary>
	/// UpdateStats flattens its z scale to 0.01 for one frame each second, then restores the scale
	/// captured in Awake.
	/// </summary>
	public Transform trForward;
	public Transform trCenter;
	/// <summary>
	/// Subtracted from the target's Bot Health on each landed attack.
	/// </summary>
	public int Damage;

    /// <summary>
    /// True from PlayerJump until jumpf runs out in AnimUpdate; while it is set, AnimUpdate does
    /// nothing else.
    /// </summary>
    public bool isJump;
    public float jumptimer;
    /// <summary>
    /// While true, AnimUpdate neither counts down the eat and attack locks nor changes clips.
    /// </summary>
    public bool inair;

    /// <summary>
    /// Jump velocity is the offset from the player to this transform times jumpSpeed, so its
    /// placement sets both direction and height.
    /// </summary>
    public Transform trJump;
    public float jumpSpeed;
    //Motion
    [Header("Motion")]
	public float base_runSpeed = 6f;
	/// <summary>
	/// Recomputed in every physics step from the energy fraction; maxspeed keeps the starting
	/// value.
	/// </summary>
	public float runSpeed;
	/// <summary>
	/// Speed multiplier: 2 during a PlayerRun boost, set back to 1 by Update once speedTimer runs
	/// out.
	/// </summary>
	public float speedFocus;
	public float speedTimer;
	/// <summary>
	/// Degrees per physics step at full sideways stick, before the doubling in RotatePlayer.
	/// </summary>
	public float turnSpeed;
	public float attackSpeed;

    //Stats
    [Header("Stats")]
    public int healthMax;
	/// <summary>
	/// Current stats may briefly rise above their maximum after eating or drinking; Update clamps
	/// them back down. Health can fall below zero, which starts death.
	/// </summary>
	public int healthCurrent;
	public int energyMax;
	public int energyCurrent;
	public int foodMax;
	public int foodCurrent;
	public int waterMax;
	public int waterCurrent;
    //UI
    [Header("UI")]
    public Image barHealth;
    public Image barEnergy;
    public Image barFood;
    public Image barWater;

	/// <summary>
	/// Each warning animator gets a "LOW" bool.
	/// </summary>
	public Animator inHp;
	public Animator ibEn;
	public Animator inFd;
	public Animator inWt;

	public GameObject FadeDeath;
    public Text counterLEVEL;

    /// <summary>
    /// Shown only by AnimalEvents, and only for targets whose name contains "FOOD".
    /// </summary>
    public GameObject btnFood;
    public Sprite eat_sprite;
    public Sprite drink_sprite;
    public Button btnHeal;
    public Button btnSwipe;
    public Button btnBeckAttack;
    //Quest
    [Header("Quest")]
    public int currentWofs;
	public int currentHogs;
	public int currentEat;
	public int currentRabbits;
	public int currentLevel;

	public int currentBear;
	public int currentColor;
	public int currentHorse;
	public int currentHunter;
	public int currentChild;
	public int currentFox;
	public int currentStag;

    //World Events
    bool zone_reached;
    public TaskAuxScript task_aux;
    public MissionBox missions;
    public Text TEXTMISS;
	public Text TEXTMISS2;
	public Text TEXTINFO;
	//Animation
	[Header("Anim")]
	public string[] stayAnims;
    public Animation anim;
    /// <summary>
    /// Action code read by AnimUpdate: 0 idle, 1 fast forward, 2 slow forward, 3 eating, 4
    /// attacking, 5 turning or backing, 7 jumping, 8 running boost, 12 dying.
    /// </summary>
    public int animstate;
    public AudioSource move;
    //private
    int hpCheck;
	Vector3 vel;
	float jumpf;

	Vector3 trforlocalscale;
	GameManager gm;
	/// <summary>
	/// runSpeed as it stood at Awake, the base that the energy fraction scales.
	/// </summary>
	float maxspeed;
	float eattimer;
	/// <summary>
	/// Eat lock: while non-zero it blocks movement, attacks and the idle pose; AnimUpdate drains it
	/// at 16 per second.
	/// </summary>
	float eatf;
	float attacktimer;
	/// <summary>
	/// Attack lock in seconds, started at attacktimer and counted down in AnimUpdate.
	/// </summary>
	float attackf;
	float attackfBack;
	/// <summary>
	/// Time since the last energy change in UpdateMovement.
	/// </summary>
	float tenergy;
	bool swimbool;
	/// <summary>
	/// Counts toward the 4-second food and water drain.
	/// </summary>
	float statsTimer;
	float trForwardTimer;
	float oot;

    void Awake()
    {
        Instance = this;

        player.transform.position = stPos.position;
        player.transform.rotation = stPos.rotation;

        jumptimer = 0.8f;
        // Must be taken before the first physics step overwrites runSpeed.
        maxspeed = runSpeed;

        trforlocalscale = trForward.localScale;

		animals = GameObject.FindGameObjectsWithTag ("Animal");
        player.GetComponent<Rigidbody>().useGravity = true;

        gm = GetComponent<GameManager>();

        rbpl = player.GetComponent<Rigidbody>();
        animstate = 0;

        eattimer = 1.0f;
		attacktimer = 0.6f;

        
        // Loads the save into gm.playerInfo, so level, XP and game mode are ready for SetMissions
        // and the level checks below.
        gm.LoadPlayerData();

		healthCurrent = healthMax;
		energyCurrent = energyMax;
		foodCurrent = foodMax;
		waterCurrent = waterMax;

		// With a level of at least 1, the first level-up in UpdateStats needs more than 400 XP.
		if(gm.playerInfo.PLEVEL <= 1)
		{
			gm.playerInfo.PLEVEL = 1;
		}

		if(healthCurrent <= 0)
		{
			healthCurrent = healthMax;
			energyCurrent = gm.playerInfo.PENERGY;
			foodCurrent = foodMax;
			if(gm.playerInfo.PLEVEL <= 1)
			{
				gm.playerInfo.PLEVEL = 1;
			}
		}

		// Needs task_aux and the loaded current level.
		SetMissions ();

        // Hooks every btnPause found under the pause screen's parent.
        GameObject pauseParent = gm.screenPause.transform.parent.gameObject;
        FindObjects (pauseParent);
    }

    public void SoundPlay(string s)
    {
        Sounder.Instance.Play(s);
    }

    public int GetXP()
    {
        return gm.playerInfo.XP;
    }

    public void SetXP(int x)
    {
        gm.playerInfo.XP = x;
    }

    public int GetPLEVEL()
    {
        return gm.playerInfo.PLEVEL;
    }

    public void SetPLEVEL(int x)
    {
        gm.playerInfo.PLEVEL = x;
    }

    /// <summary>
    /// Death sequence: after 1.2 s the red fade starts; 0.1 s later the player is moved to stPos
    /// and all stats are refilled, so Update stops seeing zero health; 3.5 s after that the fade
    /// image is hidden and oneDeath is cleared, about 4.8 s in all.
    /// </summary>
    IEnumerator death ()
	{
        yield return new WaitForSeconds(1.2f);

        SoundPlay("event");
        FadeDeath.GetComponent<FadeRed>().StartFade();

        

		yield return new WaitForSeconds(0.1f);
		
		player.transform.position = stPos.position;
		player.transform.rotation = stPos.rotation;
		healthCurrent = healthMax;
		energyCurrent = energyMax;
		foodCurrent = foodMax;
		waterCurrent = waterMax;
		yield return new WaitForSeconds(3.5f);
		FadeDeath.GetComponent<Image>().enabled = false;
		oneDeath = false;
	}
	#region Player parameters

	/// <summary>
	/// Costs 10 energy and 5 water for a 5-second doubling of speedFocus. With energy 12 and water
	/// 5 it leaves 2 and 0; with less than that, only animstate changes.
	/// </summary>
	public void PlayerRun ()
    {
        animstate = 8;
		if(energyCurrent >= 10 && waterCurrent >= 5)
		{
			energyCurrent -= 10;
			waterCurrent -= 5;
			speedFocus = 2f;
			speedTimer = 5f;
		}
	}

	/// <summary>
	/// With no eat or attack lock and the stick near the vertical centre, a small sideways value
	/// picks idle and a larger one the turning pose. The turn itself happens every call: x 0.5 with
	/// turnSpeed 3 gives 3 degrees per step.
	/// </summary>
	public void RotatePlayer ()
    {
		if (eatf == 0 && attackf == 0 && Mathf.Abs (gm.JoyPos.y) < 0.1f) {
			if (Mathf.Abs (gm.JoyPos.x) < 0.6f) {
				animstate = 0;
			} else {
				animstate = 5;
			}
		}
        player.transform.Rotate (new Vector3 (0, gm.JoyPos.x * turnSpeed * 2f, 0));
    }

    /// <summary>
    /// Speed per step with runSpeed 6, a 0.02 s step and focus 1: full forward (y 1) gives
    /// 6*1.5*0.02 = 0.18; y 0.5 gives 6*0.02*0.5/1.5 = 0.04; y -1 gives -0.04. A y of exactly 0.8
    /// or 0 matches no branch and leaves vel at zero.
    /// </summary>
    public void MovePlayer ()
    {
		if (eatf == 0 && attackf == 0) {
			vel = Vector3.zero;
			player.GetComponent<Rigidbody> ().useGravity = true;

			if (gm.JoyPos.y > 0.8f) {
				animstate = 1;
				vel += transform.forward * runSpeed * 3 / 2 * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus;
			} else if (gm.JoyPos.y < 0.8f && gm.JoyPos.y > 0) {
				animstate = 2;
				vel += transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y * speedFocus / 1.5f;
			} else if (gm.JoyPos.y < 0) {
				animstate = 5;
				vel += transform.forward * runSpeed * Time.fixedDeltaTime * gm.JoyPos.y / 3 * speedFocus;
			}
			player.transform.Translate (vel);

			// A boost with runSpeed 6 and base 6 gives a pitch of 2, the top of the clamp.
			move.pitch = Mathf.Clamp (runSpeed * speedFocus / base_runSpeed, 0.7f, 2f);
		}
	}

    /// <summary>
    /// Does nothing while either lock is active. Otherwise it costs 5 energy, floored at 0, locks
    /// for attacktimer and lunges forward.
    /// </summary>
    public void PlayerAttack ()
    {
		if (eatf == 0 && attackf == 0) {
			energyCurrent -= 5;
			if(energyCurrent < 0)
			{
				energyCurrent = 0;
			}
			attackf = attacktimer;
			// attackf was just set to attacktimer, so this tests attacktimer (0.6 from Awake). A
			// hit needs a target tagged "Animal" with a Bot component.
			if(attackf > 0.2f && PTC.coltag == "Animal")
			{
				if(PTC.colobj != null)
				{
					PTC.colobj.GetComponent<Bot>().Health -= Damage;
				}
			}
            animstate = 4;
            player.GetComponent<Rigidbody> ().velocity = player.transform.forward * attackSpeed;
		}
	}
    
    /// <summary>
    /// Eating gives +20 food, +8 health and +3 energy, and counts toward the mission only inside
    /// the task zone and when the target's name contains that level's special name. Targets named
    /// WheatField stay and give no XP; others give 20 XP and are destroyed.
    /// </summary>
    public void PlayerFood ()
    {
        PlatformAction.DoAction("com.cyvidex.snakesimulator.eat");
        animstate = 3;
		if(PTC.coltag == "Animal" || PTC.coltag == "food")
		{
			if(task_aux.correct_zone && PTC.colobj.name.Contains(task_aux.special_names[gm.playerInfo.LevelCurrent]))
			{
				currentEat ++;
			}
			foodCurrent += 20;
			healthCurrent += 8;
			energyCurrent += 3;
			
			if(!PTC.colobj.name.Contains("WheatField"))
			{
				gm.playerInfo.XP += 20;
				Destroy (PTC.colobj);
			}
			SoundPlay ("hit");
		}else if(PTC.coltag == "water")
		{

			// Drinking happens only while not already full. Sources named RIVER never run out;
			// other sources call water_barrel.Use and clear the PTC target, so the next drink
			// waits for a fresh trigger stay.
			if(waterCurrent < waterMax)
			{
				if (PTC.colobj.name.Contains("RIVER"))
				{
					waterCurrent = Mathf.Clamp(waterCurrent + 20,0,waterMax);
					healthCurrent += 3;
					energyCurrent += 5;
					SoundPlay("drink");
				}else
				{
					PTC.colobj.GetComponent<water_barrel>().Use();
					waterCurrent = Mathf.Clamp(waterCurrent + 20, 0, waterMax);
					healthCurrent += 3;
					energyCurrent += 5;
					SoundPlay("drink");
					
					eatf = 0f;
					PTC.colobj = null;
					PTC.coltag = null;
				}
			}else
			{
				eatf = 0f;
				PTC.colobj = null;
				PTC.coltag = null;
			}
		}
    }
	
	/// <summary>
	/// Allowed only once jumpf has run down to 0. The 1.5 s jump timer only counts down in
	/// AnimUpdate during Gameplay.
	/// </summary>
	public void PlayerJump ()
    {
        if (jumpf <= 0)
        {
            isJump = true;
            jumpf = 1.5f;
            player.GetComponent<Rigidbody>().velocity = (trJump.position - player.transform.position) * jumpSpeed;
            anim.CrossFade("Jump");
            animstate = 7;
        }
	}

	/// <summary>
	/// Hides the GameMenu object and hands the win to the GameManager.
	/// </summary>
	public void WINWIN()
	{
		gm.playerInfo.XP = GetXP();
        SoundPlay("event");
		GameObject.Find("GameMenu").SetActive (false);
		gm.playerInfo.XP = GetXP();
        gm.Win();
    }

	/// <summary>
	/// Called once from Awake. Mode 0 shows one mission text for each level from 1 to 15; any other
	/// mode shows a single fixed label and hides the progress text.
	/// </summary>
	void SetMissions ()
    {
        task_aux.SetMission(gm.playerInfo.LevelCurrent);
        task_aux.OnZoneReached += () => { zone_reached = true; };
		if (gm.playerInfo.GameMode == 0) {
			if (gm.playerInfo.LevelCurrent == 1) {
				TEXTMISS2.text = TEXTMISS.text = "进食1只老鼠";
			} else if (gm.playerInfo.LevelCurrent == 2) {
				TEXTMISS2.text = TEXTMISS.text = "进食3个鸡蛋";
			} else if (gm.playerInfo.LevelCurrent == 3) {
				TEXTMISS2.text = TEXTMISS.text = "猎杀了1只兔子";
			} else if (gm.playerInfo.LevelCurrent == 4) {
				TEXTMISS2.text = TEXTMISS.text = "在北方小镇进食3个鸡蛋";
			} else if (gm.playerInfo.LevelCurrent == 5) {
				TEXTMISS2.text = TEXTMISS.text = "猎杀了1匹马";
			} else if (gm.playerInfo.LevelCurrent == 6) {
				TEXTMISS2.text = TEXTMISS.text = "进食4只老鼠";
			} else if (gm.playerInfo.LevelCurrent == 7) {
				TEXTMISS2.text = TEXTMISS.text = "猎杀了3只兔子";
			} else if (gm.playerInfo.LevelCurrent == 8) {
				TEXTMISS2.text = TEXTMISS.text = "在南方小镇猎杀了2匹马";
			} else if (gm.playerInfo.LevelCurrent == 9) {
				TEXTMISS2.text = TEXTMISS.text = "在河里猎杀了3头猪";
			} else if (gm.playerInfo.LevelCurrent == 10) {
				TEXTMISS2.text = TEXTMISS.text = "在东方小镇猎杀了4只鸡";
			} else if (gm.playerInfo.LevelCurrent == 11) {
				TEXTMISS2.text = TEXTMISS.text = "在北方小镇猎杀了2名猎人";
			} else if (gm.playerInfo.LevelCurrent == 12) {
				TEXTMISS2.text = TEXTMISS.text = "在东方小镇猎杀了4匹马";
			} else if (gm.playerInfo.LevelCurrent == 13) {
				TEXTMISS2.text = TEXTMISS.text = "在北山找到一个超大的蛋";
			} else if (gm.playerInfo.LevelCurrent == 14) {
				TEXTMISS2.text = TEXTMISS.text = "猎杀了5只狼";
			} else if (gm.playerInfo.LevelCurrent == 15) {
				TEXTMISS2.text = TEXTMISS.text = "在南山猎杀了1只熊";
			}
		} else {
			TEXTMISS2.text = TEXTMISS.text = "生存";
			TEXTINFO.enabled = false;
		}
    }

	/// <summary>
	/// In mode 0, zero health sets health, food and energy to 25, removes the Animation component
	/// and reports a loss. In the same frame Update has already started the death sequence.
	/// </summary>
	void UpdateMissionCheck ()
	{
		if (gm.playerInfo.GameMode == 0) {
			if (healthCurrent <= 0) {
				healthCurrent = 25;
				foodCurrent = 25;
				energyCurrent = 25;
				Destroy (anim);
                gm.Lose();
			}
		}



		// Each level from 1 to 15 has one counter and target; for example level 9 wins at
		// currentHogs 3. Other levels neither win nor update the progress text.
		if (gm.playerInfo.GameMode == 0) {
			if (gm.playerInfo.LevelCurrent == 1 && currentEat >= 1) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 2 && currentEat >= 3) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 3 && currentRabbits >= 1) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 4 && currentEat >= 3) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 5 && currentHorse >= 1) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 6 && currentEat >= 4) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 7 && currentRabbits >= 3) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 8 && currentHorse >= 2) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 9 && currentHogs >= 3) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 10 && currentEat >= 4) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 11 && currentHunter >= 2) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 12 && currentHorse >= 4) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 13 && currentEat >= 1) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 14 && currentWofs >= 5) {
				WINWIN();
			} else if (gm.playerInfo.LevelCurrent == 15 && currentBear >= 1) {
				WINWIN();
			}

			if (gm.playerInfo.LevelCurrent == 1) {
				TEXTINFO.text = "进度 " + currentEat.ToString () + "/1";
			} else if (gm.playerInfo.LevelCurrent == 2) {
				TEXTINFO.text = "进度 " + currentEat.ToString () + "/3";
			} else if (gm.playerInfo.LevelCurrent == 3) {
				TEXTINFO.text = "进度 " + currentRabbits.ToString () + "/1";
			} else if (gm.playerInfo.LevelCurrent == 4) {
				TEXTINFO.text = "进度 " + currentEat.ToString () + "/3";
			} else if (gm.playerInfo.LevelCurrent == 5) {
				TEXTINFO.text = "进度 " + currentHorse.ToString () + "/1";
			} else if (gm.playerInfo.LevelCurrent == 6) {
				TEXTINFO.text = "进度 " + currentEat.ToString () + "/4";
			} else if (gm.playerInfo.LevelCurrent == 7) {
				TEXTINFO.text = "进度 " + currentRabbits.ToString () + "/3";
			} else if (gm.playerInfo.LevelCurrent == 8) {
				TEXTINFO.text = "进度 " + currentHorse.ToString () + "/2";
			} else if (gm.playerInfo.LevelCurrent == 9) {
				TEXTINFO.text = "进度 " + currentHogs.ToString () + "/3";
			} else if (gm.playerInfo.LevelCurrent == 10) {
				TEXTINFO.text = "进度 " + currentEat.ToString () + "/4";
			} else if (gm.playerInfo.LevelCurrent == 11) {
				TEXTINFO.text = "进度 " + currentHunter.ToString () + "/2";
			} else if (gm.playerInfo.LevelCurrent == 12) {
				TEXTINFO.text = "进度 " + currentHorse.ToString () + "/4";
			} else if (gm.playerInfo.LevelCurrent == 13) {
				TEXTINFO.text = "进度 " + currentEat.ToString () + "/1";
			} else if (gm.playerInfo.LevelCurrent == 14) {
				TEXTINFO.text = "进度 " + currentWofs.ToString () + "/5";
			} else if (gm.playerInfo.LevelCurrent == 15) {
				TEXTINFO.text = "进度 " + currentBear.ToString () + "/1";
			}
		} else {
			TEXTINFO.text = null;
		}
	}

	/// <summary>
	/// The food button is hidden unless the target is tagged Animal, food or water, exists, and has
	/// "FOOD" in its name. Water gets the drink sprite and the others the eat sprite.
	/// </summary>
	public void AnimalEvents ()
	{
		if(PTC.coltag == "Animal" || PTC.coltag == "food" || PTC.coltag == "water")
		{
			if(PTC.colobj != null)
			{
				if(PTC.colobj.name.Contains("FOOD"))
				{
					btnFood.SetActive(true);
                    if (PTC.coltag == "water")
                    {
                        btnFood.GetComponent<Image>().sprite = drink_sprite;
                    } else
                    {
                        btnFood.GetComponent<Image>().sprite = eat_sprite;
                    }
                }else
				{
					btnFood.SetActive(false);
				}
			}
			else
			{
				btnFood.SetActive(false);
			}
		}else
		{
			btnFood.SetActive(false);
		}
	}

	public void AnimUpdate ()
	{
        // Footstep audio plays only in moving states, not during a jump, and only with the stick
        // pushed forward.
        move.enabled = (animstate == 9 || animstate == 1 || animstate == 2 || animstate == 5) && !isJump && gm.JoyPos.y > 0;

        if (isJump)
        {
            jumpf -= Time.deltaTime;
            if (jumpf < 0)
            {
                jumpf = 0;
                isJump = false;
            }
            // Returning here keeps the eat and attack locks frozen and the jump clip playing until
            // the jump ends.
            return;
        }
        if(!inair)
		{
			eatf -= Time.deltaTime * 16f;
			if(eatf < 0)
			{
				eatf = 0;
			}

			attackf -= Time.deltaTime;
			if(attackf < 0)
			{
				attackf = 0;
			}else
			{
				// An active attack lock forces the attack state every frame, whatever the action
				// set.
				animstate = 4;
				foreach(AnimationState state in anim)
				{
					state.speed = 1f;
				}
			}

			if(healthCurrent > 0)
			{
				if(animstate == 0)
				{
                        // stayAnims must not be empty, or the random index fails. A new idle clip
                        // starts only when none of roar, idle or stand is playing.
                        if(!anim.IsPlaying("roar") && !anim.IsPlaying("idle")  && !anim.IsPlaying("stand"))
                        {
                            anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
                        }
				}
				else if(animstate == 1)
				{
					
					if(speedTimer > 0)
					{
						anim.CrossFade("move");
					}else
					{
						anim.CrossFade("move");
					}
					// Clip speeds set here stay in force until another state sets them; states 2,
					// 5 and 9 leave them unchanged.
					foreach(AnimationState state in anim)
					{
							state.speed = 1.3f;
					}
				}
				else if(animstate == 2)
				{
					anim.CrossFade("move");
				}else if(animstate == 3)
				{
					foreach(AnimationState state in anim)
					{
							state.speed = 2.5f;
					}
					anim.CrossFade("roar");
				}else if(animstate == 10)
				{
                    anim.CrossFade("NONE");
				}else if(animstate == 4)
				{
                            if (Sounder.Instance.IsPlaying("attack") == false && attackf > 0)
                            {
                               Sounder.Instance.Play("attack");
                            }
                            
					anim.CrossFade("attack 1");
				}else if(animstate == 5)
				{
					
					anim.Play("move");
				}else if(animstate == 6)
				{

				}else if(animstate == 7)
				{

				}else if(animstate == 9)
				{
					
					anim.Play("move");
				}
			}else
			{
				// Once dead, only state 12 plays a clip.
				if(animstate == 12)
				{
							anim.Play("death");
				}
			}
		}
	}

	/// <summary>
	/// Cached in Awake.
	/// </summary>
	Rigidbody rbpl;

	#endregion

    void UpdateStats()
    {
        trForward.localScale = trforlocalscale;
        trForwardTimer += Time.deltaTime;
        if (trForwardTimer > 1f)
        {
            trForwardTimer = 0f;
            trForward.localScale = new Vector3(trforlocalscale.x, trforlocalscale.y, 0.01f);
        }
        // Level-up needs XP above 200 + 200*PLEVEL: at level 1, 401 XP. XP resets to 0, so any
        // excess is lost and at most one level is gained per frame. Levels 5, 15, 25, 30, 35 and
        // 50 add an ally, and levels 10 and 20 add a child.
        if(gm.playerInfo.XP > 200 + (gm.playerInfo.PLEVEL * 200))
		{
            SoundPlay("event");
            gm.playerInfo.PLEVEL ++;
			if(gm.playerInfo.PLEVEL == 5)
			{
				gm.playerInfo.allyAmount ++;
			}
			if(gm.playerInfo.PLEVEL == 15)
			{
				gm.playerInfo.allyAmount ++;
			}
			if(gm.playerInfo.PLEVEL == 25)
			{
				gm.playerInfo.allyAmount ++;
			}
			if(gm.playerInfo.PLEVEL == 30)
			{
				gm.playerInfo.allyAmount ++;
			}
			if(gm.playerInfo.PLEVEL == 35)
			{
				gm.playerInfo.allyAmount ++;
			}
			if(gm.playerInfo.PLEVEL == 50)
			{
				gm.playerInfo.allyAmount ++;
			}
			if(gm.playerInfo.PLEVEL == 10)
			{
				gm.playerInfo.childAmount ++;
			}
			if(gm.playerInfo.PLEVEL == 20)
			{
				gm.playerInfo.childAmount ++;
			}

			currentLevel ++;
			gm.playerInfo.XP = 0;
		}

		statsTimer += Time.deltaTime;
		// Every 4 s, food drops by 2 and water by 1; each one that is empty costs 1 health and
		// flashes red. With foodMax 100, full food lasts 200 s.
		if(statsTimer > 4f)
		{
			statsTimer = 0;
			foodCurrent -= 2;
			if (foodCurrent <= 0) {
				healthCurrent -= 1;
				GameObject.Find ("FadeRed").GetComponent<FadeRed> ().StartFade ();
				foodCurrent = 0;
			}
			inFd.SetBool("LOW", foodCurrent < 2);
			
			waterCurrent -= 1;
			if (waterCurrent <= 0) {
				healthCurrent -= 1;
				GameObject.Find ("FadeRed").GetComponent<FadeRed> ().StartFade ();
				waterCurrent = 0;
			}
			inWt.SetBool("LOW", waterCurrent < 2);
		}

        counterLEVEL.text = gm.playerInfo.PLEVEL.ToString();
	}

    void UpdateMovement()
    {
        // With maxspeed 6 and half energy, runSpeed is 3. Empty energy gives 0, which the clamp
        // raises to 2.
        runSpeed = Mathf.Clamp(maxspeed * ((float)energyCurrent / energyMax), 2, 20);
        if (gm.JoyPos.x < 0.0f)
        {
            RotatePlayer();
        }
        else if (gm.JoyPos.x > 0.0f)
        {
            RotatePlayer();
        }

        if (gm.JoyPos.x == 0 && gm.JoyPos.y == 0)
        {
            GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color = new Color(1, 1, 1, 0f);
        }
        else
        {
            GameObject.Find("SingleJoyBack").GetComponent<GUITexture>().color = new Color(1, 1, 1, 0.1f);
        }

        MovePlayer();
        // The eat lock keeps its pose even when the stick is released.
        if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0 && eatf == 0)
        {
            animstate = 0;
        }

        tenergy += Time.deltaTime;
        // A centred stick regains 2 energy per 0.15 s, about 13 per second. Pushing forward past
        // 0.5 costs 2 per second. Other positions change nothing, but tenergy keeps growing, so
        // the next centred step regains at once.
        if (gm.JoyPos.y == 0 && gm.JoyPos.x == 0)
        {
            if (tenergy > 0.15f)
            {
                tenergy = 0;
                energyCurrent += 2;
                if (energyCurrent >= energyMax)
                {
                    energyCurrent = energyMax;
                }
            }
        }
        else
        {
            if (gm.JoyPos.y > 0.5f)
            {
                if (tenergy > 1)
                {
                    tenergy = 0;
                    energyCurrent -= 2;
                    if (energyCurrent <= 0)
                    {
                        energyCurrent = 0;
                    }
                }
            }
        }
    }

    void UpdateDebug()
    {
    }

    /// <summary>
    /// Order matters: the low-health and death checks, the boost timer and the bars use this
    /// frame's values before the clamps below. The gameplay steps run only in the Gameplay state.
    /// </summary>
    void Update()
    {
        // Integer math, multiplying before dividing: 25/100 gives 25 and turns the warning on,
        // while 26/100 gives 26 and leaves it off.
        // The warning shows on each fall of health while it is that low.
        if (healthCurrent * 100 / healthMax <= 25)
        {
            inHp.SetBool("LOW", hpCheck > healthCurrent);
            if (hpCheck > healthCurrent)
            {
                hpCheck = healthCurrent;
            }
        }
        else
        {
            hpCheck = healthCurrent;
        }

        if (healthCurrent <= 0 && oneDeath == false)
        {
            oneDeath = true;
            SoundPlay("hit");
            
            FadeDeath.GetComponent<Image>().enabled = true;
            animstate = 12;
            StartCoroutine(death());
        }

        // When the boost ends, speedFocus returns to 1 until the next PlayerRun.
        if (speedTimer > 0)
        {
            speedTimer -= Time.deltaTime;
        }
        else
        {
            speedFocus = 1.0f;
            speedTimer = 0;
        }

        barHealth.fillAmount = (float)healthCurrent / healthMax;
        barEnergy.fillAmount = (float)energyCurrent / energyMax;
        barFood.fillAmount = (float)foodCurrent / foodMax;
        barWater.fillAmount = (float)waterCurrent / waterMax;

        // Only upper limits are enforced here; lower limits are applied where each stat is
        // reduced.
        if (healthCurrent > healthMax)
        {
            healthCurrent = healthMax;
        }
        if (energyCurrent > energyMax)
        {
            energyCurrent = energyMax;
        }
        if (foodCurrent > foodMax)
        {
            foodCurrent = foodMax;
        }
        if (waterCurrent > waterMax)
        {
            waterCurrent = waterMax;
        }

		if (gm.gameState == GameManager.GameState.Gameplay) {
            UpdateStats();

            AnimUpdate();

            AnimalEvents();
            UpdateMissionCheck();

            UpdateDebug();
		}
	}

    /// <summary>
    /// Movement is kept to physics steps, so its speeds are per fixed step.
    /// </summary>
    public void FixedUpdate()
    {
        if (gm.gameState == GameManager.GameState.Gameplay)
        {
            UpdateMovement();
        }
    }

    /// <summary>
    /// Editor-only helper: it needs an allyScript in the scene. It puts the player 3 units to its
    /// right and sets level 35 with 10 allies and 10 children.
    /// </summary>
    [ContextMenu("TestBreed")]
    public void TestBreed ()
    {
        allyScript animal = FindObjectOfType<allyScript>();
        player.transform.position = animal.transform.position + Vector3.right * 3.0f;
        gm.playerInfo.PLEVEL = 35;
        gm.playerInfo.allyAmount = 10;
        gm.playerInfo.childAmount = 10;
    }

    /// <summary>
    /// Walks all descendants depth first. Each child named btnPause gets a listener that reports a
    /// pause action; Awake calls this once, so each listener is added only once.
    /// </summary>
    void FindObjects (GameObject obj)
    {
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Transform child = obj.transform.GetChild(i);
            if (child.name == "btnPause") child.GetComponent<Button>().onClick.AddListener(() =>
             {
                 PlatformAction.DoAction("com.cyvidex.snakesimulator.pause");
             });
            if (child.childCount > 0)
            {
                FindObjects (child.gameObject);
            }
        }
    }



}
