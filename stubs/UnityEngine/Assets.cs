// Stand-in for the Unity engine API (UnityEngine): plain holders for assets, Renderer, Material, Camera, Animation, and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }

		public string text { get; set; }
	}

	public class Texture : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class GUISkin : Object
	{
	}

	/// <summary>Keeps the texture offsets it is given.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		internal Material Copy()
		{
			Material m = new Material();
			m.name = name;
			foreach (KeyValuePair<string, Vector2> kv in offsets) m.offsets[kv.Key] = kv.Value;
			return m;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}
	}

	public class Renderer : Component
	{
		Material m_Shared;
		[NonSerialized] bool m_Own;

		/// <summary>This renderer's own material (a copy of the shared one, made on first use, as Unity).</summary>
		public Material material
		{
			get
			{
				if (!m_Own)
				{
					m_Shared = m_Shared == null ? new Material() : m_Shared.Copy();
					m_Own = true;
				}
				return m_Shared;
			}
			set
			{
				m_Shared = value;
				m_Own = true;
			}
		}
	}

	/// <summary>No projection: screen points map to the camera's plane at 100 pixels a unit, centred on the screen.</summary>
	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera of an active object tagged "MainCamera", else the first camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in Host.FindAll(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		/// <summary>Unity 3 name of Camera.main.</summary>
		public static Camera mainCamera { get { return main; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x - Screen.width / 2f) / 100f, (position.y - Screen.height / 2f) / 100f, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = new Quaternion(-transform.rotation.yaw) * (position - transform.position);
			return new Vector3(local.x * 100f + Screen.width / 2f, local.y * 100f + Screen.height / 2f, local.z);
		}
	}

	/// <summary>Keeps its settings and what was played; nothing is animated.</summary>
	public class Animation : Behaviour
	{
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		[NonSerialized] string playing;

		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}

		public void Stop() { playing = null; }

		public bool IsPlaying(string name) { return playing == name; }
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
