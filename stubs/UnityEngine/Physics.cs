// Stand-in for the Unity engine API (UnityEngine): Collider, BoxCollider, CharacterController (boxes, ground y = 0, triggers).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Every collider is an axis-aligned box centred at transform.position + center (no rotation, no scale).</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		Vector3 m_Center;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }

		internal virtual Vector3 boxSize { get { return Vector3.zero; } }

		public Bounds bounds { get { return new Bounds(transform.position + center, boxSize); } }
	}

	public class BoxCollider : Collider
	{
		Vector3 m_Size = Vector3.one;

		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		internal override Vector3 boxSize { get { return size; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;

		[NonSerialized] bool m_IsGrounded;
		[NonSerialized] Vector3 m_Velocity;
		/// <summary>The triggers the box overlapped after the last move.</summary>
		[NonSerialized] List<Collider> touching = new List<Collider>();

		internal override Vector3 boxSize { get { return new Vector3(radius * 2f, height, radius * 2f); } }

		public bool isGrounded { get { return m_IsGrounded; } }

		/// <summary>The last move over Time.deltaTime.</summary>
		public Vector3 velocity { get { return m_Velocity; } }

		/// <summary>
		/// Moves the transform; the ground is the plane y = 0 (the bottom stops on it, isGrounded). Then sends
		/// OnTriggerEnter/Stay/Exit to both sides for every enabled trigger box of an active object.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled || !gameObject.activeInHierarchy)
			{
				Debug.LogError("CharacterController.Move called on inactive controller");
				return CollisionFlags.None;
			}
			Vector3 start = transform.position;
			Vector3 end = start + motion;
			float bottom = end.y + center.y - height / 2f;
			CollisionFlags flags = CollisionFlags.None;
			m_IsGrounded = false;
			if (bottom < 0f || (bottom < 1e-4f && motion.y <= 0f))
			{
				end.y -= Math.Min(bottom, 0f);
				m_IsGrounded = true;
				flags = CollisionFlags.Below;
			}
			transform.position = end;
			m_Velocity = (end - start) / Time.deltaTime;
			UpdateTriggers();
			return flags;
		}

		void UpdateTriggers()
		{
			Bounds box = bounds;
			List<Collider> now = new List<Collider>();
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Collider other = c as Collider;
					if (other != null && other != this && other.enabled && other.isTrigger && box.Intersects(other.bounds))
						now.Add(other);
				}
			}
			List<Collider> before = touching;
			touching = now;
			foreach (Collider other in now)
				Touch(other, before.Contains(other) ? "OnTriggerStay" : "OnTriggerEnter");
			// As Unity: a trigger that was disabled, deactivated or destroyed gets no exit.
			foreach (Collider other in before)
				if (!now.Contains(other) && other != null && other.enabled && other.gameObject.activeInHierarchy)
					Touch(other, "OnTriggerExit");
		}

		void Touch(Collider other, string message)
		{
			Host.Send(other.gameObject, message, this);
			if (this != null && gameObject.activeInHierarchy)
				Host.Send(gameObject, message, other);
		}
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}
}
