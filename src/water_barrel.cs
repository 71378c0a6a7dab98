/*
 * Makes a water source unusable for time seconds. Use hides it, clears its tag and hides the
 * player's food button; the coroutine then restores everything and tags it water again.
 */
using UnityEngine;
using System.Collections;

public class water_barrel : MonoBehaviour 
{
	public bool global_water;

	public int time = 30;
	public bool enable = true;

	public void Use()
	{
		enable = false;

		StartCoroutine("wait");
	}

	IEnumerator wait()
	{
		var mr = GetComponent<MeshRenderer>();
		var col = GetComponent<Collider>();

		mr.enabled = false;
		col.enabled = false;

		tag = "Untagged";

		GameObject.FindObjectOfType<PlayerController>().btnFood.SetActive(false);
		
		yield return new WaitForSeconds(time);

		mr.enabled = true;
		col.enabled = true;

		tag = "water";
		enable = true;
	}
}
