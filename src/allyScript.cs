using UnityEngine;

/// <summary>
/// An ally animal, found by PlayerController.TestBreed.
/// </summary>
public class allyScript : MonoBehaviour
{
}
