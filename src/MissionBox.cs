using UnityEngine;

/// <summary>
/// The missions panel.
/// </summary>
public class MissionBox : MonoBehaviour
{
}
