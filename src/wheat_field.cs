/*
 * Declares an attachable component whose Start and Update do nothing.
 */
using UnityEngine;

public class wheat_field : MonoBehaviour 
{
	void Start()
	{
	
	}

	void Update()
	{
	
	}
}
