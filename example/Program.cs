// Plays the engine's part: starts a level (2 by default) and reads the player's actions, and the
// physics' moves and collisions, from standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Kept between lines so several fingers can be down at once. Input.touches gets a fresh copy
	/// after each change.
	/// </summary>
	static readonly List<Touch> fingers = new List<Touch>();

	public static void Main(string[] args)
	{
		Levels.Register();
		// The first argument picks the level index, 2 if none is given.
		Engine.Load(args.Length > 0 ? int.Parse(args[0]) : 2);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
				continue;
			// A bad line, such as one with too few words or an unknown name, is reported and
			// reading goes on.
			try
			{
				Act(w);
			}
			catch (Exception e)
			{
				Console.WriteLine($"cannot read \"{line}\": {e.Message}");
			}
		}
	}

	/// <summary>
	/// Invariant culture, so 0.5 parses the same in every locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException($"no object \"{name}\"");

	static void Act(string[] w)
	{
		switch (w[0])
		{
			case "axis":
				Input.axes[w[1]] = F(w[2]);
				break;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(w[1]);
				if (w[2] == "1") Input.keys.Add(key); else Input.keys.Remove(key);
				break;
			case "touch":
				if (w[1] == "none")
					fingers.Clear();
				else
				{
					Touch t = new Touch { position = new Vector2(F(w[1]), F(w[2])), phase = Enum.Parse<TouchPhase>(w[3]) };
					// A finger is known by its exact position. A touch at the same x and y
					// replaces the earlier one, so resending a point with phase Ended updates that
					// finger rather than adding another.
					fingers.RemoveAll(f => f.position.x == t.position.x && f.position.y == t.position.y);
					fingers.Add(t);
				}
				Input.touches = fingers.ToArray();
				break;
			case "click":
				// Engine.Frame clears GUI.click after the frame, so a click that no button takes
				// is dropped.
				GUI.click = new Vector2(F(w[1]), F(w[2]));
				Engine.Frame();
				break;
			case "move":
				GameObject o = Named(w[1]);
				o.transform.position = new Vector3(F(w[2]), F(w[3]), F(w[4]));
				// The speed is along the object's forward axis, or 0 if not given.
				if (o.rigidbody)
					o.rigidbody.velocity = o.transform.forward * (w.Length > 5 ? F(w[5]) : 0);
				break;
			case "tilt":
				// Rolls the object about the world z axis, the car's forward.
				Named(w[1]).transform.rotation = Quaternion.AngleAxis(F(w[2]), Vector3.forward);
				break;
			case "hit":
				Engine.Collide(Named(w[1]), Named(w[2]));
				break;
			case "wait":
				// Runs round(seconds / 0.02) frames (1 gives 50), then prints the last frame's GUI
				// items and each wheel's torques and steering.
				Engine.Run(F(w[1]));
				Console.WriteLine("screen: " + string.Join(", ", GUI.shown));
				List<WheelCollider> wheels = Engine.objects.Select(x => x.GetComponent<WheelCollider>()).Where(c => c != null).ToList();
				if (wheels.Any())
					Console.WriteLine("wheels: " + string.Join(", ", wheels
						.Select(c => $"{c.gameObject.name} motor {c.motorTorque:0.##} brake {c.brakeTorque:0.##} steer {c.steerAngle:0.##}")));
				break;
			default:
				throw new ArgumentException("unknown action");
		}
	}
}
