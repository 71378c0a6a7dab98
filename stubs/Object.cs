// Stand-in for the game engine's object model (objects, components, behaviours, transforms), so
// that the game's scripts run on plain .NET. No rendering, no physics simulation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each live GameObject in one shared list, EngineLoop.objects, which every find scans in
	/// creation order.
	/// </summary>
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>Destroys an object at once: from then on it compares equal to null.</summary>
		public static void Destroy(Object obj)
		{
			// Unity waits until the end of the frame to destroy an object; this stub detaches and
			// removes the object and its children before returning.
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList())
					Destroy(child.gameObject);
				go.transform.SetParent(null);
				EngineLoop.objects.Remove(go);
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
			obj.destroyed = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return EngineLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other is null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public string tag = "Untagged";
		public int layer;

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Pass typeof(RectTransform) for a UI object, as the engine does.</summary>
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			EngineLoop.objects.Add(this);
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>Once the scene is loaded, a component added to an active object wakes at once.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (EngineLoop.loaded && activeInHierarchy)
				EngineLoop.Awaken(this);
			return c;
		}

		/// <summary>The first activation after the scene load wakes what it reveals, at once.</summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value && EngineLoop.loaded && activeInHierarchy)
				EngineLoop.Awaken(this);
		}

		/// <summary>Calls the named method, private or public, on each component that has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no component has is skipped silently here, while Unity by default logs
			// an error when nothing receives the message.
			foreach (Component c in components.ToList())
			{
				MethodInfo m = EngineLoop.Method(c.GetType(), methodName);
				if (m != null)
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		/// <summary>Active objects only, as in the engine.</summary>
		public static GameObject Find(string name)
		{
			// Whole names only: Unity also reads a name that contains slashes as a path through
			// the hierarchy.
			return EngineLoop.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string value) { return gameObject.tag == value; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awake, started;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			EngineLoop.Resume(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine((IEnumerator)EngineLoop.Method(GetType(), methodName).Invoke(this, null));
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.invokes.Add((this, methodName, EngineLoop.time + time));
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A child moves and turns with its parent; scale is kept but not inherited.</summary>
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 position
		{
			get { return parent is null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent is null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		/// <summary>Keeps the world position and rotation, and puts the object last among its new siblings.</summary>
		public void SetParent(Transform newParent)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			parent?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
			position = p;
			rotation = r;
		}

		public int GetSiblingIndex() { return parent is null ? 0 : parent.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			// Root objects are left in place here, and GetSiblingIndex gives them 0, while Unity
			// orders roots within the scene.
			if (parent is null)
				return;
			parent.children.Remove(this);
			parent.children.Insert(Math.Min(index, parent.children.Count), this);
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}
}
