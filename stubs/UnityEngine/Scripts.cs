// Stand-in for the Unity engine API (UnityEngine): how Host calls scripts -- messages by name, invokes, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		// ---- messages ----

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> handlerCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		/// <summary>The methods of that name with 0 or 1 parameter, any access, declared by the most derived class that has one; null if none.</summary>
		static MethodInfo[] Handlers(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (handlerCache.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				List<MethodInfo> level = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						level.Add(m);
				if (level.Count > 0) found = level.ToArray();
			}
			handlerCache[key] = found;
			return found;
		}

		/// <summary>The one taking an argument when there is one to give, else the one without (if both exist).</summary>
		static MethodInfo Pick(Type type, string name, bool withArg)
		{
			MethodInfo[] handlers = Handlers(type, name);
			if (handlers == null) return null;
			foreach (MethodInfo m in handlers)
				if ((m.GetParameters().Length == 1) == withArg) return m;
			return handlers[0];
		}

		/// <summary>Calls the method on one script; an exception is logged. A returned IEnumerator runs as a coroutine.</summary>
		static bool Call(Component target, string name, object arg, bool withArg)
		{
			MethodInfo method = Pick(target.GetType(), name, withArg);
			if (method == null) return false;
			ParameterInfo[] ps = method.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new object[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				IEnumerator routine = method.Invoke(target, args) as IEnumerator;
				if (routine != null && target is MonoBehaviour)
					StartRoutine((MonoBehaviour)target, routine, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		static void Call(Component target, string name) { Call(target, name, null, false); }

		static void Each(List<MonoBehaviour> scripts, string name)
		{
			foreach (MonoBehaviour b in scripts)
				if (b.live && b.started) Call(b, name);
		}

		/// <summary>The message to every script of an active object; true if one had the method.</summary>
		internal static bool Send(GameObject go, string name, object arg)
		{
			if (go.destroyed || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					received |= Call(c, name, arg, arg != null);
			return received;
		}

		// ---- invokes ----

		class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float repeat;
		}

		static readonly List<Invocation> invokes = new List<Invocation>();

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float repeat)
		{
			MethodInfo method = Pick(owner.GetType(), name, false);
			if (method == null || method.GetParameters().Length != 0)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			Invocation i = new Invocation();
			i.owner = owner;
			i.name = name;
			// The due time is counted in simulated seconds that Time.timeScale does not scale,
			// unlike Unity, whose Invoke and InvokeRepeating run on scaled time.
			i.due = time + delay;
			i.repeat = repeat;
			invokes.Add(i);
		}

		internal static void CancelInvokes(MonoBehaviour owner, string name)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return invokes.Exists(i => i.owner == (object)owner && i.name == name);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || time + 1e-6 < i.due) continue;
				if (i.repeat > 0f) i.due += i.repeat;
				else invokes.Remove(i);
				if (!i.owner.destroyed) Call(i.owner, i.name);
			}
		}

		// ---- coroutines ----

		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public Coroutine handle;
			public int resumeFrame;
			public double resumeTime;
			public Coroutine waitFor;
			public WWW download;
			public bool stopped;
		}

		static readonly List<Routine> routines = new List<Routine>();

		internal static IEnumerator CallForRoutine(MonoBehaviour owner, string name, object value)
		{
			MethodInfo method = Pick(owner.GetType(), name, value != null);
			if (method == null) return null;
			object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
			try
			{
				return method.Invoke(owner, args) as IEnumerator;
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
				return null;
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine();
			r.owner = owner;
			r.name = name;
			r.body = body;
			r.handle = new Coroutine();
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		/// <summary>Runs the routine to its next yield and works out when it goes on.</summary>
		static void Step(Routine r)
		{
			bool more;
			try
			{
				more = r.body.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || r.stopped)
			{
				End(r);
				// As Unity: a routine waiting for this one goes on at once.
				if (!more)
					foreach (Routine w in routines.ToArray())
						if (w.waitFor == r.handle && !w.stopped) Step(w);
				return;
			}
			object yielded = r.body.Current;
			r.resumeFrame = frame + 1;
			r.resumeTime = 0;
			r.waitFor = null;
			r.download = yielded as WWW;
			// The wait runs on simulated seconds, and Time.timeScale is never applied to them,
			// unlike Unity, where WaitForSeconds follows scaled time, so a changed timeScale
			// stretches the wait and zero stops it.
			if (yielded is WaitForSeconds)
				r.resumeTime = time + ((WaitForSeconds)yielded).seconds;
			else if (yielded is Coroutine)
				r.waitFor = (Coroutine)yielded;
		}

		static void End(Routine r)
		{
			r.stopped = true;
			r.handle.done = true;
			routines.Remove(r);
		}

		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines.ToArray())
				if (r.owner == (object)owner && (name == null || r.name == name))
					End(r);
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.stopped) continue;
				if (r.owner.destroyed)
				{
					End(r);
					continue;
				}
				if (frame < r.resumeFrame || time + 1e-6 < r.resumeTime) continue;
				if (r.waitFor != null && !r.waitFor.done) continue;
				if (r.download != null && !r.download.isDone) continue;
				Step(r);
			}
		}
	}
}
