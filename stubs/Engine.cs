// Stand-in for Unity's frame loop (not Unity API): the example and the tests run the scene's
// frames with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each frame calls Start once on each behaviour of an active object (those added during a frame
	/// start on the next), then Update on all of them, resumes the coroutines that are due and carries
	/// out the Destroys that are due.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(float at, GameObject target)> destroys = new List<(float at, GameObject target)>();
		private static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, float wake)> routines = new List<(MonoBehaviour owner, IEnumerator routine, int frame, float wake)>();
		private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static int frame;
		private static double now;

		/// <summary>
		/// Runs frames of deltaTime for the given seconds; the default, 1/64 s, keeps Time.time exact.
		/// </summary>
		public static void Run(float seconds, float deltaTime = 1f / 64)
		{
			for (int i = (int)Math.Round(seconds / deltaTime); i > 0; i--)
			{
				frame++;
				now += deltaTime;
				Time.time = (float)now;
				Time.deltaTime = deltaTime;
				MonoBehaviour[] behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
				foreach (MonoBehaviour behaviour in behaviours)
				{
					if (started.Add(behaviour))
					{
						Call(behaviour, "Start");
					}
				}
				foreach (MonoBehaviour behaviour in behaviours)
				{
					Call(behaviour, "Update");
				}
				foreach (var routine in routines.Where(r => r.frame < frame && r.wake <= Time.time).ToArray())
				{
					routines.Remove(routine);
					Step(routine.owner, routine.routine);
				}
				foreach (var destroy in destroys.Where(d => d.at <= Time.time).ToArray())
				{
					destroys.Remove(destroy);
					destroy.target.transform.parent = null;
					Remove(destroy.target);
				}
			}
		}

		/// <summary>
		/// Empties the scene and sets the clock back to 0.
		/// </summary>
		public static void Clear()
		{
			objects.Clear();
			destroys.Clear();
			routines.Clear();
			started.Clear();
			frame = 0;
			now = 0;
			Time.time = 0;
		}

		/// <summary>
		/// Runs the routine to its next yield; WaitForSeconds waits at least a frame, anything else
		/// one frame.
		/// </summary>
		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				routines.Add((owner, routine, frame, Time.time + (wait == null ? 0 : wait.seconds)));
			}
		}

		private static void Call(MonoBehaviour behaviour, string name)
		{
			MethodInfo method;
			if (!methods.TryGetValue((behaviour.GetType(), name), out method))
			{
				method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[(behaviour.GetType(), name)] = method;
			}
			if (method != null)
			{
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
		}

		private static void Remove(GameObject target)
		{
			objects.Remove(target);
			routines.RemoveAll(r => r.owner.gameObject == target);
			foreach (Transform child in target.transform.children)
			{
				Remove(child.gameObject);
			}
		}
	}
}
