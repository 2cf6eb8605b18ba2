// The start's levels: each level that the game's scripts load by name, built from the classes it holds.
// Objects carry the names that the code looks up, and every inspector field that the code reads holds
// a blank placeholder named after the field.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds every level in code and registers one builder per level name with Engine.Levels. The
/// builders share a few helpers: Obj makes named, tagged objects; Placeholder adds a renderer with
/// its own material; Clips adds named clips to one Animation per object; Fill uses reflection to
/// give each empty public field of a script a new object; Place moves UI fields under their panel
/// fields. Order matters in each builder. Fields set by hand must be set before Fill, because Fill
/// keeps any field that already holds a value. Place runs after Fill, because it reads the objects
/// Fill made. Lengths sets the array sizes for Fill, Bones drives Ragdoll, and Cues with CueTimes
/// drive the rescue clip.
/// </summary>
public static class Levels
{
	/// <summary>Lengths of the inspector arrays, as far as the code indexes them.</summary>
	static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
	{
		{ "RalleriaLogo.presents", 2 }, { "LagendaLogo.allNew", 2 }, { "LagendaLogo.feelTheDifference", 2 },
		{ "MenuMain.startTimeLabels", 3 }, { "MenuMain.startPointsLabels", 3 },
		{ "StarsController.starTexture", 4 }, { "ColorController.colorTexture", 4 }, { "ColorController.colorTexturePro", 4 },
		{ "SelectBike.bike", 2 }, { "SelectBike.mats", 4 }, { "IconController.iconTextures", 5 },
		{ "RalleriaLettersController.letters", 6 }, { "RalleriaLetter.texture", 3 },
		{ "ResultsController.mats", 2 }, { "ResultsController.panels", 6 },
		{ "RiderController.manParts", 2 }, { "RiderController.womanParts", 2 }, { "TornadoController.sequence", 8 },
		{ "BalanceSceneController.ropeParts", 3 }, { "BalanceSceneController.ropePos", 2 },
	};

	/// <summary>The ragdoll skeleton under top_ctrl, parents before children, as the ragdoll controllers look it up.</summary>
	static readonly string[] Bones =
	{
		"hips", "hips/spine", "hips/spine/leftUpLeg", "hips/spine/leftUpLeg/leftLeg", "hips/spine/leftUpLeg/leftLeg/leftFoot",
		"hips/spine/leftUpLeg/leftLeg/leftFoot/leftFootIndex1", "hips/spine/rightUpLeg", "hips/spine/rightUpLeg/rightLeg",
		"hips/spine/rightUpLeg/rightLeg/rightFoot", "hips/spine/rightUpLeg/rightLeg/rightFoot/rightFootIndex1",
		"hips/spine1", "hips/spine1/spine2", "hips/spine1/spine2/chest", "hips/spine1/spine2/chest/neck", "hips/spine1/spine2/chest/neck/head",
		"hips/spine1/spine2/chest/L_shoulder", "hips/spine1/spine2/chest/L_shoulder/L_fore_arm", "hips/spine1/spine2/chest/L_shoulder/L_fore_arm/L_elbow",
		"hips/spine1/spine2/chest/L_shoulder/L_fore_arm/L_elbow/L_elbow2", "hips/spine1/spine2/chest/L_shoulder/L_fore_arm/L_elbow/L_elbow2/L_hand",
		"hips/spine1/spine2/chest/L_shoulder/L_fore_arm/L_elbow/L_elbow2/L_hand/L_mid_finger",
		"hips/spine1/spine2/chest/L_shoulder/L_fore_arm/L_elbow/L_elbow2/L_hand/L_mid_finger/L_thumb",
		"hips/spine1/spine2/chest/R_shoulder", "hips/spine1/spine2/chest/R_shoulder/R_fore_arm", "hips/spine1/spine2/chest/R_shoulder/R_fore_arm/R_elbow",
		"hips/spine1/spine2/chest/R_shoulder/R_fore_arm/R_elbow/R_elbow2", "hips/spine1/spine2/chest/R_shoulder/R_fore_arm/R_elbow/R_elbow2/R_hand",
		"hips/spine1/spine2/chest/R_shoulder/R_fore_arm/R_elbow/R_elbow2/R_hand/R_mid_finger",
		"hips/spine1/spine2/chest/R_shoulder/R_fore_arm/R_elbow/R_elbow2/R_hand/R_mid_finger/R_thumb",
	};

	/// <summary>The rescue cutscene's cues and their times: cue 20 comes 10 s after cue 9, when the balance countdown ends.</summary>
	static readonly int[] Cues = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 20, 21 };
	/// <summary>
	/// Read in step with Cues, so both arrays must keep the same length (15). The last time, 25 s,
	/// equals the length of the rescue clip made in Balance, so the last cue falls at its very end.
	/// </summary>
	static readonly float[] CueTimes = { 0f, 1f, 2f, 3f, 4.5f, 6f, 7.5f, 8.5f, 9.5f, 13.5f, 15f, 17f, 19f, 23.5f, 25f };

	/// <summary>
	/// Must run before Engine.LoadLevel looks up a name. The builders return nothing and work when
	/// called. STAGE_3 differs from the other stages: the ProjectileController that Stage(3)
	/// returns is passed to Balance, so the rescue rig drives the same tornado as the stage.
	/// </summary>
	public static void Register()
	{
		Engine.Levels["MENU_Intro"] = Intro;
		Engine.Levels["MENU_Loading"] = () => Loading<MenuLoading>();
		Engine.Levels["MENU_Main"] = MainMenu;
		Engine.Levels["MENU_LoadingGame"] = () => Loading<MenuLoadingGame>();
		Engine.Levels["STAGE_1"] = () => Stage(1);
		Engine.Levels["STAGE_2"] = () => Stage(2);
		// Stage(3) builds first, so its tornado exists when Balance stores it in
		// BalanceSceneController.tornado.
		Engine.Levels["STAGE_3"] = () => Balance(Stage(3));
		Engine.Levels["STAGE_Common"] = Common;
		// No parent, so the object sits at the top of the level with its fields filled by Script.
		Engine.Levels["MENU_Quit"] = () => Script<MenuQuit>("MenuQuit", null);
	}

	// ------------------------------------------------------------------ levels

	static void Intro()
	{
		// The managers persist; PreferenceManager starts before the managers that read its data.
		GameObject managers = Obj("WELDAVIK_Managers", null);
		// The other managers are made as children of this object, in the order below.
		managers.AddComponent<WELDAVIK_Managers>();
		Script<StatusManager>("StatusManager", managers.transform);
		Script<PreferenceManager>("PreferenceManager", managers.transform);
		Script<SceneManager>("SceneManager", managers.transform);
		Script<InputManager>("InputManager", managers.transform);
		Script<DataManager>("DataManager", managers.transform);
		Script<SoundManager>("SoundManager", managers.transform);
		Script<LanguageManager>("LanguageManager", managers.transform);
		// Place moves every WindowManager field whose name starts with "panel" under the
		// panelPopup field. panelPopup matches its own prefix, but Place skips it because it is
		// the panel itself.
		Place(Script<WindowManager>("WindowManager", managers.transform), "panel", "panelPopup");
		Script<ScoreManager>("ScoreManager", managers.transform);
		Script<GameManager>("GameManager", managers.transform);

		// Added before MenuIntro, so the intro level has its camera tagged MainCamera at the top
		// level.
		MainCamera(null);
		MenuIntro intro = Obj("MenuIntro", null).AddComponent<MenuIntro>();
		// Each logo gets a 2.5 s clip named after the logo, plus one blank child for each extra
		// name: one child for the first logo, two for the second.
		intro.ralleriaObject = Logo<RalleriaLogo>("RalleriaLogo", "RalleriaPresents");
		intro.lagendaObject = Logo<LagendaLogo>("LagendaLogo", "SerbaBaru", "RasakanBezanya");
	}

	/// <summary>
	/// Fill runs right after AddComponent, so every field of the logo script gets a new child. The
	/// clip is added to an Animation on the logo object itself, not on a child.
	/// </summary>
	static GameObject Logo<T>(string name, params string[] parts) where T : Component
	{
		GameObject logo = Obj(name, null);
		Fill(logo.AddComponent<T>());
		Clips(logo, 2.5f, name);
		foreach (string part in parts) Placeholder(part, logo.transform);
		return logo;
	}

	/// <summary>
	/// The panel is marked shown so that Player's OnScreen check lets the loading script's content
	/// count as on screen. The script's object takes the type's own name.
	/// </summary>
	static void Loading<T>() where T : MonoBehaviour
	{
		MainCamera(null);
		UIPanel panel = Obj("loadingPanel", null).AddComponent<UIPanel>();
		panel.shown = true;
		Script<T>(typeof(T).Name, panel.transform);
	}

	/// <summary>
	/// Only mainPanel starts shown. The other panels that Fill creates keep their default shown
	/// value until the menu script changes it.
	/// </summary>
	static void MainMenu()
	{
		MainCamera(null);
		MenuMain menu = Obj("UI Parent", null).AddComponent<MenuMain>();
		Fill(menu);
		// Fill has already turned each star field into a blank object, so Attach can add and fill
		// the controller on it. stage is set afterwards, which is safe because Fill never touches
		// value-type fields.
		Attach<StarsController>(menu.startNoviceStars).stage = 0;
		Attach<StarsController>(menu.startExpertStars).stage = 1;
		Attach<StarsController>(menu.startProStars).stage = 2;
		Attach<ColorController>(menu.bikeSelectColors);
		Attach<IconController>(menu.optionsIcon);
		// bikeRotatorSlider exists only because Fill(menu) made it two lines above.
		menu.bikeRotatorSlider.IsDraggable = true;
		menu.mainPanel.shown = true;
		// Pairs are tried in order and the first matching prefix wins. For example,
		// startNoviceStars goes under startPanel, and mainPanel matches "main" but stays in place
		// because it is the panel itself.
		Place(menu, "main", "mainPanel", "start", "startPanel", "bike", "bikePanel", "options", "optionsPanel", "about", "aboutPanel");
	}

	/// <summary>
	/// Returns the tornado's ProjectileController so that STAGE_3 can hand it to Balance.
	/// </summary>
	static ProjectileController Stage(int stage)
	{
		Transform scene = Obj("Scene Parent", null).transform;
		StageController controller = scene.gameObject.AddComponent<StageController>();
		Obj("Ground", scene, "Ground-Plane").AddComponent<BoxCollider>();
		Obj("Water", scene, "Boundary-Water").AddComponent<BoxCollider>().isTrigger = true;

		// The bike, its rider, wheels, shadow and skid marks.
		GameObject bike = Obj("Bike", scene, "Motorbike");
		bike.AddComponent<BoxCollider>();
		Obj("RearCollector", bike.transform, "RearCollector").AddComponent<BoxCollider>();
		LagendaController lagenda = bike.AddComponent<LagendaController>();
		RiderController rider = Obj("Rider", bike.transform).AddComponent<RiderController>();
		// The rider gets 53 one-second clips from RiderClips on a single Animation. They are added
		// before Fill(rider), which only handles the rider's public fields.
		Clips(rider.gameObject, 1f, RiderClips().ToArray());
		Fill(rider);
		lagenda.riderController = rider;
		// Each stage builds both ragdoll templates fresh. The guy's bones use the man_final prefix
		// and the girl's use woman_final.
		lagenda.guyRagdollPrefab = Ragdoll<RagdollGuyController, RagdollGuySendMessage>("GuyRagdoll", "man_final");
		lagenda.girlRagdollPrefab = Ragdoll<RagdollGirlController, RagdollGirlSendMessage>("GirlRagdoll", "woman_final");
		foreach (string wheel in new[] { "FrontWheel", "RearWheel" })
		{
			GameObject w = Obj(wheel, bike.transform);
			// Both wheels sit 0.3 up. The front wheel is at z 0.7 and the rear wheel at z -0.7.
			w.transform.localPosition = new Vector3(0f, 0.3f, wheel == "FrontWheel" ? 0.7f : -0.7f);
			w.AddComponent<WheelCollider>();
			w.AddComponent<WheelController>();
		}
		SkidmarksController skidmarks = Obj("Skidmarks", bike.transform).AddComponent<SkidmarksController>();
		// Works because the wheel loop has already made RearWheel. The field is set before
		// Fill(skidmarks), so Fill keeps it.
		skidmarks.correspondingCollider = bike.transform.Find("RearWheel").GetComponent<WheelCollider>();
		Fill(skidmarks);
		Placeholder("BlobShadow", bike.transform).AddComponent<BlobShadowController>();

		// The story camera plays the intro and the end; the chase camera follows the bike.
		StoryCamera story = Obj("StoryCamera", scene).AddComponent<StoryCamera>();
		story.gameObject.AddComponent<Camera>();
		// The names come from the stage number. For stage 2 they are "stage2-start" (6 s) and
		// "stage2-end" (4 s), and both land on the same Animation because Clips reuses it.
		story.startAnimation = "stage" + stage + "-start";
		story.endAnimation = "stage" + stage + "-end";
		Clips(story.gameObject, 6f, story.startAnimation);
		Clips(story.gameObject, 4f, story.endAnimation);
		// The stage levels make their tagged camera here instead of through MainCamera, so it sits
		// under Scene Parent and carries BikeCamera.
		GameObject chase = Obj("Main Camera", scene, "MainCamera");
		chase.AddComponent<Camera>();
		lagenda.bikeCamera = chase.AddComponent<BikeCamera>();
		lagenda.bikeCamera.target = bike.transform;
		// Runs after riderController, both ragdoll templates and bikeCamera are set, so Fill only
		// fills the audio clips and any other empty fields.
		Fill(lagenda);

		// The tornado and its debris, and the lightning.
		GameObject tornado = Obj("Tornado", scene);
		// The tornado starts 60 units behind the origin.
		tornado.transform.localPosition = new Vector3(0f, 0f, -60f);
		TornadoController tornadoController = tornado.AddComponent<TornadoController>();
		tornadoController.delay = 2;
		Fill(tornadoController);
		ProjectileController projectiles = tornado.AddComponent<ProjectileController>();
		projectiles.stageThreeAnimation = "tornado-stage3";
		projectiles.balanceAnimation = "tornado-balance";
		// Both tornado clips last 30 s and share one Animation on the tornado object.
		Clips(tornado, 30f, projectiles.stageThreeAnimation, projectiles.balanceAnimation);
		projectiles.target = Obj("DebrisTarget", scene);
		projectiles.target.AddComponent<TargetRandomPosition>();
		// Each debris template is a blank object with a Rigidbody and a BoxCollider, passed to
		// Engine.MakePrefab.
		projectiles.projectiles = new[] { Debris("Rock", scene), Debris("Sign", scene) };
		GameObject branch = Obj("BranchArc", scene);
		branch.AddComponent<BranchArc>().LR = branch.AddComponent<LineRenderer>();
		Engine.MakePrefab(branch);
		projectiles.branchArc = branch;
		LightningArc lightning = Obj("Lightning", scene).AddComponent<LightningArc>();
		lightning.transform.localPosition = new Vector3(0f, 40f, 0f);
		lightning.LR = lightning.gameObject.AddComponent<LineRenderer>();
		lightning.target = Obj("LightningTarget", scene);
		lightning.target.transform.localPosition = new Vector3(5f, 0f, 20f);
		Fill(lightning);

		// The stage controller's links to the parts built above are set by hand and never passed
		// to Fill.
		controller.projectileController = projectiles;
		controller.lagendaController = lagenda;
		controller.tornadoController = tornadoController;
		controller.lightningArc = lightning;
		controller.storyCamera = story;

		// Pick-ups along the road, the finish line and the scenery.
		GameObject sparkle = Placeholder("Sparkle", scene);
		Engine.MakePrefab(sparkle);
		// Coins sit at z 20, 40 and 60. The six letters take sequence 0 to 5 at z 70 to 170. The
		// two boosts take sequence 1 and 2 at z 250 and 300. All pickups share one sparkle
		// template.
		for (int i = 1; i <= 3; i++) Pickup("Coin" + i, scene, Bonus.TYPE.COIN, 0, Bonus.ROTATE.CW, sparkle, 20f * i);
		for (int i = 0; i < 6; i++) Pickup("Letter" + i, scene, Bonus.TYPE.LOGO, i, Bonus.ROTATE.TO_CAMERA, sparkle, 70f + 20f * i);
		for (int i = 1; i <= 2; i++) Pickup("Boost" + i, scene, Bonus.TYPE.BOOST, i, Bonus.ROTATE.CCW, sparkle, 200f + 50f * i);
		GameObject finish = Obj("Finish", scene);
		// The finish trigger sits at z 400, beyond every pickup.
		finish.transform.localPosition = new Vector3(0f, 0f, 400f);
		finish.AddComponent<BoxCollider>().isTrigger = true;
		finish.AddComponent<FinishController>();
		GameObject scenery = Obj("Scenery", scene);
		// The two materials are shared. Buildings 0 to 2 use concrete and building 3 uses glass,
		// placed at x 30 and z 0, 60, 120 and 180.
		Material concrete = new Material("Concrete"), glass = new Material("Glass");
		for (int i = 0; i < 4; i++)
		{
			GameObject building = Obj("Building" + i, scenery.transform);
			building.transform.localPosition = new Vector3(30f, 0f, 60f * i);
			// Quad is called once per building, so each building gets its own mesh.
			building.AddComponent<MeshFilter>().sharedMesh = Quad();
			building.AddComponent<MeshRenderer>().sharedMaterial = i < 3 ? concrete : glass;
		}
		// Added after the four buildings exist, so the component finds them as children.
		scenery.AddComponent<CombineChildren>();
		return projectiles;
	}

	/// <summary>
	/// Yields 21 right and left pairs named with two digits ("05" for 5), which makes 42 turn
	/// clips, then 11 named clips: 53 in all. The look clips are also built on the rescue rig in
	/// Balance.
	/// </summary>
	static IEnumerable<string> RiderClips()
	{
		for (int i = 0; i <= 20; i++)
		{
			yield return "guy-girl-turn-right-" + i.ToString("D2");
			yield return "guy-girl-turn-left-" + i.ToString("D2");
		}
		foreach (string clip in new[] { "guy-stand-up", "guy-stand-down", "guy-girl-win-start", "guy-girl-win-loop", "guy-girl-win-end", "guy-girl-on-bike",
			"guy-girl-on-bike-standby", "guy-look-left", "guy-look-left-back", "guy-look-right", "guy-look-right-back" })
			yield return clip;
	}

	/// <summary>Stage 3's rescue: the rig at the paths BalanceSceneController looks up, and the cutscene clip with its cues.</summary>
	static void Balance(ProjectileController tornado)
	{
		// A separate top-level object, not under Scene Parent. The names and nesting below make up
		// the paths that BalanceSceneController looks up.
		GameObject root = Obj("Scene Balance Parent", null);
		BalanceSceneController balance = root.AddComponent<BalanceSceneController>();
		Transform characters = Obj("Characters", root.transform).transform;
		Transform rig = Obj("LagendaRig_v4_GuySaveGirl", characters).transform;
		Transform bike = Obj("LagendaRig_v4_Parent", rig).transform;
		Obj("WheelSquealer", Obj("Wheels", bike).transform);
		Transform rear = Obj("RearSuspension", bike).transform;
		Obj("ParticlePosition", rear);
		Placeholder("gold", Obj("back_absorber", rear).transform);
		Placeholder("Body", bike);
		Placeholder("bike_final:steering", bike);

		balance.lagendaRig = rig.gameObject;
		// Every rig clip in one call shares one length: 3 s here, 2 s for the girl's clips and 1 s
		// for the rider's.
		Clips(rig.gameObject, 3f, "SaveGirl-RideIn", "SaveGirl-ToPosition", "SaveGirl-Saved");
		balance.girlRig = Obj("GirlRig", characters);
		Clips(balance.girlRig, 2f, "girl-wave-loop", "girl-push-sign", "girl-push-stand");
		balance.riderRig = Obj("RiderRig", bike);
		Clips(balance.riderRig, 1f, "guy-look-left", "guy-look-left-back", "guy-look-right", "guy-look-right-back", "guy-throw-rope");
		balance.tornado = tornado;
		balance.lineRenderer = Obj("Rope", root.transform).AddComponent<LineRenderer>();
		balance.particlePrefab = Obj("Dust", root.transform);
		balance.particlePrefab.AddComponent<ParticleSystem>();
		Engine.MakePrefab(balance.particlePrefab);
		// Makes five cameras, cams0 to cams4. Each has its own 3 s clip named after the object.
		balance.cams = Enumerable.Range(0, 5).Select(i =>
		{
			GameObject cam = Obj("cams" + i, root.transform);
			Clips(cam, 3f, "cams" + i);
			return cam.AddComponent<Camera>();
		}).ToArray();
		// Runs after every field above is set, so Fill fills only the ones still empty.
		Fill(balance);

		// 25 s long, matching the last entry of CueTimes.
		AnimationClip rescue = new AnimationClip("rescue", 25f);
		for (int i = 0; i < Cues.Length; i++)
			rescue.AddEvent(new AnimationEvent { time = CueTimes[i], functionName = "TriggerEvent", intParameter = Cues[i] });
		// The root holds both this Animation and the BalanceSceneController that defines
		// TriggerEvent.
		root.AddComponent<Animation>().AddClip(rescue, rescue.name);
	}

	static void Common()
	{
		MenuStage menu = Obj("UI Parent", null).AddComponent<MenuStage>();
		// Made and given its 4 s "countdown" clip before Fill(menu), so Fill keeps this field.
		GameObject countdown = Placeholder("countdownController", menu.transform);
		Clips(countdown, 4f, "countdown");
		menu.countdownController = countdown.AddComponent<CountdownController>();
		Fill(menu);
		string[] rows = { "Time", "Bonus", "Damage", "Mission", "Coins", "Points" };
		// Each row adds two pairs. For "Time", resultsTextTitle_Time goes under
		// resultsStageTitleTime, and resultsTextPlayer_Time goes under resultsPlayerTime. The bare
		// prefixes "results" and "stage" come after the longer ones, so those fields match first.
		// The list must stay an even length, because Place reads the entry after each prefix.
		Place(menu, rows.SelectMany(r => new[] { "resultsTextTitle_" + r, "resultsStageTitle" + r, "resultsTextPlayer_" + r, "resultsPlayer" + r })
			.Concat(new[] { "resultsTextInformation", "resultsPlayerInformation", "resultsReplay", "resultsPanelNavigation", "resultsMenu", "resultsPanelNavigation",
				"results", "resultsPanel", "stageMission", "stageMissionPanel", "stage", "hudPanel", "ralleria", "hudPanel", "accel", "controllerPanel",
				"brake", "controllerPanel", "balance", "balancePanel", "countdown", "countdownPanel" }).ToArray());
	}

	// ------------------------------------------------------------------ pieces

	static GameObject Obj(string name, Transform parent, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		// A tag is set only when one is given. Untagged objects keep the default.
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>A blank object that can be seen: a renderer with its own blank material.</summary>
	static GameObject Placeholder(string name, Transform parent)
	{
		GameObject go = Obj(name, parent);
		// Each placeholder gets its own material, named after the object, so no two objects share
		// one.
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(name);
		return go;
	}

	static void MainCamera(Transform parent) { Obj("Main Camera", parent, "MainCamera").AddComponent<Camera>(); }

	/// <summary>
	/// Names and parents the object, then adds the script and fills it through Attach.
	/// </summary>
	static T Script<T>(string name, Transform parent) where T : Component { return Attach<T>(Obj(name, parent)); }

	static T Attach<T>(GameObject go) where T : Component
	{
		T script = go.AddComponent<T>();
		Fill(script);
		return script;
	}

	static Animation Clips(GameObject go, float length, params string[] names)
	{
		// Reuses an existing Animation, so repeated calls on one object add to the same clip set,
		// as the story camera does. playAutomatically is cleared so nothing plays until a script
		// asks.
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		animation.playAutomatically = false;
		foreach (string name in names) animation.AddClip(new AnimationClip(name, length), name);
		return animation;
	}

	static GameObject Debris(string name, Transform parent)
	{
		GameObject debris = Placeholder(name, parent);
		debris.AddComponent<Rigidbody>();
		debris.AddComponent<BoxCollider>();
		// Handed to Engine.MakePrefab and then used as the projectile template.
		Engine.MakePrefab(debris);
		return debris;
	}

	static void Pickup(string name, Transform parent, Bonus.TYPE type, int sequence, Bonus.ROTATE rotate, GameObject particles, float z)
	{
		GameObject go = Placeholder(name, parent);
		// Each pickup sits 1 unit up at its z, with a trigger collider so it can be touched
		// without blocking.
		go.transform.localPosition = new Vector3(0f, 1f, z);
		go.AddComponent<BoxCollider>().isTrigger = true;
		Bonus bonus = go.AddComponent<Bonus>();
		bonus.Type = type;
		bonus.sequenceNumber = sequence;
		bonus.Rotate = rotate;
		bonus.particlePrefab = particles;
	}

	static GameObject Ragdoll<TController, TMessage>(string name, string prefix) where TController : Component where TMessage : Component
	{
		GameObject doll = Obj(name, null);
		doll.AddComponent<AudioSource>();
		// Builds doll, then prefix:top_constraint_grp, then prefix:top_ctrl, with the bones going
		// under top_ctrl.
		Transform top = Obj(prefix + ":top_ctrl", Obj(prefix + ":top_constraint_grp", doll.transform).transform).transform;
		foreach (string path in Bones)
		{
			string[] parts = path.Split('/');
			Transform parent = top;
			// Walks the path's parent segments from top_ctrl. For "hips/spine/leftUpLeg" with
			// man_final, it finds man_final:hips, then man_final:spine, and creates
			// man_final:leftUpLeg there. This only works because Bones lists each parent before
			// its children.
			foreach (string part in parts.Take(parts.Length - 1)) parent = parent.Find(prefix + ":" + part);
			GameObject bone = Obj(prefix + ":" + parts.Last(), parent);
			bone.AddComponent<Rigidbody>();
			bone.AddComponent<BoxCollider>();
			bone.AddComponent<TMessage>();
		}
		// The controller is added and filled only after all 29 bones exist.
		Fill(doll.AddComponent<TController>());
		Engine.MakePrefab(doll);
		return doll;
	}

	static Mesh Quad()
	{
		Mesh mesh = new Mesh();
		// A unit square in the XY plane. Every normal faces -Z, and the triangles 0,2,1 and 0,3,2
		// split it along the diagonal from corner 0 to corner 2.
		mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0) };
		mesh.normals = Enumerable.Repeat(new Vector3(0, 0, -1), 4).ToArray();
		mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
		mesh.triangles = new[] { 0, 2, 1, 0, 3, 2 };
		return mesh;
	}

	/// <summary>
	/// Gives each empty inspector field of a script a blank placeholder named after the field, under
	/// the script's object; the scripts among them are filled in turn. Single Transform fields are
	/// left to the scripts that set them.
	/// </summary>
	static void Fill(Component script)
	{
		Type type = script.GetType();
		// Only fields declared by the script's own type are filled. Inherited public fields are
		// left as they are.
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType == type))
		{
			object value = field.GetValue(script);
			// A Unity object counts as present by its bool conversion. Any other value counts as
			// present when it is not null, so value-type fields are always kept.
			if (value is UnityEngine.Object ? (bool)(UnityEngine.Object)value : value != null) continue;
			Type t = field.FieldType;
			if (t.IsArray)
			{
				int length;
				// A missing key leaves length at 0, which gives an empty array. "SelectBike.mats",
				// for example, gives four elements named mats0 to mats3.
				Lengths.TryGetValue(type.Name + "." + field.Name, out length);
				Array array = Array.CreateInstance(t.GetElementType(), length);
				for (int i = 0; i < length; i++) array.SetValue(Make(t.GetElementType(), field.Name + i, script.transform), i);
				field.SetValue(script, array);
			}
			else if (t != typeof(Transform))
			{
				object made = Make(t, field.Name, script.transform);
				// Make returns null for types it cannot build, and the field is then left unset.
				if (made != null) field.SetValue(script, made);
			}
		}
	}

	static object Make(Type t, string name, Transform parent)
	{
		// A 1×1 texture named after the field, which Player.Show can print through a renderer's
		// texture name.
		if (t == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
		if (t == typeof(Material)) return new Material(name);
		if (t == typeof(AudioClip)) return new AudioClip(name, 1f);
		if (t == typeof(GameObject)) return Placeholder(name, parent);
		// Only reached for array elements, because Fill skips single Transform fields.
		if (t == typeof(Transform)) return Obj(name, parent).transform;
		if (!typeof(Component).IsAssignableFrom(t)) return null;
		Component c = Placeholder(name, parent).AddComponent(t);
		UIButton button = c as UIButton;
		// A UIButton gets a SpriteText child named with a "Text" suffix. Player.Controls
		// recognises this label through spriteText and does not list it a second time.
		if (button != null) button.spriteText = Obj(name + "Text", c.transform).AddComponent<SpriteText>();
		// Components are filled in turn, so nested scripts get their own fields.
		Fill(c);
		return c;
	}

	/// <summary>
	/// Puts a script's UI placeholders under their panels: pairs of a field-name prefix and the panel
	/// field it belongs to, the first matching prefix winning.
	/// </summary>
	static void Place(Component script, params string[] prefixAndPanel)
	{
		// Unlike Fill, this includes inherited public fields.
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			int i = 0;
			while (i < prefixAndPanel.Length && !field.Name.StartsWith(prefixAndPanel[i])) i += 2;
			if (i >= prefixAndPanel.Length) continue;
			// The panel field is found by name on the same script and taken as a Component.
			Transform panel = ((Component)script.GetType().GetField(prefixAndPanel[i + 1]).GetValue(script)).transform;
			object value = field.GetValue(script);
			// For an array field, each element is moved. Any other field is treated as a single
			// item.
			IEnumerable<object> items = value is Array ? ((Array)value).Cast<object>() : new[] { value };
			foreach (object item in items)
			{
				Transform t = item is GameObject ? ((GameObject)item).transform : item is Component ? ((Component)item).transform : null;
				// Skips nulls, values that are neither a GameObject nor a Component, and the panel
				// itself, so a panel matched by its own prefix is not made its own child.
				if (t != null && t != panel) t.parent = panel;
			}
		}
	}
}
