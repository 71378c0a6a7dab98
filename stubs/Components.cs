// Stand-in for the game engine's built-in components (rigidbody, collider, renderer, animation,
// animator, audio) and its saved preferences. Nothing is simulated, drawn or heard: each keeps the
// state the game's scripts set and read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity;
	}

	public class Collider : Behaviour { }

	public class MeshRenderer : Behaviour { }

	public class GUITexture : Behaviour
	{
		public Color color;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
	}

	/// <summary>Each clip plays for length seconds at its state's speed, then stops.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public float length = 1f;
		/// <summary>The clip last started.</summary>
		public string clip;
		float played;
		List<AnimationState> states = new List<AnimationState>();

		public void Play(string animation)
		{
			if (animation != clip || !IsPlaying(clip))
				played = 0f;
			clip = animation;
			if (!states.Any(s => s.name == animation))
				states.Add(new AnimationState { name = animation });
		}

		public void CrossFade(string animation) { Play(animation); }

		public bool IsPlaying(string animation) { return animation == clip && played < length; }

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		void Update()
		{
			if (clip != null)
				played += Time.deltaTime * states.First(s => s.name == clip).speed;
		}
	}

	/// <summary>
	/// Keeps the parameters it is given. Setting a trigger named in events sends that event, as the
	/// clip that the trigger starts would.
	/// </summary>
	public class Animator : Behaviour
	{
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public string trigger;
		public Dictionary<string, string> events = new Dictionary<string, string>();

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }

		public void SetTrigger(string name)
		{
			trigger = name;
			if (events.TryGetValue(name, out string function))
				gameObject.SendMessage(function);
		}
	}

	/// <summary>A sound plays for its clip's length and then stops.</summary>
	public class AudioSource : Behaviour
	{
		public float length = 1f;
		public float pitch = 1f;
		float left;

		public bool isPlaying { get { return left > 0f; } }
		public void Play() { left = length; }

		void Update()
		{
			left -= Time.deltaTime;
		}
	}

	/// <summary>Kept in PlayerPrefs.txt in the working folder, one key=value a line.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void Save() { File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value)); }

		public static void DeleteAll()
		{
			values = new Dictionary<string, int>();
			File.Delete(file);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	static class SceneManagement { }
}
