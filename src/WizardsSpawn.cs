/*
 * Respawns wizards at their starting positions. Each death queues a timer node, and Update
 * advances every queued node. Once a node's time passes respawn_time, it resets the wizard and
 * removes the node. The player entering or leaving this trigger shows or hides parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class WizardsSpawn : MonoBehaviour 
{
	class RespawnNode
	{
		public Wizard obj;
		public float max_time;
		float time;
		public float Time
		{
			get { return time; }
			set 
			{ 
				time = value; 
				// Fires on every set past max_time, but Respawn removes the node, so it runs only
				// once.
				if(time > max_time)
					if(OnComplete != null)
						OnComplete(this);
			}
		}
		public event System.Action<RespawnNode> OnComplete;
	}

	public Wizard[] wizards;
	public float respawn_time;

	public GameObject parent;

	Vector3[] positions;

	List<RespawnNode> resp_list;

	void Awake()
	{
		resp_list = new List<RespawnNode>();

		positions = new Vector3[wizards.Length];

		for(int i = 0; i < wizards.Length; i++)
		{
			positions[i] = wizards[i].transform.position;

			wizards[i].OnDeath += WizardDie;
		}
	}

	void WizardDie(Wizard wizard)
	{
		// Time is set after max_time and before OnComplete is subscribed, so setting it to zero
		// can't trigger a respawn.
		RespawnNode node = new RespawnNode 
		{ 
			obj = wizard,
			max_time = respawn_time,
			Time = 0f
		};

		node.OnComplete += Respawn;
		resp_list.Add(node);
	}

	void Respawn(RespawnNode obj)
	{
		resp_list.Remove(obj);

		obj.obj.Init();

		// Uses the wizard's index in wizards to find its recorded start position.
		obj.obj.transform.position = positions[System.Array.IndexOf(wizards, obj.obj)];
	}
		
	void Update()
	{
		if(resp_list.Count == 0)
			return;

		for(int i = 0; i < resp_list.Count; i++)
		{
			resp_list[i].Time += Time.deltaTime;
		}
	}

	void OnTriggerEnter(Collider trigger)
	{
		if(trigger.tag != "Player")
			return;

		parent.SetActive(true);
	}

	void OnTriggerExit(Collider trigger)
	{
		if(trigger.tag != "Player")
			return;

		parent.SetActive(false);
	}
}
