// Stand-in for the Unity engine API (UnityEngine): Component, Behaviour, MonoBehaviour, Transform (yaw-only rotation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		/// <summary>Awake has been called.</summary>
		internal bool awoken;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		// Unity 4 shortcuts: the first such component of the object.
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}
		public Component AddComponent(Type componentType) { return m_GameObject.AddComponent(componentType); }
		public T AddComponent<T>() where T : Component { return m_GameObject.AddComponent<T>(); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_GameObject.SendMessage(methodName, value, options);
		}
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			m_GameObject.BroadcastMessage(methodName, parameter, options);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledRaw = true;
		/// <summary>OnEnable has been called and OnDisable not since.</summary>
		internal bool live;

		/// <summary>False: no Update/FixedUpdate/LateUpdate/OnGUI; changes call OnEnable/OnDisable.</summary>
		public bool enabled
		{
			get { return enabledRaw; }
			set
			{
				if (enabledRaw == value) return;
				enabledRaw = value;
				Host.Refresh(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) { Debug.Log(message); }

		// ---- invokes ----

		public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Host.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Host.CancelInvokes(this, methodName); }
		public bool IsInvoking(string methodName) { return Host.IsInvoking(this, methodName); }

		// ---- coroutines ----

		/// <summary>Runs the routine to its first yield at once.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		/// <summary>Started by name, so StopCoroutine(name) can stop it.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Host.CallForRoutine(this, methodName, value);
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Host.StartRoutine(this, routine, methodName);
		}

		/// <summary>Stops the routines started by that name; from inside one, it ends at its next yield.</summary>
		public void StopCoroutine(string methodName) { Host.StopRoutines(this, methodName); }
		public void StopAllCoroutines() { Host.StopRoutines(this, null); }
	}

	/// <summary>
	/// Position, yaw (degrees about +Y) and scale, local to the parent. World position = parent position +
	/// parent yaw applied to localPosition (scale does not move children).
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Transform m_Parent;
		readonly List<Transform> children = new List<Transform>();
		Vector3 m_LocalPosition;
		Vector3 m_LocalScale = Vector3.one;
		internal float localYaw;

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		internal float WorldYaw { get { return m_Parent == null ? localYaw : m_Parent.WorldYaw + localYaw; } }

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition; }
			set
			{
				localPosition = m_Parent == null ? value : new Quaternion(-m_Parent.WorldYaw) * (value - m_Parent.position);
			}
		}

		internal Quaternion rotation
		{
			get { return new Quaternion(WorldYaw); }
			set { localYaw = value.yaw - (m_Parent == null ? 0f : m_Parent.WorldYaw); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = new Quaternion(value.y); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			// Faces the x/z direction given (a vertical or zero vector keeps the heading).
			set
			{
				if (Math.Abs(value.x) < 1e-6f && Math.Abs(value.z) < 1e-6f) return;
				rotation = new Quaternion((float)(Math.Atan2(value.x, value.z) * 180.0 / Math.PI));
			}
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return Vector3.up; } }

		/// <summary>Turns about the Y axis only (by the sign of axis.y).</summary>
		public void Rotate(Vector3 axis, float angle)
		{
			localYaw += axis.y > 0f ? angle : axis.y < 0f ? -angle : 0f;
		}

		/// <summary>Setting keeps the world position and heading.</summary>
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 p = position;
				float yaw = WorldYaw;
				SetParentRaw(value);
				position = p;
				rotation = new Quaternion(yaw);
				if (value != null && value.gameObject.isAsset != gameObject.isAsset)
					Host.SetAsset(gameObject, value.gameObject.isAsset);
				Host.RefreshTree(gameObject);
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (m_Parent != null) m_Parent.children.Remove(this);
			m_Parent = value;
			if (value != null) value.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>The first direct child with that name.</summary>
		public Transform Find(string name)
		{
			foreach (Transform child in children)
				if (child.name == name) return child;
			return null;
		}

		/// <summary>Over a copy of the children, so a loop body may reparent them.</summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
