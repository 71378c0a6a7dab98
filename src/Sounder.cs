using UnityEngine;

/// <summary>
/// Plays the game's sounds by name; each sound is an AudioSource on an object of that name.
/// </summary>
public class Sounder : MonoBehaviour
{
	public static Sounder Instance;

	public AudioSource[] sounds;

	void Awake()
	{
		Instance = this;
	}

	AudioSource Find(string sound_name)
	{
		return System.Array.Find(sounds, s => s.name == sound_name);
	}

	public void Play(string sound_name)
	{
		Find(sound_name).Play();
	}

	public bool IsPlaying(string sound_name)
	{
		return Find(sound_name).isPlaying;
	}
}
