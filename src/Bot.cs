using UnityEngine;

/// <summary>
/// A creature the player can attack: PlayerAttack lowers Health of the Bot in front.
/// </summary>
public abstract class Bot : MonoBehaviour
{
	public abstract float Health { get; set; }
	public abstract bool Agressive { get; set; }
	public abstract float HealthMax { get; set; }
}
