// The build's levels, built in code as the game's scenes would hold them: objects, tags, places
// and inspector values. Screen and GUI design space are both 1280x1024, so GUI points are screen
// points; touch buttons are in screen pixels. The car faces +z.
using UnityEngine;

/// <summary>
/// Builds every level in code. Engine.Load clears its object list before calling a builder, so each
/// object made here joins that level.
/// </summary>
public static class Levels
{
	public static void Register()
	{
		// Clearing first lets Register run again, as each test's setup does, without adding a
		// second set. It also puts back any builder a test replaced.
		Engine.levels.Clear();
		Engine.levels.Add(() => { }); // 0 home: its scripts are not in this code
		Engine.levels.Add(() => { }); // 1 level select: likewise
		// Engine.Load(n) calls levels[n], so index 2 is the plain parking level and index 3 the
		// trailer level.
		Engine.levels.Add(() => Level(false));
		Engine.levels.Add(() => Level(true));
	}

	public static GameObject Obj(string name, string tag, float x, float y, float z, GameObject parent = null)
	{
		// The position is set before the parent because Transform.parent keeps the world place. So
		// x, y and z are world coordinates even for a child. A null parent leaves a top-level
		// object.
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(x, y, z);
		if (parent)
			o.transform.parent = parent.transform;
		return o;
	}

	// A blank, named placeholder for the scene's art.
	public static Texture2D Tex(string name) => new Texture2D { name = name };

	/// <summary>
	/// The collider's bounds centre on the object's position: the bay's 4 × 3 × 6 box at z 30 spans
	/// x −2..2 and z 27..33.
	/// </summary>
	public static T Box<T>(GameObject o, float x, float y, float z) where T : Collider, new()
	{
		T c = o.AddComponent<T>();
		c.size = new Vector3(x, y, z);
		return c;
	}

	// The "game" object, the click sound, the ad objects, the touch buttons and a cone.
	public static game Game()
	{
		GameObject g = Obj("game", "game", 0, 0, 0);
		game s = g.AddComponent<game>();
		s.timeLeft = 120;
		s.timeLeftIAP = 180;
		s.timeFor3Star = 90;
		s.timeFor2Star = 60;
		s.originalWidth = 1280;
		s.originalHeight = 1024;
		s.skin = new GUISkin();
		// Fills each listed field of game by reflection with a blank texture of the same name, and
		// GUI reports that name as the content of what is drawn. A name with no public field makes
		// GetField return null and SetValue throw.
		foreach (string t in new[] { "objTrailer", "helpTexture", "endScreenBG", "restartTexture", "homeTexture", "levelTexture",
			"nextLevelTexture", "timerBG", "pauseTextureOn", "pauseTextureOff", "freegame", "audioOn", "audioOff" })
			typeof(game).GetField(t).SetValue(s, Tex(t));
		// These rects are in the 1280 × 1024 design space. Restart, home and level sit side by
		// side at y 480.
		s.timerBGRect = new Rect(540, 10, 200, 60);
		s.objRect = new Rect(440, 150, 400, 100);
		s.endScreenRect = new Rect(340, 200, 600, 400);
		s.crashRect = new Rect(440, 220, 400, 80);
		// The star background and the stars share one rect.
		s.starBGRect = s.starRect = new Rect(440, 310, 400, 100);
		s.freeRect = new Rect(440, 320, 400, 80);
		s.restartRect = new Rect(380, 480, 160, 100);
		s.homeRect = new Rect(560, 480, 160, 100);
		s.levelRect = new Rect(740, 480, 160, 100);
		s.freeClearRect = new Rect(440, 620, 400, 80);
		s.nextLevelRect = new Rect(560, 720, 160, 100);
		g.AddComponent<SaveHelper>();
		g.AddComponent<AudioSource>();
		Obj("click", "click", 0, 0, 0).AddComponent<AudioSource>();
		// Two ad objects. Level hands the StartApp one to Car2 and the garages.
		Obj("StartApp", "Untagged", 0, 0, 0).AddComponent<AdService>();
		Obj("HarvesterCam", "Untagged", 0, 0, 0).AddComponent<AdService>();
		Button("gaz", 1130);
		Button("firen", 980);
		Button("solyon", 30);
		Button("sagyon", 180);
		Obj("cone", "cone", 6, 0, 15);
		return s;
	}

	/// <summary>
	/// A 120 × 120 touch button at y 50. For gaz at x 1130, it spans 1130..1250 by 50..170, so a
	/// touch at (1190, 110) lands in its middle.
	/// </summary>
	static void Button(string name, float x) => Obj(name, "Untagged", 0, 0, 0).AddComponent<GUITexture>().pixelInset = new Rect(x, 50, 120, 120);

	// The car's body: rigidbody, wheels (front right, front left, back right, back left), four
	// sensors at its corners and the hook at its back.
	public static GameObject Car(out WheelCollider[] wheels)
	{
		GameObject car = Obj("car", "car", 0, 0, 0);
		car.AddComponent<Rigidbody>();
		wheels = new WheelCollider[4];
		string[] names = { "wheelFR", "wheelFL", "wheelBR", "wheelBL" };
		for (int i = 0; i < 4; i++)
		{
			// i < 2 gives the front axle and even i the right side. So i = 1 is x −1, z 1.5 (front
			// left) and i = 2 is x 1, z −1.5 (back right), matching the names array.
			float x = i % 2 == 0 ? 1 : -1, z = i < 2 ? 1.5f : -1.5f;
			wheels[i] = Box<WheelCollider>(Obj(names[i], "Untagged", x, 0, z, car), 0.6f, 0.6f, 0.6f);
			// Sensors sit a third beyond the wheels, at z ±2. With the car at z 30 they fall at 28
			// and 32, inside the bay.
			Obj("carsensor" + i, "carsensor", x, 0, z * 4 / 3, car);
		}
		// The hook sits 2.5 behind the car's centre.
		Obj("hook", "hook", 0, 0, -2.5f, car);
		return car;
	}

	static void Level(bool trailer)
	{
		// Game must come first, because the Find calls below need its touch buttons and ad object.
		// A missing one would make .guiTexture throw on null.
		Game();
		GameObject car = Car(out WheelCollider[] w);
		Car2 c = car.AddComponent<Car2>();
		// The same order as the array that Car fills.
		c.frontRight = w[0]; c.frontLeft = w[1]; c.backRight = w[2]; c.backLeft = w[3];
		c.maxAngle = 30;
		c.maxTorque = 1000;
		c.brakeTorque = 500;
		c.turnSpeed = 60;
		c.autoconnectDistance = 2;
		c.trailerCamDistance = 12;
		c.StartApp = GameObject.Find("StartApp");
		c.gasButton = GameObject.Find("gaz").guiTexture;
		c.brakeButton = GameObject.Find("firen").guiTexture;
		c.leftTurnButton = GameObject.Find("solyon").guiTexture;
		c.rightTurnButton = GameObject.Find("sagyon").guiTexture;

		// Tagged MainCamera and placed behind and above the car.
		GameObject cam = Obj("MainCamera", "MainCamera", 0, 3, -6);
		CameraChanger changer = Obj("CameraChanger", "Untagged", 0, 0, 0).AddComponent<CameraChanger>();
		changer.mainCamera = cam.AddComponent<Camera>();
		cam.AddComponent<CarCamera>();
		// The other three cameras are children of the car, so they travel with it.
		changer.frontCamera = Obj("FrontCamera", "Untagged", 0, 1, 3, car).AddComponent<Camera>();
		changer.leftCamera = Obj("LeftCamera", "Untagged", -2, 1, 0, car).AddComponent<Camera>();
		changer.rightCamera = Obj("RightCamera", "Untagged", 2, 1, 0, car).AddComponent<Camera>();
		changer.cameraTexture = Tex("cameraTexture");
		changer.originalWidth = 1280;
		changer.originalHeight = 1024;

		GameObject bay = Obj("bay", "Untagged", 0, 0, 30);
		Box<Collider>(bay, 4, 3, 6);
		// Level 2 ends here with a garage on the bay. Only level 3 builds the trailer, guide and
		// parking spot.
		if (!trailer)
		{
			Garage garage = bay.AddComponent<Garage>();
			garage.parkCar = true;
			garage.StartApp = c.StartApp;
			return;
		}
		bay.AddComponent<CarParkingSpot>();

		GameObject t = Obj("trailer", "trailer", 0, 0, -10);
		t.AddComponent<Rigidbody>();
		// Four corner sensors plus one at the centre. z is −10 plus the offset because Obj takes
		// world coordinates, which gives −12.5 and −7.5 around the trailer at −10.
		foreach (float x in new[] { -1f, 1f })
			foreach (float z in new[] { -2.5f, 2.5f })
				Obj("sensor", "sensor", x, 0, -10 + z, t);
		Obj("sensor", "sensor", 0, 0, -10, t);
		// The guide sits between the trailer at −10 and the hook, which is at −2.5 while the car
		// is at the origin.
		GameObject guide = Obj("guide", "guide", 0, 0, -6);
		guide.AddComponent<Rigidbody>();
		guide.AddComponent<Guide>().connectSpeed = 2;
		GameObject crate = Obj("cargo", "crate", 0, 1, -10, t);
		crate.AddComponent<Rigidbody>();
		crate.AddComponent<Cargo>();

		// The spot spans z 16..24, so a trailer placed at z 21 has all five sensors (18.5..23.5, x
		// ±1) inside.
		GameObject spot = Obj("parkspot", "parkspot", 0, 0, 20);
		Box<Collider>(spot, 4, 3, 8);
		Garage g = spot.AddComponent<Garage>();
		g.parkTrailer = true;
		g.StartApp = c.StartApp;
	}
}
