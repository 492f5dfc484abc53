/*
 * Builds the level's scene in code for the host program to run. Level.Build makes a Level, and its
 * private Make creates the objects, adds and wires their scripts, and keeps the ones Program
 * drives in public fields. Small static helpers make a positioned, tagged object, a waypoint path,
 * clip holders and kinematic collider bodies; MakeEnemy, MakeArmed and MakeSwat put together the
 * composite characters. The order inside Make matters: MakeEnemy reads spawner, fps and
 * runningPath, and MakeSwat reads enemy and swatTeam, so those fields must be set before each
 * call. RateUsOwner forwards each OnGUI pass to a RateUsDialog that is created with new rather
 * than added as a component.
 */
using UnityEngine;

/// <summary>
/// Calls the rate-us dialog's OnGUI on each GUI pass, as its owner in the game does.
/// </summary>
public class RateUsOwner : MonoBehaviour
{
	/// <summary>
	/// Set by Level.Make; OnGUI calls it without a null check.
	/// </summary>
	public RateUsDialog dialog;

	void OnGUI ()
	{
		dialog.OnGUI ();
	}
}

/// <summary>
/// Makes in code the objects that the level's scene holds, each script with its fields set as the
/// scene sets them. The engine stand-in's Host runs them.
/// </summary>
public class Level
{
	public SceneSwitcher menu;
	public Demo demo;
	public RateUsOwner rateUs;
	public Camera cam;
	public FPS fps;
	public RocketLauncher launcher;
	public ShipMovementOnWayPoints spawner;
	public PathManager path;
	/// <summary>
	/// nextEnemy is made with no path and left inactive; both enemies are listed in
	/// spawner.TotalEnemies.
	/// </summary>
	public Enemy enemy, nextEnemy;
	public EscapingDoor door;
	public EnemyWithGun gunEnemy;
	public EnemyWithBazzuka rocketEnemy;
	public MissileLauncherCarriers carrier;
	public JetF16 plane;
	public OilTank barrel;
	public RadarMovement radar;
	public Scroller scroller;
	public GameObject ship, car;
	public StopCivilian civilian;
	public Swat swat, idleSwat;
	public ManSwitchingOnFiring swatTeam;
	/// <summary>
	/// Handed to each enemy MakeEnemy builds as its runningPathManager; it runs from the origin to
	/// the door at z 20.
	/// </summary>
	private PathManager runningPath;

	/// <summary>
	/// Host.Reset must run before this, since it clears the scene list that each new GameObject
	/// joins.
	/// </summary>
	public static Level Build ()
	{
		var level = new Level ();
		level.Make ();
		return level;
	}

	/// <summary>
	/// The position is in world space even with a parent, because the parent setter keeps the world
	/// position; for example, a child made at (0, -40, 0) under an object at (0, -40, 0) gets local
	/// position zero.
	/// </summary>
	private static GameObject Make (string name, float x, float y, float z, GameObject parent = null, string tag = "Untagged")
	{
		var obj = new GameObject (name);
		obj.tag = tag;
		obj.transform.position = new Vector3 (x, y, z);
		if (parent != null) {
			obj.transform.parent = parent.transform;
		}
		return obj;
	}

	/// <summary>
	/// Creates the waypoints as children named "Waypoint 0", "Waypoint 1" and so on in argument
	/// order, all before the PathManager is attached; with no points the path object has no
	/// children.
	/// </summary>
	private static PathManager MakePath (string name, params Vector3[] points)
	{
		GameObject obj = Make (name, 0, 0, 0);
		for (int i = 0; i < points.Length; i++) {
			Make ("Waypoint " + i, points [i].x, points [i].y, points [i].z, obj);
		}
		return obj.AddComponent<PathManager> ();
	}

	/// <summary>
	/// Each name serves as the clip's own name and as the key it is added under.
	/// </summary>
	private static Animation Animate (GameObject obj, params string[] clips)
	{
		var anim = obj.AddComponent<Animation> ();
		foreach (string clip in clips) {
			anim.AddClip (new AnimationClip { name = clip }, clip);
		}
		return anim;
	}

	/// <summary>
	/// Gives an object a sphere collider of the given radius and a kinematic Rigidbody, so it can
	/// be hit without being pushed by forces.
	/// </summary>
	private static void Body (GameObject obj, float radius)
	{
		obj.AddComponent<SphereCollider> ().radius = radius;
		obj.AddComponent<Rigidbody> ().isKinematic = true;
	}

	/// <summary>
	/// The tag doubles as the object's name; the body sits at y 0 with radius 1. The new()
	/// constraint is needed because AddComponent requires it.
	/// </summary>
	private static T Target<T> (string tag, float x, float z) where T : Component, new()
	{
		GameObject obj = Make (tag, x, 0, z, null, tag);
		Body (obj, 1);
		return obj.AddComponent<T> ();
	}

	private void Make ()
	{
		GameObject menuObj = Make ("Menu", 0, -40, 0);
		menu = menuObj.AddComponent<SceneSwitcher> ();
		menu.MainMenuScene = Make ("MainMenu", 0, -40, 0, menuObj);
		menu.LevelSelectionScene = Make ("LevelSelection", 0, -40, 0, menuObj);
		menu.WeaponSelectionScene = Make ("WeaponSelection", 0, -40, 0, menuObj);
		menu.LoadingBackground = Make ("LoadingBackground", 0, -40, 0, menuObj);
		// These text meshes get no field; Program finds them by name.
		Make ("text_total_cash", 0, -40, 0, menuObj).AddComponent<TextMesh> ();
		Make ("text_total_rank", 0, -40, 0, menuObj).AddComponent<TextMesh> ();

		demo = Make ("Demo", 0, 0, 0).AddComponent<Demo> ();
		// The background matches the 800x480 design resolution that Utils scales from.
		demo.background = new Texture2D (800, 480) { name = "background" };
		demo.button = new Texture2D (200, 80) { name = "button" };
		rateUs = Make ("RateUs", 0, 0, 0).AddComponent<RateUsOwner> ();
		rateUs.dialog = new RateUsDialog ();

		// Each timer's tag equals its name, and the timers are found by tag; SwatFiring, for one,
		// clones the object tagged "Timer".
		Make ("Timer", 0, 0, 0, null, "Timer").AddComponent<Timer> ();
		Make ("fireTimer", 0, 0, 0, null, "fireTimer").AddComponent<Timer> ();
		Make ("EscapeTimer", 0, 0, 0, null, "EscapeTimer").AddComponent<Timer> ();
		Make ("unscaletimer", 0, 0, 0, null, "unscaletimer").AddComponent<UnscaleTimer> ();
		// Tagged MainCamera so that Camera.main finds it for Host.Click's raycast; it stands 10
		// units behind the origin with the default rotation, facing +z.
		cam = Make ("Main Camera", 0, 1, -10, null, "MainCamera").AddComponent<Camera> ();

		// The player's weapon, with its rocket and explosion templates.
		GameObject weapon = Make (GameConstants.SelectedWeaponName, 0, 1, -10);
		fps = weapon.AddComponent<FPS> ();
		launcher = weapon.AddComponent<RocketLauncher> ();
		// The nozzle is one unit ahead of the weapon along z, at (0, 1, -9).
		launcher.Nosel = Make ("Nosel", 0, 1, -9, weapon).transform;
		GameObject rocket = Make ("Rocket", 0, 1, -9, weapon, "Rocket");
		// The rocket template is a child of the weapon, tagged "Rocket", and also serves as
		// Prefab_Missile below.
		rocket.AddComponent<Rigidbody> ().mass = 0.01f;
		rocket.AddComponent<SphereCollider> ().radius = 0.3f;
		rocket.AddComponent<AudioSource> ();
		var missile = rocket.AddComponent<RocketLauncherMissile> ();
		// Both explosion templates wait at y -60, below the objects of play, and each has a
		// DetonatorForce.
		missile.ExplosionPrefab = Make ("Explosion", 0, -60, 0);
		missile.ExplosionPrefab.AddComponent<DetonatorForce> ();
		missile.ExplosionX = Make ("BigExplosion", 0, -60, 0);
		missile.ExplosionX.AddComponent<DetonatorForce> ();
		launcher.Prefab_Missile = rocket.transform;
		// Only the big explosion is listed as a detonator.
		fps.Detonators = new [] { missile.ExplosionX };

		// The spawner, its paths and two enemies on the same path, the second one waiting.
		spawner = Make ("Enemies", 0, 0, 0).AddComponent<ShipMovementOnWayPoints> ();
		// Runs from (-4, 0, 0), where MakeEnemy places enemies, to the origin, where runningPath
		// begins.
		path = MakePath ("EnemyPath", new Vector3 (-4, 0, 0), new Vector3 (0, 0, 0));
		runningPath = MakePath ("RunningPath", new Vector3 (0, 0, 0), new Vector3 (0, 0, 20));
		enemy = MakeEnemy ("Enemy1", weapon, path);
		// The second enemy gets no path and is deactivated, so Find and the frame loop skip it
		// until something activates it.
		nextEnemy = MakeEnemy ("Enemy2", weapon, null);
		nextEnemy.gameObject.SetActive (false);
		spawner.TotalEnemies = new [] { enemy.gameObject, nextEnemy.gameObject };

		// The door the enemies escape through, with its continue-by-video dialog.
		GameObject doorObj = Make ("EscapingDoor", 0, 0, 20);
		// The trigger box is 4 units wide around z 20, so it spans z 18 to 22 and covers
		// runningPath's last point.
		doorObj.AddComponent<Rigidbody> ();
		var trigger = doorObj.AddComponent<BoxCollider> ();
		trigger.size = new Vector3 (4, 4, 4);
		trigger.isTrigger = true;
		door = doorObj.AddComponent<EscapingDoor> ();
		doorObj.AddComponent<EscapeTimer> ();
		// The dialog, its button and the countdown text hang under the door; Program clicks the
		// button's screen position, so the button's BoxCollider is what the click's raycast must
		// hit.
		door.resumeVideoDailog = Make ("ResumeVideoDialog", 0, 15, 19, doorObj);
		door.resumeVideoButton = Make ("ResumeVideoButton", 0, 15, 19, door.resumeVideoDailog);
		door.resumeVideoButton.AddComponent<BoxCollider> ();
		door.resumeVideoButton.AddComponent<DialogButton> ();
		door.videoTimeOutText = Make ("VideoTimeOut", 0, 17, 19, door.resumeVideoDailog).AddComponent<TextMesh> ();

		// Each armed enemy stands at its own x, 20 or 30, with a path from z 0 to z 10.
		GameObject gun = MakeArmed ("GunEnemy", 20);
		gunEnemy = gun.AddComponent<EnemyWithGun> ();
		// Find searches only direct children, which MakeArmed names "Weapon" and "Spark".
		gunEnemy.enemyWeapon = gun.transform.Find ("Weapon");
		gunEnemy.enemyWeaponSpark = gun.transform.Find ("Spark").gameObject;
		gunEnemy.SetPathPoints (new [] { new Vector3 (20, 0, 0), new Vector3 (20, 0, 10) });
		GameObject bazooka = MakeArmed ("RocketEnemy", 30);
		// The missile template sits under the rocket enemy's weapon, at (30, 1.5, 0).
		Make ("Missile", 30, 1.5f, 0, bazooka.transform.Find ("Weapon").gameObject).AddComponent<Missile> ();
		rocketEnemy = bazooka.AddComponent<EnemyWithBazzuka> ();
		rocketEnemy.enemyWeapon = bazooka.transform.Find ("Weapon");
		rocketEnemy.enemyWeaponSpark = bazooka.transform.Find ("Spark").gameObject;
		// Only the rocket enemy is given a type here.
		rocketEnemy.SetType (Area.AreaType.EnemyWithBazzuka);
		rocketEnemy.SetPathPoints (new [] { new Vector3 (30, 0, 0), new Vector3 (30, 0, 10) });

		// In blast range of the first enemy's path.
		carrier = Target<MissileLauncherCarriers> ("Launcher", 2, 5);
		// Worked distances: the launcher at (2, 0, 5) is about 5.4 from the path's end at the
		// origin, and the plane at (4, 0, 4) about 5.7; the barrel at (-6, 0, 4) is about 4.5 from
		// the path's start.
		plane = Target<JetF16> ("Plane", 4, 4);
		barrel = Target<OilTank> ("Barrel", -6, 4);

		radar = Make ("Radar", 50, 0, 0).AddComponent<RadarMovement> ();
		radar.clock = true;
		// The scroller sits below the play area and has a BoxCollider, so a click's raycast can
		// press it and later drags reach it; it also holds the main camera.
		scroller = Make ("Scroller", 27, -10, 0).AddComponent<Scroller> ();
		scroller.gameObject.AddComponent<BoxCollider> ();
		scroller.cam = cam;
		// The ship starts 10 units short of this trigger's centre along z, with a velocity of 5
		// along z toward it.
		GameObject shipDestroy = Make ("ShipDestroy", 40, 0, 0);
		shipDestroy.AddComponent<BoxCollider> ().size = new Vector3 (4, 4, 4);
		shipDestroy.GetComponent<BoxCollider> ().isTrigger = true;
		shipDestroy.AddComponent<ShipDestroy> ();
		ship = Make ("Ship", 40, 0, -10);
		ship.AddComponent<SphereCollider> ().radius = 1;
		ship.AddComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 5);

		// The civilian walks at speed 1 from (-30, 0, 0) to (-30, 0, 30); the car, tagged "car",
		// stands halfway along, at z 15.
		GameObject walker = Make ("Civilian", -30, 0, 0);
		walker.AddComponent<Animator> ();
		walker.AddComponent<hoMove> ().pathContainer = MakePath ("CivilianPath", new Vector3 (-30, 0, 0), new Vector3 (-30, 0, 30));
		walker.GetComponent<hoMove> ().speed = 1;
		civilian = walker.AddComponent<StopCivilian> ();
		car = Make ("Car", -30, 1, 15, null, "car");
		car.AddComponent<BoxCollider> ().size = new Vector3 (2, 2, 2);

		// The team object must exist before MakeSwat runs, because each officer is given it.
		swatTeam = Make ("SwatTeam", 0, 0, 0).AddComponent<ManSwitchingOnFiring> ();
		PathManager swatPath = MakePath ("SwatPath", new Vector3 (-20, 0, -5), new Vector3 (-20, 0, 0));
		// Both officers share one path; only the first follows the leader.
		swat = MakeSwat ("Swat1", swatPath, true);
		idleSwat = MakeSwat ("Swat2", swatPath, false);
		Make ("Speed", 0, 0, 0).AddComponent<Speed> ();
	}

	/// <summary>
	/// Child 0 is the model and child 1 the enemy camera, as Enemy expects.
	/// </summary>
	private Enemy MakeEnemy (string name, GameObject weapon, PathManager onPath)
	{
		// Tagged "Enemy" and placed at the enemy path's start, (-4, 0, 0).
		GameObject obj = Make (name, -4, 0, 0, null, "Enemy");
		Animate (Make ("Model", -4, 0, 0, obj), "Walk", "Idle", "Firing", "Death", "RunLoop", "run_death");
		Make ("EnemyCamera", -4, 2, 0, obj).SetActive (false);
		// The bar is nested one level down, under an enemyhealth object, and it is what
		// enemyHealthBar holds.
		GameObject bar = Make ("bar", -4, 2.2f, 0, Make ("enemyhealth", -4, 2.2f, 0, obj));
		// The rocket flies at the enemy's pivot, where its body collider sits.
		Body (Make ("EnemyBodyCollider", -4, 0, 0, obj), 0.5f);
		// The head collider sits 0.7 above the pivot with a smaller radius of 0.3.
		Body (Make ("EnemyHeadCollider", -4, 0.7f, 0, obj), 0.3f);
		var enemy = obj.AddComponent<Enemy> ();
		enemy.enemyType = Enemy.EnemyType.StandAndFire;
		// These reads need spawner, fps and runningPath to be set already, which Make does before
		// calling here.
		enemy.allEnemies = spawner.gameObject;
		enemy.myFPS = weapon;
		enemy.target_fps = weapon.transform;
		enemy.player = fps;
		enemy.enemyHealthBar = bar;
		enemy.runningPathManager = runningPath;
		var firing = obj.AddComponent<EnemyFiring> ();
		firing.prefab_fireEffect = Make ("fireEffect", -4, 1.5f, 0, obj);
		firing.fireAudio = Make ("fireAudio", -4, 1.5f, 0, obj);
		firing.fireAudio.AddComponent<AudioSource> ();
		firing.FireTimeDelay = 0.2f;
		firing.totalBulletToFire = 3;
		firing.StartTimeDelay = 5;
		var escaping = obj.AddComponent<EnemyEscaping> ();
		escaping.startEscapeTime = 4;
		escaping.escapingDelayTime = 1;
		var walker = obj.AddComponent<hoMove> ();
		walker.pathContainer = onPath;
		walker.speed = 4;
		return enemy;
	}

	/// <summary>
	/// The body of a gun or rocket enemy: model with its warning sign, camera, weapon and spark.
	/// </summary>
	private static GameObject MakeArmed (string name, float x)
	{
		// Unlike an object from MakeEnemy, this one is untagged and its Rigidbody is not
		// kinematic.
		GameObject obj = Make (name, x, 0, 0);
		obj.AddComponent<Rigidbody> ();
		obj.AddComponent<AudioSource> ();
		// Children are added in the order Model, EnemyCamera, Weapon, Spark, EnemyBodyCollider, so
		// the model is child 0 and the camera child 1, as in MakeEnemy.
		GameObject model = Make ("Model", x, 0, 0, obj);
		Animate (model, "Running", "Idle");
		// The sign hangs under the model and starts hidden.
		Make ("Sign", x, 2.5f, 0, model).SetActive (false);
		Make ("EnemyCamera", x, 2, 0, obj).SetActive (false);
		Make ("Weapon", x, 1.5f, 0, obj);
		Make ("Spark", x, 1.5f, 0.5f, obj);
		Body (Make ("EnemyBodyCollider", x, 1, 0, obj), 0.5f);
		return obj;
	}

	/// <summary>
	/// Reads the enemy and swatTeam fields, so it must run after both are set.
	/// </summary>
	private Swat MakeSwat (string name, PathManager onPath, bool followLeader)
	{
		GameObject obj = Make (name, -20, 0, -5);
		// The clips go on the officer's own object, not on a model child.
		Animate (obj, "Aming", "RunnAimed", "Idle");
		obj.AddComponent<Rigidbody> ().isKinematic = true;
		var walker = obj.AddComponent<hoMove> ();
		walker.pathContainer = onPath;
		walker.speed = 2;
		obj.AddComponent<SwatFiring> ();
		var officer = obj.AddComponent<Swat> ();
		officer.FollowLeader = followLeader;
		officer.targetEnemy = enemy.gameObject;
		officer.SwatGun = Make ("SwatGun", -20, 1, -5, obj);
		officer.SwatGun.AddComponent<Rigidbody> ().isKinematic = true;
		officer.manFiring = swatTeam;
		return officer;
	}
}
