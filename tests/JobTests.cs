/*
 * Each test loads one of the example's levels with Engine.Load, then sets input or moves objects
 * directly, runs frames with Engine.Frame or Engine.Run, and checks what the last OnGUI pass
 * recorded in GUI.shown, the wheel values, PlayerPrefs or Debug.messages. The UnityEngine classes
 * keep all of this in statics, so the constructor resets it before every test and the assembly
 * attribute stops tests running in parallel. Helpers look objects up by name. GameObject.Find
 * skips inactive objects and returns the first match.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each job the game offers, on the example's levels, then the rules the jobs rest on.
public class JobTests
{
	/// <summary>
	/// Engine.Load clears only the object list. Input, saved ints, time scale, the log and any
	/// replaced builder would otherwise carry over from the previous test.
	/// </summary>
	public JobTests()
	{
		PlayerPrefs.ints.Clear();
		Input.axes.Clear();
		Input.keys.Clear();
		Input.touches = new Touch[0];
		Time.timeScale = 1;
		Debug.messages.Clear();
		Levels.Register();
	}

	static GameObject Obj(string name) => GameObject.Find(name);
	static game Game => Obj("game").GetComponent<game>();
	static Car2 Car2 => Obj("car").GetComponent<Car2>();
	static WheelCollider Wheel => Obj("wheelFR").GetComponent<WheelCollider>();
	/// <summary>
	/// Only the last frame counts, because Engine.Frame clears GUI.shown first.
	/// </summary>
	static bool Shows(string style) => GUI.shown.Any(i => i.style == style);
	static string TimeShown => GUI.shown.First(i => i.style == "time").content;
	/// <summary>
	/// The log persists across level loads within a test, so this counts every ad request since the
	/// constructor.
	/// </summary>
	static int Ads => Debug.messages.Count(m => m.StartsWith("ad:"));
	/// <summary>
	/// Sets the world position and a speed along +z, the car's forward. 0 means standing still.
	/// </summary>
	static void Place(string name, float x, float z, float speed = 0)
	{
		Obj(name).transform.position = new Vector3(x, 0, z);
		Obj(name).rigidbody.velocity = new Vector3(0, 0, speed);
	}

	/// <summary>
	/// A frame must already have drawn the button. The click lands one unit inside its top-left
	/// corner, and one more frame runs, in which the first button drawn there takes it.
	/// </summary>
	static void Click(string content)
	{
		Rect r = GUI.shown.Last(i => i.kind == "button" && i.content == content).rect;
		GUI.click = new Vector2(r.x + 1, r.y + 1);
		Engine.Frame();
	}

	/// <summary>
	/// Replaces all touches with one stationary finger at screen pixels (x, y).
	/// </summary>
	static void Touch(float x, float y) => Input.touches = new[] { new Touch { position = new Vector2(x, y), phase = TouchPhase.Stationary } };

	/// <summary>
	/// Swaps level 2's builder for one with the Car script, Car2 beside it if asked, and a crate at
	/// z −3 but no trailer. The next test's Register restores the builder.
	/// </summary>
	static Car OldCarLevel(bool withCar2)
	{
		Engine.levels[2] = () =>
		{
			Levels.Game();
			GameObject body = Levels.Car(out WheelCollider[] w);
			if (withCar2)
			{
				Car2 c2 = body.AddComponent<Car2>();
				c2.frontRight = w[0]; c2.frontLeft = w[1]; c2.backRight = w[2]; c2.backLeft = w[3];
			}
			Car c = body.AddComponent<Car>();
			c.frontRight = w[0]; c.frontLeft = w[1]; c.backRight = w[2]; c.backLeft = w[3];
			c.maxAngle = 30; c.maxTorque = 1000; c.brakeTorque = 500; c.turnSpeed = 60;
			GameObject crate = Levels.Obj("cargo", "crate", 0, 1, -3);
			crate.AddComponent<Rigidbody>();
			crate.AddComponent<Cargo>();
		};
		Engine.Load(2);
		return Obj("car").GetComponent<Car>();
	}

	[Fact]
	public void LevelStart_HudCountsDownTheScenesTime_AndFindsTheTrailerRules()
	{
		// After 1 s (50 frames of 0.02 s), 119 s are left and show as 01:59.
		Engine.Load(2);
		Engine.Run(1);
		Assert.Equal("01:59", TimeShown);
		Engine.Run(1);
		Assert.Equal("01:58", TimeShown);
		Assert.Equal(1, PlayerPrefs.GetInt("GameSound"));
		Assert.False(Game.isTrailer);

		Engine.Load(3);
		Assert.True(Game.isTrailer && Game.parkTrailerAsWell);
		System.Action level3 = Engine.levels[3];
		// Deactivating the parking spot hides it from Find. The game is then expected to drop the
		// trailer-parking rule but keep the trailer one.
		Engine.levels[3] = () => { level3(); Obj("parkspot").active = false; };
		Engine.Load(3);
		Assert.True(Game.isTrailer);
		Assert.False(Game.parkTrailerAsWell);
	}

	[Fact]
	public void PurchaseFlags_UnpaidByDefault_OnlyATestSetsThem()
	{
		Engine.Load(2);
		Assert.Equal(120, Game.timeLeft);
		Car2.Crashed();
		Engine.Frame();
		Assert.True(Shows("crashed"));

		// The flags are statics, so finally resets them even when an assert fails, keeping them
		// out of later tests.
		Globals.IAP.IAP_EXTRA_TIME = Globals.IAP.IAP_CRASH_PROTECT = true;
		try
		{
			Engine.Load(2);
			Assert.Equal(180, Game.timeLeft);
			Car2.Crashed();
			Engine.Frame();
			Assert.False(Shows("crashed"));
		}
		finally
		{
			Globals.IAP.IAP_EXTRA_TIME = Globals.IAP.IAP_CRASH_PROTECT = false;
		}
	}

	[Fact]
	public void Drive_AxisOrTouchGivesTorque_IdleBrakes_SpaceBrakesFully()
	{
		Engine.Load(2);
		Input.axes["Vertical"] = 1;
		Engine.Frame();
		// Every wheel gets the same torque and no brake. Torque is compared to 3 decimal places.
		Assert.All(Engine.objects.Select(o => o.GetComponent<WheelCollider>()).Where(w => w != null),
			w => Assert.Equal((20f, 0f), ((float)System.Math.Round(w.motorTorque, 3), w.brakeTorque)));
		Input.axes["Vertical"] = -1;
		Engine.Frame();
		Assert.Equal(-20, Wheel.motorTorque, 3);
		// Space with the axis still held gives no torque and the full brakeTorque of 500.
		Input.keys.Add(KeyCode.Space);
		Engine.Frame();
		Assert.Equal((0f, 500f), (Wheel.motorTorque, Wheel.brakeTorque));
		Input.keys.Clear();
		Input.axes.Clear();
		Engine.Frame();
		Assert.Equal((0f, 25f), (Wheel.motorTorque, Wheel.brakeTorque));
		// Middle of gaz's rect. firen's starts at x 980, so 1040 is its middle.
		Touch(1190, 110); // gaz
		Engine.Frame();
		Assert.Equal(20, Wheel.motorTorque, 3);
		Touch(1040, 110); // firen
		Engine.Frame();
		Assert.Equal(-20, Wheel.motorTorque, 3);
	}

	[Fact]
	public void Steer_RampsByTurnSpeed_HeldAtMaxAngle()
	{
		Engine.Load(2);
		Input.axes["Horizontal"] = 1;
		// 0.1 s is five frames, and 6° is turnSpeed 60 times 0.1 s. By 1.1 s the angle stops at
		// maxAngle 30.
		Engine.Run(0.1f);
		Assert.Equal(6, Wheel.steerAngle, 3);
		Engine.Run(1);
		Assert.Equal(30, Wheel.steerAngle);
		Input.axes.Clear();
		Touch(90, 110); // solyon
		Engine.Run(2);
		Assert.Equal(-30, Wheel.steerAngle);
		Assert.Equal(-30, Obj("wheelFL").GetComponent<WheelCollider>().steerAngle);
	}

	[Fact]
	public void TouchOnlyCar_FindsItsButtons_Drives_Steers_ReportsCrashAndCargo()
	{
		Car car = OldCarLevel(false);
		// OldCarLevel sets no buttons, so Car is expected to find gaz's GUITexture itself.
		Assert.Same(Obj("gaz").guiTexture, car.gasButton);
		Engine.Frame();
		Assert.Equal((0f, 250f), (Wheel.motorTorque, Wheel.brakeTorque));
		Touch(1190, 110);
		Engine.Frame();
		Assert.Equal(20, Wheel.motorTorque, 3);
		Touch(240, 110); // sagyon
		Engine.Run(0.1f);
		Assert.Equal(6, Wheel.steerAngle, 3);

		// A cone-tagged hit counts as lost cargo for the crate and as a crash for the car.
		Engine.Collide(Obj("cargo"), Obj("cone"));
		Engine.Frame();
		Assert.True(car.lostObj && Shows("cargolost"));
		Engine.Collide(Obj("car"), Obj("cone"));
		Engine.Frame();
		Assert.True(car.crashed && Shows("crashed"));
	}

	[Fact]
	public void Crash_TiltOrCrashTags_EndTheLevelOnce()
	{
		Engine.Load(2);
		// A 70° roll about the car's forward axis.
		Obj("car").transform.rotation = Quaternion.AngleAxis(70, Vector3.forward);
		Engine.Run(0.5f);
		string stopped = TimeShown;
		Engine.Run(1);
		Assert.True(Shows("crashed"));
		// Frames keep running, yet the timer stays put, the sound plays once and one ad is asked
		// for.
		Assert.Equal(stopped, TimeShown);
		Assert.Equal(1, Obj("game").GetComponent<AudioSource>().plays);
		Assert.Equal(1, Ads);
		Input.axes["Vertical"] = 1;
		Engine.Frame();
		Assert.Equal(0, Wheel.motorTorque);

		// Each of these tags is expected to end the level on contact; Untagged is not.
		foreach (string tag in new[] { "cone", "baricade", "crate", "fence", "pole", "wall", "block", "Untagged" })
		{
			Engine.Load(2);
			Obj("cone").tag = tag;
			Engine.Collide(Obj("car"), Obj("cone"));
			Engine.Frame();
			Assert.Equal(tag != "Untagged", Shows("crashed"));
		}
	}

	[Fact]
	public void CargoLost_OnAnythingButTrailerOrCrate_StopsTheCar()
	{
		Engine.Load(3);
		// Touching the trailer or anything tagged crate loses nothing.
		Engine.Collide(Obj("cargo"), Obj("trailer"));
		Obj("cone").tag = "crate";
		Engine.Collide(Obj("cargo"), Obj("cone"));
		Engine.Frame();
		Assert.False(Shows("cargolost"));

		Obj("cone").tag = "cone";
		Engine.Collide(Obj("cargo"), Obj("cone"));
		Input.axes["Vertical"] = 1;
		Engine.Run(0.5f);
		Assert.True(Shows("cargolost"));
		Assert.Equal(1, Ads);
		Assert.Equal(0, Wheel.motorTorque);
	}

	[Fact]
	public void Timer_ShowsMinutesAndSeconds_RunsOutAndStopsTheCar()
	{
		Engine.Load(2);
		// 307.5 s shows as 05:07, with the half second dropped. 750 s is 12 min 30 s.
		Game.timeLeft = 307.5f;
		Engine.Frame();
		Assert.Equal("05:07", TimeShown);
		Game.timeLeft = 750;
		Engine.Frame();
		Assert.Equal("12:30", TimeShown);

		// 0.05 s runs out on the third of five frames, and the display is expected to stop at
		// 00:00.
		Game.timeLeft = 0.05f;
		Input.axes["Vertical"] = 1;
		Engine.Run(0.1f);
		Assert.True(Shows("outoftime"));
		Assert.Equal("00:00", TimeShown);
		Assert.Equal(0, Wheel.motorTorque);
	}

	[Fact]
	public void Parking_NeedsFourStillSensors_FiveForTheTrailer_GarageAsksForTheAdOnce()
	{
		Engine.Load(2);
		// The car is over the bay (z 27..33) but moving at 1, so it does not count as parked.
		Place("car", 0, 30, 1);
		Engine.Frame();
		Assert.True(Shows("cnpark"));
		// World x 9 is outside the bay's x −2..2. Placing the car at the same spot again leaves
		// the sensor there.
		Obj("carsensor0").transform.position = new Vector3(9, 0, 0);
		Place("car", 0, 30);
		Engine.Frame();
		Assert.True(Shows("cnpark"));
		Assert.Equal(0, Ads);

		Engine.Load(2);
		Place("car", 0, 30);
		Engine.Run(0.5f);
		Assert.True(Shows("cpark"));
		Assert.Equal(1, Ads);

		Engine.Load(3);
		Place("car", 0, 30);
		Place("trailer", 0, 21);
		// Find gives the first of the trailer's five sensors. At x 9 it is outside the spot until
		// it is moved to z 21, inside z 16..24.
		Obj("sensor").transform.position = new Vector3(9, 0, 0);
		Engine.Frame();
		Assert.True(Game.carParked);
		Assert.False(Game.trailerParked);
		Obj("sensor").transform.position = new Vector3(0, 0, 21);
		Engine.Frame();
		Assert.True(Game.trailerParked);
		// The log was not cleared between loads, so the one ad is still level 2's.
		Assert.Equal(1, Ads); // level 2's only
	}

	[Fact]
	public void Clear_RatesByTimeLeft_SavesOnce_NeverLowersTheSavedStars()
	{
		Engine.Load(2);
		Place("car", 0, 30);
		Engine.Run(0.5f);
		Assert.True(Shows("clear") && Shows("3star"));
		// Level index 2 saves under Level0Stars, as level 3 does under Level1Stars below.
		Assert.Equal(3, PlayerPrefs.GetInt("Level0Stars"));
		Assert.Equal(500, Wheel.brakeTorque);

		// Time scale 0 freezes the timer, so each run keeps exactly the time set: 90 is
		// timeFor3Star, 60 is timeFor2Star, and less gives one star.
		Time.timeScale = 0;
		foreach ((float time, string stars) in new[] { (90f, "3star"), (60f, "2star"), (59.9f, "1star") })
		{
			Engine.Load(2);
			Game.timeLeft = time;
			Place("car", 0, 30);
			Engine.Run(0.1f);
			Assert.True(Shows(stars));
		}
		// The later lower ratings leave the saved 3, because SaveHelper only raises it.
		Assert.Equal(3, PlayerPrefs.GetInt("Level0Stars"));
		// Once shown, the rating is expected to stay when the time changes.
		Game.timeLeft = 100;
		Engine.Frame();
		Assert.True(Shows("1star"));
	}

	[Fact]
	public void TrailerLevel_ClearsOnlyHitchedWithTheTrailerParked()
	{
		Engine.Load(3);
		// Car and trailer are in their spots but not hitched, so the level does not clear.
		Place("car", 0, 30);
		Place("trailer", 0, 21);
		Engine.Run(0.5f);
		Assert.False(Shows("clear"));

		// At z −2 the hook is at −4.5, close to the guide at −6.
		Place("car", 0, -2);
		Engine.Run(1);
		Place("car", 0, 30);
		// Hitched, but z 0 is outside the spot. Moved to 21, the trailer is inside and the level
		// clears.
		Place("trailer", 0, 0);
		Engine.Run(0.5f);
		Assert.False(Shows("clear"));
		Place("trailer", 0, 21);
		Engine.Run(0.5f);
		Assert.True(Shows("clear"));
		Assert.Equal(3, PlayerPrefs.GetInt("Level1Stars"));
	}

	[Fact]
	public void Hitch_GuideMovesOntoTheHookAndStays_DisconnectLetsGo()
	{
		Engine.Load(3);
		Engine.Frame();
		Assert.Contains(GUI.shown, i => i.content == "objTrailer");
		Place("car", 0, -2);
		Engine.Run(0.1f);
		Assert.True(Game.connected);
		// After five frames the guide has left −6 toward the hook at −4.5 but not yet reached it.
		Assert.InRange(Obj("guide").transform.position.z, -5.99f, -4.51f);
		Engine.Run(1);
		Assert.DoesNotContain(GUI.shown, i => i.content == "objTrailer");
		// CarCamera's distance is expected to become Car2's trailerCamDistance of 12.
		Assert.Equal(12, Obj("MainCamera").GetComponent<CarCamera>().distance);
		Place("car", 3, 10);
		Engine.Frame();
		// The car at z 10 puts the hook at 7.5 and the guide follows it. Once disconnected, the
		// guide stays there as the car moves on.
		Assert.Equal(7.5f, Obj("guide").transform.position.z, 3);

		Obj("guide").GetComponent<Guide>().DisconnectTrailer();
		Place("car", 3, 40);
		Engine.Frame();
		Assert.False(Game.connected);
		Assert.Equal(7.5f, Obj("guide").transform.position.z, 3);
	}

	[Fact]
	public void HudButtons_PauseRestartSoundAndEndScreens()
	{
		Engine.Load(2);
		Engine.Frame();
		// The first frame drew the pause button so Click can find it. Pausing sets time scale 0,
		// shows help and freezes the timer.
		Click("pauseTextureOn");
		string paused = TimeShown;
		Engine.Run(2);
		Assert.True(Shows("help"));
		Assert.Equal((0f, paused), (Time.timeScale, TimeShown));
		Click("pauseTextureOff");
		Engine.Run(2);
		Assert.False(Shows("help"));
		Assert.NotEqual(paused, TimeShown);

		// The saved GameSound 0 survives the restart below, because PlayerPrefs outlive level
		// loads.
		Click("audioOn");
		Assert.Equal((0f, 0), (AudioListener.volume, PlayerPrefs.GetInt("GameSound")));
		Click("pauseTextureOn");
		// LoadLevel waits for the frame's end, so the load is the last log line. Time scale is
		// back to 1 afterwards.
		Click("restartTexture"); // while paused
		Assert.Equal("scene 2 loaded", Debug.messages.Last());
		Engine.Frame();
		Assert.Contains(GUI.shown, i => i.content == "audioOff");
		Assert.Equal(120, Game.timeLeft, 0);
		Assert.Equal(1, Time.timeScale);

		Car2.Crashed();
		Engine.Frame();
		// After a crash, pause is expected not to pause, and the end screen's free-games button to
		// ask HarvesterCam's ad.
		Click("pauseTextureOn");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shows("help"));
		Click("freegame");
		Assert.EndsWith("(HarvesterCam)", Debug.messages.Last());
		Click("homeTexture");
		Assert.Equal(0, Application.loadedLevel);

		// The level button goes to the select screen (1). Next goes from 2 to 3, and from 3, the
		// last index, back to 1.
		foreach ((int level, string button, int next) in new[] { (2, "levelTexture", 1), (2, "nextLevelTexture", 3), (3, "nextLevelTexture", 1) })
		{
			Engine.Load(level);
			Game.NextLevel();
			Engine.Frame();
			Click(button);
			Assert.Equal(next, Application.loadedLevel);
		}
	}

	[Fact]
	public void CameraChanger_CyclesMainFrontLeftRightAndBack()
	{
		Engine.Load(2);
		Engine.Frame();
		// Each click enables exactly the next camera, ending back on MainCamera.
		foreach (string on in new[] { "FrontCamera", "LeftCamera", "RightCamera", "MainCamera" })
		{
			Click("cameraTexture");
			Assert.Equal(new[] { on }, Engine.objects.Where(o => o.camera && o.camera.enabled).Select(o => o.name));
		}

		CameraChanger changer = Obj("CameraChanger").GetComponent<CameraChanger>();
		(changer.originalWidth, changer.originalHeight) = (640, 400); // the script's own design space
		Engine.Frame();
		Rect r = GUI.shown.Last(i => i.content == "cameraTexture").rect;
		Assert.InRange(r.x + r.width, 0, Screen.width);
	}

	[Fact]
	public void PauseCalls_PauseTheCarOnceAndReturn()
	{
		Engine.Load(2);
		// Held throttle is expected to give no torque once Game.Pause or Car2.Pauses has run.
		Game.Pause();
		Input.axes["Vertical"] = 1;
		Engine.Frame();
		Assert.True(Car2.pause);
		Assert.Equal(0, Wheel.motorTorque);

		Engine.Load(2);
		Car2.Pauses();
		Engine.Frame();
		Assert.Equal(0, Wheel.motorTorque);

		// On the old level, Car.Pauses is expected to pause both car scripts.
		Car car = OldCarLevel(true);
		car.Pauses();
		Assert.True(car.pause && Car2.pause);
	}
}
