// Stand-in for the game engine's UI components: they keep what the game's scripts set; nothing is
// drawn. A button's clicks come from the example, as the UI event system would deliver them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Missing art: a blank placeholder that has only its name.</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class Button : Behaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			List<Action> calls = new List<Action>();

			public void AddListener(Action call) { calls.Add(call); }
			public void RemoveListener(Action call) { calls.Remove(call); }

			public void Invoke()
			{
				foreach (Action call in calls.ToList())
					call();
			}
		}
	}
}
