/*
 * Load builds the whole match scene in one pass and wires it by direct assignment. The FoosballGUI
 * component on the GUI object is handed the spawn point, the inactive AI control object, both
 * tables, the ball and all sixteen rods, and each goal is handed the spawn object. The private
 * helpers each create one object with its collider and sound components and return it, so Load
 * only positions and connects them. Tables, ball and rods come back inactive. The objects are
 * tagged MainCamera, GUI, Ball, Player_L or Player_R, so they can be found by tag.
 */
using UnityEngine;

// Builds what the game's Unity scene holds: cameras, the GUI object, the controls, the goals and the
// prefabs (inactive objects) that a match instantiates. The table lies along x, the rods span it in z.
public static class FoosballScene
{
	/// <summary>
	/// Read only when Load copies it into the GUI component, so setting it after Load leaves that
	/// GUI's newsURL unchanged.
	/// </summary>
	public static string NewsURL = "";

	/// <summary>
	/// Ordered by position along x: entry i gets x = -5.25 + 1.5 * i, so L1 sits at -5.25 and R1 at
	/// 5.25. The first letter of each name decides the rod's side tag.
	/// </summary>
	static readonly string[] rodNames = { "L1", "L2", "R4", "L3", "R3", "L4", "R2", "R1" };

	public static void Load()
	{
		var main = new GameObject("Main Camera") { tag = "MainCamera" };
		main.transform.position = new Vector3(0, 10, 0);
		main.transform.eulerAngles = new Vector3(90, 0, 0);
		Camera mainCamera = main.AddComponent<Camera>();
		mainCamera.orthographic = true;

		var side = new GameObject("SideCamera");
		side.transform.position = new Vector3(0, 3, 0);
		side.transform.eulerAngles = new Vector3(60, 0, 0);
		side.AddComponent<MoveCameras>().cams = new[] { side.AddComponent<Camera>() };

		var spawn = new GameObject("Spawn");
		spawn.transform.position = new Vector3(0, 0.1f, 0);
		var aiControl = new GameObject("AIControl");
		aiControl.AddComponent<AI_Player>();
		aiControl.active = false;

		var gui = new GameObject("GUI") { tag = "GUI" };
		FoosballGUI foosball = gui.AddComponent<FoosballGUI>();
		foosball.mySkin = (GUISkin)Resources.Load("GUI/100percent/FoosballSkin", typeof(GUISkin));
		foosball.AIControl = aiControl;
		foosball.Spawn = spawn.transform;
		foosball.newsURL = NewsURL;
		foosball.table_full = Table("table_full", 12).transform;
		foosball.table_95 = Table("table_95", 11.4f).transform;
		foosball.Ball = Ball().transform;
		var rods = new Transform[16];
		for (int i = 0; i < 8; i++)
		{
			// For i = 0 the first-row rod sits at x -5.25 and is 7 long in z. Its _L twin sits at
			// -5.25 * 12 / 11.4, about -5.53, and is 7.4 long, so that row is stretched by the
			// ratio of the two table lengths.
			rods[i] = Rod(rodNames[i], -5.25f + 1.5f * i, 7).transform;
			rods[i + 8] = Rod(rodNames[i] + "_L", (-5.25f + 1.5f * i) * 12 / 11.4f, 7.4f).transform;
		}
		foosball.L1 = rods[0]; foosball.L2 = rods[1]; foosball.R4 = rods[2]; foosball.L3 = rods[3];
		foosball.R3 = rods[4]; foosball.L4 = rods[5]; foosball.R2 = rods[6]; foosball.R1 = rods[7];
		foosball.L1_L = rods[8]; foosball.L2_L = rods[9]; foosball.R4_L = rods[10]; foosball.L3_L = rods[11];
		foosball.R3_L = rods[12]; foosball.L4_L = rods[13]; foosball.R2_L = rods[14]; foosball.R1_L = rods[15];
		gui.AddComponent<AudioController>().sounds = new[] { Clip("test_sound"), Clip("click") };
		gui.AddComponent<MusicController>().music = Clip("music");
		gui.AddComponent<AudioSource>();
		gui.AddComponent<NetworkView>();

		new GameObject("PlayerControl").AddComponent<Player_Control>();

		// At x = ±6.25 with a 0.5 wide box, each trigger spans 6.0 to 6.5 from the centre, so its
		// inner face sits exactly at the end of table_full, whose length of 12 reaches ±6.
		Goal("Goal_L", -6.25f).AddComponent<Goal_L>().ballSpawn = spawn;
		Goal("Goal_R", 6.25f).AddComponent<Goal_R>().ballSpawn = spawn;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static GameObject Goal(string name, float x)
	{
		var goal = new GameObject(name);
		goal.transform.position = new Vector3(x, 0.5f, 0);
		BoxCollider box = goal.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(0.5f, 1, 2);
		goal.AddComponent<TriggerSoundEffect>().audioClip = Clip("goal");
		return goal;
	}

	// The playing surface: its top lies at y 0, so touches raycast onto it.
	static GameObject Table(string name, float length)
	{
		var table = new GameObject(name);
		BoxCollider surface = table.AddComponent<BoxCollider>();
		surface.center = new Vector3(0, -0.05f, 0);
		surface.size = new Vector3(length, 0.1f, 7);
		table.active = false;
		return table;
	}

	static GameObject Ball()
	{
		var ball = new GameObject("Ball") { tag = "Ball" };
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
		ball.AddComponent<AudioSource>();
		SoundAssign sounds = ball.AddComponent<SoundAssign>();
		sounds.audioList = new[] { ball.AddComponent<Ball_Sound>() };
		sounds.collisionAudio = new[] { ball.AddComponent<CollisionEffects>() };
		ball.AddComponent<StuckStop>();
		ball.active = false;
		return ball;
	}

	static GameObject Rod(string name, float x, float width)
	{
		var rod = new GameObject(name) { tag = name.StartsWith("L") ? "Player_L" : "Player_R" };
		// At y 0.2 the 0.4 tall collider spans y 0 to 0.4, so the rod rests on the table top.
		rod.transform.position = new Vector3(x, 0.2f, 0);
		rod.AddComponent<Rigidbody>().drag = 0.35f;
		rod.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.4f, width);
		rod.AddComponent<OneOffSoundEffect>().audioClip = Clip("rod_hit");
		rod.active = false;
		return rod;
	}
}
