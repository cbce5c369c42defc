// Stand-in for the Unity engine and its UI, written from what the game's scripts and the example call.
// Nothing is drawn: a graphic keeps its text, colour and place; a sound and a leaderboard report each print one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static T Instantiate<T>(T original) where T : Object
		{
			// Only a GameObject can be cloned here; a component throws, unlike Unity. The copy
			// also keeps the original's name, where Unity appends "(Clone)".
			return (original as GameObject).Clone() as T;
		}
	}

	public class GameObject : Object
	{
		protected List<Component> _components = new List<Component>();
		protected bool _isActive = true;

		public Transform transform { get { return (Transform)_components[0]; } }
		public bool activeSelf { get { return _isActive; } }

		public GameObject(string name)
		{
			this.name = name;
			// Always a RectTransform, where Unity gives a plain Transform.
			AddComponent<RectTransform>();
		}

		public void SetActive(bool value)
		{
			_isActive = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// Awake does not run here, unlike Unity, which runs it on an active object.
			T component = new T();
			component.gameObject = this;
			_components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component component in _components) if(component is T found) return found;
			return null;
		}

		// calls the method on each component that has it, as Unity sends Awake, Start and OnApplicationQuit
		public void SendMessage(string methodName)
		{
			foreach(Component component in _components)
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if(method != null) method.Invoke(component, null);
			}
		}

		internal GameObject Clone()
		{
			GameObject go = (GameObject)MemberwiseClone();
			go._components = new List<Component>();
			foreach(Component component in _components) go._components.Add(component.CopyTo(go));
			foreach(Transform child in transform) child.gameObject.Clone().transform.SetParent(go.transform);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			// Searches inactive children too, unlike Unity's default, which skips them.
			T found = GetComponent<T>();
			foreach(Transform child in transform) if(found == null) found = child.GetComponentInChildren<T>();
			return found;
		}

		internal virtual Component CopyTo(GameObject go)
		{
			// Reference fields still point at the original's objects, whereas Unity's Instantiate
			// remaps those within the cloned hierarchy.
			Component component = (Component)MemberwiseClone();
			component.gameObject = go;
			return component;
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class Transform : Component, IEnumerable
	{
		protected List<Transform> _children = new List<Transform>();
		public Vector3 localScale = Vector3.one;

		public Transform Find(string path)
		{
			Transform found = this;
			foreach(string name in path.Split('/'))
			{
				found = found._children.Find(child => child.gameObject.name == name);
				if(found == null) return null;
			}
			return found;
		}

		public void SetParent(Transform parent)
		{
			// The old parent keeps the child, unlike Unity, which moves it.
			parent._children.Add(this);
		}

		public IEnumerator GetEnumerator()
		{
			return _children.GetEnumerator();
		}

		internal override Component CopyTo(GameObject go)
		{
			Transform copy = (Transform)base.CopyTo(go);
			copy._children = new List<Transform>();
			return copy;
		}
	}

	public class RectTransform : Transform
	{
		public Vector3 anchoredPosition3D;
		public Vector2 anchorMin;
		public Vector2 anchorMax;
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString()
		{
			return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
		}
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
	}

	public class AudioClip : Object
	{
	}

	// the speaker's stand-in: each sound is one line
	public class AudioSource : Component
	{
		public float pitch = 1;

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Console.WriteLine("sound: " + clip.name + " volume " + volumeScale + " pitch " + pitch);
		}
	}

	// the device's screen
	public static class Screen
	{
		public static int width { get; private set; } = 750;
		public static int height { get; private set; } = 1334;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Application
	{
		/// <summary>
		/// A writable field here, unlike Unity's read-only property; the tests point it at a fresh
		/// folder.
		/// </summary>
		public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Program")).FullName;
	}

	public static class JsonUtility
	{
		static JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj, obj.GetType(), _options);
		}

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, _options);
		}
	}

	// the leaderboard service's plain stand-in: each report is one line
	public static class Social
	{
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("leaderboard " + board + ": " + score);
			// The callback always gets true at once, unlike Unity, which passes whether the report
			// succeeded.
			if(callback != null) callback(true);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = new Color(1, 1, 1);
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = "";

		// stands in for the renderer's measure: 20 units a character
		public float preferredWidth { get { return text.Length * 20; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		protected UnityAction _calls;

		public void AddListener(UnityAction call)
		{
			_calls += call;
		}

		public void Invoke()
		{
			if(_calls != null) _calls();
		}
	}
}
