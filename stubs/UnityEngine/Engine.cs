// Stand-in for the Unity engine: the host side, which loads levels and runs the scripts' callbacks
// frame by frame, as a Unity player does. Not part of Unity's API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float step = 0.02f;

		// The build's levels by index; each one builds its objects.
		public static readonly List<Action> levels = new List<Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static int pendingLevel = -1;

		public static void Load(int index)
		{
			objects.Clear();
			Application.loadedLevel = index;
			levels[index]();
			Debug.Log($"scene {index} loaded");
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all)
				Call(b, "Awake");
			foreach (MonoBehaviour b in all)
				if (b.enabled)
					Call(b, "Start");
		}

		public static void Frame()
		{
			GUI.shown.Clear();
			foreach (string callback in new[] { "FixedUpdate", "Update", "OnGUI" })
				foreach (MonoBehaviour b in Behaviours())
					if (b.enabled && b.gameObject.active)
						Call(b, callback);
			GUI.click = null;
			if (pendingLevel >= 0)
			{
				int index = pendingLevel;
				pendingLevel = -1;
				Load(index);
			}
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / step); i++)
				Frame();
		}

		public static void Collide(GameObject a, GameObject b)
		{
			foreach (MonoBehaviour s in a.behaviours.ToList())
				Call(s, "OnCollisionEnter", new Collision { gameObject = b });
			foreach (MonoBehaviour s in b.behaviours.ToList())
				Call(s, "OnCollisionEnter", new Collision { gameObject = a });
		}

		// Calls the script's method of that name, if it has one; an exception is logged, and the
		// frame goes on.
		public static bool Call(MonoBehaviour script, string method, params object[] args)
		{
			MethodInfo m = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if (m == null)
				return false;
			try
			{
				m.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log($"error in {script.GetType().Name}.{method}: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
			}
			return true;
		}

		static List<MonoBehaviour> Behaviours() => objects.Where(o => o.active).SelectMany(o => o.behaviours).ToList();
	}
}
