// Stand-in for the Unity engine API (UnityEngine): Host, the stand-in's own handle (scene, frame loop, lifecycle, destroys, IMGUI input).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Runs the scene for the host program: one call of Frame() is one frame of 0.02 s. Not Unity API.
	/// </summary>
	public static partial class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<GameObject> prefabs = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		internal static int frame;
		internal static double time;

		/// <summary>Input state read by Input.acceleration, Input.GetKey and Input.GetKeyDown.</summary>
		public static Vector3 acceleration;
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysLastFrame = new HashSet<KeyCode>();

		/// <summary>What the last OnGUI pass drew (a TextField/TextArea counts as a label of its text).</summary>
		public static List<string> guiLabels = new List<string>();
		public static List<string> guiButtons = new List<string>();
		static readonly List<string> pressesQueued = new List<string>();
		static readonly List<string> pressesNow = new List<string>();
		static readonly Queue<string> textsQueued = new Queue<string>();

		// ---- the host program's calls ----

		/// <summary>
		/// Start (once) for enabled scripts not started, Update, FixedUpdate, due coroutines and invokes,
		/// LateUpdate, OnGUI, then the destroys of the frame.
		/// </summary>
		public static void Frame()
		{
			WWW.Wait();
			frame++;
			time = frame * 0.02;
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);

			foreach (MonoBehaviour b in scripts)
			{
				if (!b.live || b.started) continue;
				b.started = true;
				Call(b, "Start");
			}
			Each(scripts, "Update");
			Each(scripts, "FixedUpdate");
			RunRoutines();
			RunInvokes();
			Each(scripts, "LateUpdate");

			guiLabels.Clear();
			guiButtons.Clear();
			pressesNow.AddRange(pressesQueued);
			pressesQueued.Clear();
			Each(scripts, "OnGUI");
			pressesNow.Clear();

			DestroyQueued();
			keysLastFrame.Clear();
			keysLastFrame.UnionWith(keys);
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		/// <summary>OnApplicationQuit on all, OnDisable and OnDestroy on all, then PlayerPrefs.Save(). The scene is gone after.</summary>
		public static void Quit()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour) Call(c, "OnApplicationQuit");
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					Disable(c);
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
			DropAll();
			PlayerPrefs.Save();
		}

		/// <summary>A fresh start: drops every object without callbacks, time 0, empty queues and input, PlayerPrefs read again.</summary>
		public static void Reset()
		{
			DropAll();
			WWW.inFlight.Clear();
			frame = 0;
			time = 0;
			Time.timeScale = 1f;
			guiLabels.Clear();
			guiButtons.Clear();
			pressesQueued.Clear();
			textsQueued.Clear();
			acceleration = Vector3.zero;
			keys.Clear();
			keysLastFrame.Clear();
			Random.Reseed();
			PlayerPrefs.Load();
		}

		/// <summary>An asset: not in the scene, no callbacks, not found; its children are parts of it. Instantiate makes scene copies.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name, true);
			prefabs.Add(go);
			return go;
		}

		/// <summary>The first GUI.Button with this text in the next OnGUI pass returns true.</summary>
		public static void PressButton(string text) { pressesQueued.Add(text); }

		/// <summary>The next GUI.TextField/TextArea drawn returns this text.</summary>
		public static void QueueText(string text) { textsQueued.Enqueue(text); }

		/// <summary>SendMessage to every active object with a script that has the method (arg null: none); returns how many.</summary>
		public static int SendToAll(string method, object arg)
		{
			int count = 0;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				bool has = false;
				foreach (Component c in go.components)
					if (c is MonoBehaviour && Handlers(c.GetType(), method) != null) has = true;
				if (!has) continue;
				Send(go, method, arg);
				count++;
			}
			return count;
		}

		public static IEnumerable<GameObject> AllObjects() { return objects.ToArray(); }

		// ---- lifecycle ----

		/// <summary>Brings a component in line with its object: Awake once active, OnEnable/OnDisable, coroutines end when inactive.</summary>
		internal static void Refresh(Component c)
		{
			GameObject go = c.gameObject;
			if (c.destroyed || go.isAsset) return;
			if (!c.awoken && go.activeInHierarchy)
			{
				c.awoken = true;
				if (c is MonoBehaviour) Call(c, "Awake");
			}
			Behaviour b = c as Behaviour;
			if (b == null) return;
			bool on = b.awoken && b.enabledRaw && !b.destroyed && go.activeInHierarchy;
			if (on && !b.live)
			{
				b.live = true;
				Call(b, "OnEnable");
			}
			else if (!on && b.live)
			{
				b.live = false;
				Call(b, "OnDisable");
			}
			if (!go.activeInHierarchy && b is MonoBehaviour)
				StopRoutines((MonoBehaviour)b, null);
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				Refresh(c);
			foreach (Transform child in go.transform)
				RefreshTree(child.gameObject);
		}

		/// <summary>A copy made by Instantiate joins the scene.</summary>
		internal static void Enter(GameObject root)
		{
			SetAsset(root, false);
			RefreshTree(root);
		}

		internal static void SetAsset(GameObject go, bool asset)
		{
			go.isAsset = asset;
			if (asset) objects.Remove(go);
			else if (!objects.Contains(go)) objects.Add(go);
			foreach (Transform child in go.transform)
				SetAsset(child.gameObject, asset);
		}

		internal static void QueueDestroy(Object o)
		{
			if (!toDestroy.Contains(o)) toDestroy.Add(o);
		}

		static void DestroyQueued()
		{
			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in batch)
				{
					if (o.destroyed) continue;
					if (o is GameObject)
					{
						GameObject go = (GameObject)o;
						go.transform.SetParentRaw(null);
						DestroyTree(go);
					}
					else if (o is Transform)
						Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					else if (o is Component)
					{
						Component c = (Component)o;
						DestroyComponent(c);
						c.gameObject.components.Remove(c);
					}
					else
						o.destroyed = true;
				}
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				DestroyComponent(c);
			foreach (Transform child in go.transform)
				DestroyTree(child.gameObject);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			Disable(c);
			if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
			c.destroyed = true;
			if (c is MonoBehaviour)
			{
				StopRoutines((MonoBehaviour)c, null);
				CancelInvokes((MonoBehaviour)c, null);
			}
		}

		static void Disable(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || !b.live) return;
			b.live = false;
			Call(b, "OnDisable");
		}

		static void DropAll()
		{
			foreach (GameObject go in objects) MarkDestroyed(go);
			foreach (GameObject go in prefabs) MarkDestroyed(go);
			objects.Clear();
			prefabs.Clear();
			toDestroy.Clear();
			routines.Clear();
			invokes.Clear();
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform)
				MarkDestroyed(child.gameObject);
		}

		/// <summary>Components (or GameObjects) of that type on active scene objects, in scene order.</summary>
		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- IMGUI (GUI.*) ----

		internal static bool GuiButton(string text)
		{
			guiButtons.Add(text);
			return pressesNow.Remove(text);
		}

		internal static void GuiLabel(string text) { guiLabels.Add(text); }

		internal static string GuiText(string text)
		{
			if (textsQueued.Count > 0) text = textsQueued.Dequeue();
			guiLabels.Add(text);
			return text;
		}
	}
}
