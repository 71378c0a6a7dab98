using UnityEngine;

/// <summary>
/// Sits on the player: knows the current mission's zone and the name of its food or prey.
/// </summary>
public class TaskAuxScript : MonoBehaviour
{
	/// <summary>
	/// By mission number: the zone of the place that the mission's text names, or none.
	/// </summary>
	public Collider[] mission_zones = new Collider[16];

	/// <summary>
	/// By mission number: PlayerFood counts only food whose name contains this.
	/// </summary>
	public string[] special_names = new string[] {
		"", "Mouse", "Egg", "Rabbit", "Egg", "Horse", "Mouse", "Rabbit",
		"Horse", "Hog", "Chicken", "Hunter", "Horse", "BigEgg", "Wolf", "Bear"
	};

	/// <summary>
	/// True while the player is inside the mission's zone, and always for a mission without one.
	/// </summary>
	public bool correct_zone;

	public event System.Action OnZoneReached;

	Collider zone;

	public void SetMission(int level)
	{
		zone = mission_zones[level];
		correct_zone = zone == null;
	}

	void OnTriggerEnter(Collider col)
	{
		if(zone == null || col != zone)
			return;

		correct_zone = true;
		if(OnZoneReached != null)
			OnZoneReached();
	}

	void OnTriggerExit(Collider col)
	{
		if(zone != null && col == zone)
			correct_zone = false;
	}
}
