// Stand-in for the Unity engine: only the members that this project calls, and the frame loop
// that Unity runs (Engine). It renders nothing and plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The frame loop: Start once before a behaviour's first Update; each frame every Update, then
	// one step of each running coroutine. Only the objects of the current scene get frames.
	public static class Engine
	{
		internal static List<GameObject> scene = new List<GameObject>();
		public static string loadedScene;

		public static bool Typing
		{
			get { return Behaviours().Any(b => b.routines.Count > 0); }
		}

		internal static void Load(string sceneName)
		{
			foreach (GameObject gameObject in scene)
			{
				gameObject.SetActive(false);
			}
			scene = new List<GameObject>();
			loadedScene = sceneName;
		}

		// One frame; key is the name of the key pressed in it, if any.
		public static void Frame(string key)
		{
			Input.key = key;
			List<GameObject> current = scene;
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				if (scene == current && behaviour.gameObject.activeInHierarchy)
				{
					Call(behaviour, "Update");
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours())
			{
				behaviour.routines.RemoveAll(routine => !routine.MoveNext());
			}
			Input.key = null;
		}

		static List<MonoBehaviour> Behaviours()
		{
			return scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
		}

		static void Call(MonoBehaviour behaviour, string name)
		{
			MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				((Action)method.CreateDelegate(typeof(Action), behaviour))();
			}
		}
	}

	public class GameObject
	{
		public string name;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// An active object of the current scene, by name.
		public static GameObject Find(string name)
		{
			return Engine.scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 position;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		internal List<IEnumerator> routines = new List<IEnumerator>();

		// Runs the first step at once, before it returns, as Unity does.
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				routines.Add(routine);
			}
		}

		public void StopAllCoroutines()
		{
			routines.Clear();
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black
		{
			get { return new Color(0, 0, 0, 1); }
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public class Sprite
	{
		public string name;
	}

	public class SpriteRenderer : Component
	{
		public Color color = new Color(1, 1, 1, 1);
		public Sprite sprite;
	}

	public class AudioClip
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip)
		{
		}
	}

	public enum KeyCode
	{
		Space,
		Return
	}

	// A key is down only in the frame it was pressed.
	public static class Input
	{
		internal static string key;

		public static bool GetKeyDown(string name)
		{
			return key == name;
		}

		public static bool GetKeyDown(KeyCode code)
		{
			return key == code.ToString().ToLowerInvariant();
		}
	}

	public static class Time
	{
		public const float deltaTime = 1f / 60f;
	}

	public static class Application
	{
		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Button : Component
	{
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// A click reaches the listeners only when the button is interactable and shown.
		public void Click()
		{
			if (interactable && gameObject.activeInHierarchy)
			{
				onClick.Invoke();
			}
		}

		public class ButtonClickedEvent
		{
			event Action listeners;

			public void AddListener(Action call)
			{
				listeners += call;
			}

			public void Invoke()
			{
				listeners?.Invoke();
			}
		}
	}

	// The value is held within 0..1, as Unity's default slider holds it.
	public class Slider : Component
	{
		float held;

		public float value
		{
			get { return held; }
			set { held = Math.Clamp(value, 0f, 1f); }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Ends the current scene: its objects are hidden and get no more frames.
		public static void LoadScene(string sceneName)
		{
			Engine.Load(sceneName);
		}
	}
}
