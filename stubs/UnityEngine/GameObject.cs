// Stand-in for the Unity engine API (UnityEngine): GameObject (components, activation, tags, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		/// <summary>A prefab asset (Host.Prefab) or a part of one: not in the scene, no callbacks.</summary>
		internal bool isAsset;
		Transform m_Transform;
		bool m_ActiveSelf = true;

		/// <summary>A new object is active and in the scene.</summary>
		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			m_Transform = (Transform)AddComponentRaw(typeof(Transform));
			if (!asset)
				Host.objects.Add(this);
		}

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag that
		/// is not defined in the project.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		string m_Tag = "Untagged";

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		// ---- activation ----

		public bool activeSelf { get { return m_ActiveSelf; } internal set { m_ActiveSelf = value; } }

		/// <summary>Active itself and all its parents, ignoring whether it is an asset.</summary>
		internal bool activeChain
		{
			get { return m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeChain); }
		}

		public bool activeInHierarchy { get { return !isAsset && !destroyed && activeChain; } }

		/// <summary>Unity 3 name: get = activeInHierarchy, set = SetActive.</summary>
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			Host.RefreshTree(this);
		}

		/// <summary>Sets this object and every child to the value.</summary>
		public void SetActiveRecursively(bool state)
		{
			SetAllRaw(this, state);
			Host.RefreshTree(this);
		}

		static void SetAllRaw(GameObject go, bool state)
		{
			go.m_ActiveSelf = state;
			foreach (Transform child in go.transform)
				SetAllRaw(child.gameObject, state);
		}

		// ---- components ----

		internal Component AddComponentRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>Awake (and OnEnable) run at once when the object is active in the hierarchy.</summary>
		public Component AddComponent(Type componentType)
		{
			Component c = AddComponentRaw(componentType);
			Host.Refresh(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T) found.Add((T)c);
			return found.ToArray();
		}

		/// <summary>Depth first, this object first; active objects only.</summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found) where T : Component
		{
			if (!includeInactive && !go.activeChain) return;
			foreach (Component c in go.components)
				if (c is T) found.Add((T)c);
			foreach (Transform child in go.transform)
				Collect(child.gameObject, includeInactive, found);
		}

		// ---- messages (active objects only) ----

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Host.Send(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		/// <summary>To this object and all its children.</summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast(this, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			bool received = Host.Send(go, methodName, parameter);
			foreach (Transform child in go.transform)
				received |= Broadcast(child.gameObject, methodName, parameter);
			return received;
		}

		// ---- scene search ----

		/// <summary>First active scene object with that name.</summary>
		public static GameObject Find(string name)
		{
			// Only the object's own name is compared here, so a path such as "Parent/Child" finds
			// nothing in this stub, unlike Unity's Find, which treats a slash as a step down the
			// hierarchy.
			foreach (GameObject go in Host.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
