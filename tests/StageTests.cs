/*
 * Rides the stages through Session commands and checks game state, HUD numbers, spawned clones,
 * sounds and saved results. A stage is reached by taps and waits; then hits between named objects,
 * holds, drags, tilts and gamepad input play it. The helpers read the game state, count spawned
 * objects by their (Clone) name and gather the rock and sign debris. ToRescue opens stage 3 in the
 * save before the menu loads, so the rescue tests can start from the PRO button. A stage reaches
 * its ride about 7 s after its button is tapped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Riding the stages, played through the start's commands.</summary>
public class StageTests
{
	static GameManager.MODE State { get { return WELDAVIK_Managers.Game.CurrentGameState; } }
	static int Clones(string name) { return Engine.Objects().Count(o => o.name == name + "(Clone)"); }
	/// <summary>
	/// A set, so the debris present at one moment can be compared with a later one.
	/// </summary>
	static HashSet<GameObject> Debris() { return Engine.Objects().Where(o => o.name == "Rock(Clone)" || o.name == "Sign(Clone)").ToHashSet(); }

	[Fact]
	public void StageRunsItsStoryThenTheHudAndTheBikeAnswersTheControls()
	{
		// One second in, the stage is still in its story, with the story camera on top (depth 5)
		// and no HUD.
		Session s = new Session().ToMainMenu().Do("tap mainStartGameButton", "tap startNoviceButton", "wait 1");
		Assert.Equal(GameManager.MODE.STORY, State);
		Assert.Equal(5f, Session.Find<Camera>("StoryCamera").depth);
		Assert.False(s.Shows("panel hudPanel"));
		s.Do("wait 6.5");
		Assert.Equal(GameManager.MODE.GAME, State);
		Assert.True(s.Shows("panel hudPanel") && s.Shows("panel controllerPanel") && s.Shows("panel countdownPanel"));
		Assert.True(s.Shows("stageMissionText1: Collect Bonuses, Ralleria Letters & Be Swift"));
		Assert.True(s.Number("stageTime") > 0f);
		float riding = s.Number("stageSpeed");
		// Holding brake for 1 s must cut speed by over 30, and accelerating for 1 s must regain
		// over 15.
		s.Do("hold brakeButton 1");
		float braked = s.Number("stageSpeed");
		Assert.True(braked < riding - 30f);
		s.Do("hold accelButton 1");
		Assert.True(s.Number("stageSpeed") > braked + 15f);
		// Dragging the accelerate button sideways steers: yaw ends between 1° and 10°, with the
		// rider's turn animation.
		s.Do("drag accelButton 150 0");
		Assert.InRange(Session.Find<Transform>("Bike").eulerAngles.y, 1f, 10f);
		Assert.True(s.Shows("animation Rider: guy-girl-turn-left-00"));
	}

	[Fact]
	public void StickAndTiltSteerTheBike()
	{
		// Gamepad route: X-Button_2 presses START GAME, then DownArrow and X-Button_2 pick NOVICE.
		// A second of full right stick then gives 15° to 21° of yaw.
		new Session(gamepad: true).ToMainMenu().Do("button X-Button_2", "key DownArrow", "button X-Button_2", "wait 7", "axis X-Horizontal_Left 1", "wait 1");
		Assert.InRange(Session.Find<Transform>("Bike").eulerAngles.y, 15f, 21f);
		Assert.Equal("guy-girl-turn-right-20", Session.Find<Animation>("Rider").Playing);
		// With tilt steering chosen in options, tilt -0.4 turns the other way. eulerAngles wraps,
		// so -18° reads as 342°, inside 339 to 345. Under tilt the accelerate button cannot be
		// dragged.
		new Session().ToMainMenu().Do("tap mainOptionsButton", "tap optionsSteerButton", "tap optionsOkayButton").ToStage("startNoviceButton").Do("tilt -0.4", "wait 1");
		Assert.InRange(Session.Find<Transform>("Bike").eulerAngles.y, 339f, 345f);
		Assert.False(Session.Find<UIButton>("accelButton").IsDraggable);
	}

	[Fact]
	public void OnlyAnActiveBikeAnswersAndBoostLiftsItsTopSpeed()
	{
		Session s = new Session().ToMainMenu().Do("tap mainStartGameButton", "tap startNoviceButton", "wait 1");
		// Input triggered during the story leaves speed at 0. By 12 s in, the bike has reached its
		// top speed of 110.
		WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.ACCELERATE, 1f);
		s.Do("wait 1");
		Assert.Equal(0f, WELDAVIK_Managers.Score.CurrentSpeed);
		s.Do("wait 11");
		Assert.Equal(110f, WELDAVIK_Managers.Score.CurrentSpeed);
		// Boost1 lifts speed above 140, and 12.5 s later it has settled back to about 110.
		s.Do("hit Boost1 Bike", "wait 2");
		Assert.True(WELDAVIK_Managers.Score.CurrentSpeed > 140f);
		s.Do("wait 12.5");
		Assert.InRange(WELDAVIK_Managers.Score.CurrentSpeed, 108.5f, 111.5f);
		// STOP brings the speed to 0 within 0.1 s.
		WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.STOP, 0f);
		s.Do("wait 0.1");
		Assert.Equal(0f, WELDAVIK_Managers.Score.CurrentSpeed);
	}

	[Fact]
	public void PickUpsCountOnceEach()
	{
		// Coin1 and Letter0 are hit twice, yet coins count 2 and bonus 2 (letters 0 and 3), so a
		// repeated hit adds nothing.
		Session s = new Session().ToMainMenu().ToStage("startNoviceButton").Do("hit Coin1 Bike", "hit Coin1 Bike", "hit Coin2 Bike", "hit Letter0 Bike", "hit Letter0 Bike", "hit Letter3 Bike");
		Assert.Equal(2f, s.Number("stageCoins"));
		Assert.Equal(2f, s.Number("stageBonus"));
		Assert.True(s.Shows("sound bonusCoins") && s.Shows("sound bonusLogo"));
		// Only the letters picked up, 0 and 3, have a texture set.
		Assert.Equal(new[] { "texture1", null, null, "texture1", null, null },
			Session.Find<RalleriaLettersController>("ralleriaLetterController").letters.Select(l => l.renderer.material.mainTexture).Select(t => t ? t.name : null));
		// The mission boost adds one bonus and nearly fills the boost bar. It completes the
		// mission, while two of six letters leave the logo incomplete.
		s.Do("hit Boost2 Bike", "hit Boost2 Bike", "wait 1");
		Assert.Equal(3f, s.Number("stageBonus"));
		Assert.InRange(s.Number("stageSliderBoost"), 0.85f, 0.95f);
		Assert.True(WELDAVIK_Managers.Score.MissionComplete);
		Assert.False(WELDAVIK_Managers.Score.LogoComplete);
	}

	[Fact]
	public void TwoWheelHitsCrashTheBikeIntoRagdollsAndAReplayQuestion()
	{
		// One front-wheel hit puts damage near 0.45 without a crash, and a rear-wheel hit then
		// crashes the bike.
		Session s = new Session().ToMainMenu().ToStage("startNoviceButton").Do("hit FrontWheel Ground");
		Assert.InRange(s.Number("stageSliderDamage"), 0.44f, 0.46f);
		Assert.False(WELDAVIK_Managers.Game.HasCrashed);
		s.Do("hit RearWheel Ground");
		Assert.True(WELDAVIK_Managers.Game.HasCrashed);
		HashSet<GameObject> debris = Debris();
		RagdollGuyController guy = Session.Find<RagdollGuyController>("GuyRagdoll(Clone)");
		RagdollGirlController girl = Session.Find<RagdollGirlController>("GirlRagdoll(Clone)");
		// The ragdolls carry the named leg and foot bones. The guy is thrown at over 10 units per
		// second, the camera follows his hips, and the rider on the bike is hidden.
		Assert.Equal(new[] { "man_final:leftUpLeg", "man_final:rightUpLeg", "man_final:rightFootIndex1", "woman_final:rightUpLeg", "woman_final:rightFoot" },
			new[] { guy.leftUpLeg.name, guy.rightUpLeg.name, guy.rightFootIndex.name, girl.rightUpLeg.name, girl.rightFoot.name });
		Assert.True(guy.hips.GetComponent<Rigidbody>().velocity.magnitude > 10f);
		Assert.Same(guy.hips, Session.Find<BikeCamera>("Main Camera").target);
		Assert.False(Session.Find<Transform>("Bike").Find("Rider").gameObject.activeSelf);
		// Two hits on the guy yell only once; the water hit splashes and the girl yells.
		s.Do("hit man_final:head Ground", "hit man_final:hips Ground", "hit man_final:leftFoot Water", "hit woman_final:head Ground");
		Assert.True(s.Shows("sound guyYell (once)") && !s.Shows("sound guyYell (once) x2"));
		Assert.True(s.Shows("sound waterSplash") && s.Shows("sound girlYell"));
		s.Do("wait 1.6");
		Assert.True(s.Shows("panelMessage:      Crashed!!     Replay?"));
		Assert.False(s.Shows("panel hudPanel"));
		s.Do("wait 1");
		// Debris present at the crash is still there 2.6 s later.
		Assert.Subset(debris, Debris());
		// YES loads STAGE_1 a second time. After the story, two front-wheel hits also crash, and
		// NO goes to the main menu.
		s.Do("tap panelYesButton", "wait 1");
		Assert.Equal(2, s.Output.Count(l => l == "level STAGE_1"));
		s.Do("wait 7", "hit FrontWheel Ground", "hit FrontWheel Ground", "wait 1.6", "tap panelNoButton", "wait 1");
		Assert.True(s.Shows("panel mainPanel"));
	}

	[Fact]
	public void FinishStopsTheBikeTalliesTheResultsAndSavesThem()
	{
		// Two coins, then the mission, which itself crosses the finish, then one more finish hit.
		Session s = new Session().ToMainMenu().ToStage("startNoviceButton").Do("hit Coin1 Bike", "hit Coin2 Bike").CompleteMission().Do("wait 0.1", "hit Finish Bike", "wait 0.5");
		Assert.Equal(0f, WELDAVIK_Managers.Score.CurrentSpeed);
		Assert.True(s.Shows("animation Rider: guy-girl-win-start") && s.Shows("animation StoryCamera: stage1-end"));
		Assert.False(s.Shows("panel hudPanel"));
		s.Do("wait 20");
		Assert.True(s.Shows("resultsTextPlayer_Mission: Complete"));
		Assert.True(s.Shows("resultsTextInformation: Next Stage Unlocked!"));
		// After 20 s the results show coins 2, bonus 7 (six letters and the boost), no damage and
		// 370 points. They also unlock stage 2 and add the 2 coins to the career total.
		Assert.Equal(new[] { 2f, 7f, 0f, 370f }, new[] { s.Number("resultsTextPlayer_Coins"), s.Number("resultsTextPlayer_Bonus"), s.Number("resultsTextPlayer_Damage"), s.Number("resultsTextPlayer_Points") });
		Assert.True(s.Shows("[resultsReplayButton] REPLAY") && s.Shows("[resultsMenuButton] MENU"));
		StageResult first = WELDAVIK_Managers.Data.PlayerData.StageResults[0];
		Assert.Equal(new object[] { 370, StageResult.MODE.PLAYED, 1, StageResult.MODE.OPEN, 2 },
			new object[] { first.BestPoints, first.Mode, first.Level, WELDAVIK_Managers.Data.PlayerData.StageResults[1].Mode, WELDAVIK_Managers.Data.PlayerData.CareerCoins });
		// The stored best time is the timer's final value.
		Assert.Equal(WELDAVIK_Managers.Score.CurrentTimer, first.BestTime);

		// A replay with the mission but no coins unlocks nothing new. The start panel keeps 370 as
		// the best and 002 coins.
		s.Do("tap resultsReplayButton", "wait 7").CompleteMission().Do("wait 20");
		Assert.False(s.Shows("resultsTextInformation: Next"));
		s.Do("tap resultsMenuButton", "wait 1", "tap mainStartGameButton");
		Assert.True(s.Shows("startNovicePoints: 370") && s.Shows("startCoinsTotal: 002"));
		Assert.True(s.Shows("starPanel shows starTexture2"));
	}

	[Fact]
	public void EscapePausesTheStageAndNoResumesOrShowsTheResultsDue()
	{
		// Escape in a stage asks to return to the main menu, with touch and with a gamepad, and
		// the popup hides the HUD and controls.
		Assert.True(new Session().ToMainMenu().ToStage("startNoviceButton").Do("key Escape").Shows("panelMessage: Main Menu?"));
		Session s = new Session(gamepad: true).ToMainMenu().Do("button X-Button_2", "key DownArrow", "button X-Button_2", "wait 7", "key Escape");
		Assert.True(s.Shows("panelMessage: Main Menu?"));
		Assert.False(s.Shows("panel hudPanel") || s.Shows("panel controllerPanel"));
		// Return on the popup resumes the ride with the HUD back.
		s.Do("wait 0.3", "key Return");
		Assert.Equal(GameManager.MODE.GAME, State);
		Assert.True(s.Shows("panel hudPanel") && s.Shows("panel controllerPanel") && !s.Shows("panel panelPopup"));
		// Escape raised just after the finish holds back the results, even after 5 s, until NO is
		// tapped.
		s.CompleteMission().Do("wait 1", "key Escape", "wait 5");
		Assert.False(s.Shows("panel resultsPanel"));
		s.Do("tap panelNoButton");
		Assert.True(s.Shows("panel resultsPanel"));
		s.Do("wait 20");
		// REPLAY is highlighted first, so DownArrow then Return picks MENU.
		Assert.True(s.Shows("[resultsReplayButton] REPLAY (highlighted)"));
		s.Do("key DownArrow", "key Return", "wait 1");
		Assert.True(s.Shows("panel mainPanel"));
	}

	[Fact]
	public void TornadoDebrisLightningShadowSkidsAndCombinedScenery()
	{
		Session s = new Session().ToMainMenu().Do("tap mainStartGameButton", "tap startNoviceButton", "wait 1");
		// No debris exists at the start of the story.
		Assert.Equal(0, Clones("Rock") + Clones("Sign"));
		LineRenderer lightning = Session.Find<LineRenderer>("Lightning");
		// Lightning appears within 3 s as a line of more than two points and is off again 0.2 s
		// later.
		s.Until(() => lightning.enabled, 3f);
		Assert.True(lightning.VertexCount > 2);
		s.Do("wait 0.2");
		Assert.False(lightning.enabled);

		Transform tornado = Session.Find<Transform>("Tornado");
		Material frames = Session.Find<TornadoController>("Tornado").tornadoMesh.renderer.material;
		string frame = frames.mainTexture.name;
		s.Do("wait 0.06");
		// The tornado's texture frame changes within 0.06 s, the tornado faces the main camera,
		// and its base sound loops at volume 0.20.
		Assert.NotEqual(frame, frames.mainTexture.name);
		Assert.True(Vector3.Dot(tornado.forward, (Camera.main.transform.position - tornado.position).normalized) > 0.99f);
		Assert.True(s.Shows("sound _baseLayer (loop, volume 0.20)"));

		Vector3 target = Session.Find<Transform>("DebrisTarget").position;
		// After 6 s, debris has been spawned and the debris target has moved. A branch arc then
		// appears within 2.1 s and is gone 0.2 s later.
		s.Do("wait 6");
		Assert.True(Clones("Rock") + Clones("Sign") > 0);
		Assert.NotEqual(target, Session.Find<Transform>("DebrisTarget").position);
		s.Until(() => Clones("BranchArc") > 0, 2.1f);
		Assert.True(Session.Find<LineRenderer>("BranchArc(Clone)").enabled);
		s.Do("wait 0.2");
		Assert.Equal(0, Clones("BranchArc"));

		Transform bike = Session.Find<Transform>("Bike");
		Material shadow = Session.Find<BlobShadowController>("BlobShadow").renderer.material;
		// The blob shadow is at half alpha on the ground and fully clear with the bike 1 unit up.
		Assert.Equal(0.5f, shadow.GetColor("_TintColor").a);
		bike.position += new Vector3(0f, 1f, 0f);
		s.Do("wait 0.02");
		Assert.Equal(0f, shadow.GetColor("_TintColor").a);
		// Moving the bike 2 units sideways and back down shows a skid mark and a squeal for one
		// frame, and both are gone the frame after.
		bike.position += new Vector3(2f, -1f, 0f);
		s.Do("wait 0.02");
		Assert.True(Session.Find<SkidmarksController>("Skidmarks").skidMarkPrefab.activeSelf && s.Shows("sound tireSqueal"));
		s.Do("wait 0.02");
		Assert.False(Session.Find<SkidmarksController>("Skidmarks").skidMarkPrefab.activeSelf || s.Shows("sound tireSqueal"));

		Transform scenery = Session.Find<Transform>("Scenery");
		// The scenery is merged into two combined meshes of 12 and 4 vertices, largest first, and
		// the source building's renderer is off.
		Assert.Equal(new[] { 12, 4 }, scenery.Cast<Transform>().Where(t => t.name == "Combined mesh").Select(t => t.GetComponent<MeshFilter>().sharedMesh.vertices.Length).OrderBy(n => -n));
		Assert.False(scenery.Find("Building0").GetComponent<MeshRenderer>().enabled);

		// Seven seconds after the finish, the debris is cleared and the tornado sound has stopped.
		s.Do("hit Finish Bike", "wait 7");
		Assert.Equal(0, Clones("Rock") + Clones("Sign"));
		Assert.False(s.Shows("sound _baseLayer"));
	}
	/// <summary>Stage 3 opened in the save, then ridden into the rescue, just before the balance becomes active.</summary>
	static Session ToRescue(bool gamepad)
	{
		// The save is changed after a short run but before the menu loads, so the start panel
		// offers PRO. Then 13.2 s takes the ride up to the rescue.
		Session s = new Session(gamepad: gamepad).Do("wait 0.1");
		WELDAVIK_Managers.Data.PlayerData.StageResults[2].Mode = StageResult.MODE.OPEN;
		return s.ToMainMenu().Do("tap mainStartGameButton", "tap startProButton", "wait 13.2");
	}

	[Fact]
	public void KeepingTheBalanceThroughTheCountdownSavesTheGirlAndStage3Starts()
	{
		Session s = ToRescue(false);
		Assert.True(s.Shows("animation Tornado: tornado-balance"));
		Assert.True(s.Shows("panel balancePanel") && s.Shows("balanceCountdown: 10.0") && s.Shows("sound balanceMusic"));
		Assert.True(s.Shows("stageMissionText1: Accelerate, Balance & Save The Girl"));
		// Holding for 0.4 s tips the knob to 65° to 80°. Then 0.2 s after release it has fallen
		// back to 28° to 40°.
		s.Do("hold balanceButton 0.4");
		Transform knob = Session.Find<Transform>("balanceKnob");
		Assert.InRange(knob.localEulerAngles.z, 65f, 80f);
		s.Do("wait 0.2");
		Assert.InRange(knob.localEulerAngles.z, 28f, 40f);
		while (s.Shows("panel balancePanel")) s.Do("wait 0.2", "hold balanceButton 0.2");
		// Tapping every 0.2 s until the panel closes keeps the balance, so no failure popup
		// appears. Within 9 s the ride resumes, the balance scene is gone and the stage 3 tornado
		// plays.
		Assert.False(s.Shows("panel panelPopup"));
		s.Until(() => State == GameManager.MODE.GAME, 9f);
		Assert.Null(GameObject.Find("Scene Balance Parent"));
		Assert.True(s.Shows("animation Tornado: tornado-stage3"));
		s.Do("wait 1");
		Assert.True(s.Shows("stageMissionText1: Collect Ralleria Letters & 115Z Boost"));
		// The countdown pip sounds about 3 s after the ride resumes.
		s.Do("wait 2.05");
		Assert.True(s.Shows("sound countdownPip"));
	}

	[Fact]
	public void RopeSnapsOnlyAfterAWholeSecondOutOfRange()
	{
		// A 0.3 s press 1.1 s in is not yet a failure, and the scene still animates. Then 1.3 s
		// later the rope has snapped and the animation stops.
		Session s = ToRescue(true).Do("wait 0.6", "wait 0.5", "button X-Button_1 0.3");
		Assert.False(s.Shows("panel panelPopup"));
		Assert.True(Session.Find<Animation>("Scene Balance Parent").isPlaying);
		s.Do("wait 1.3");
		Assert.True(s.Shows("panelMessage:    Rope Snapped!!    Replay?"));
		Assert.False(Session.Find<Animation>("Scene Balance Parent").isPlaying);
		// The game stays in the popup state for 12 s until answered, and YES reloads STAGE_3.
		s.Do("wait 12");
		Assert.Equal(GameManager.MODE.BALANCE_GAME_POPUP, State);
		s.Do("tap panelYesButton", "wait 1");
		Assert.Equal(2, s.Output.Count(l => l == "level STAGE_3"));
	}

	[Fact]
	public void MenuSoundsFadeOutForTheStageAndComeBackWithTheMenu()
	{
		// The menu loops play at set volumes: percussion 0.60, tornado high 0.10 and bass 0.20.
		Session s = new Session().ToMainMenu();
		Assert.True(s.Shows("sound Taiko_Light_Perc (loop, volume 0.60)") && s.Shows("sound tornadoHigh (loop, volume 0.10)") && s.Shows("sound tornadoBass (loop, volume 0.20)"));
		s.Do("tap mainStartGameButton");
		Assert.True(s.Shows("sound menuSelect (once)"));
		// Half a second after a stage is chosen, the game sounds are loaded while the percussion
		// plays below 0.60, so it is fading. Two seconds later the menu sounds and assets are gone
		// and the stage music plays.
		s.Do("tap startNoviceButton", "wait 0.5");
		Assert.True(WELDAVIK_Managers.Sound.HasGameAssets);
		Assert.True(s.Shows("sound Taiko_Light_Perc") && !s.Shows("Taiko_Light_Perc (loop, volume 0.60)"));
		s.Do("wait 2");
		Assert.False(s.Shows("sound Taiko_Light_Perc") || s.Shows("sound tornadoHigh") || WELDAVIK_Managers.Sound.HasMenuAssets);
		Assert.True(s.Shows("sound stageMusic"));
		// Leaving after a crash unloads the game sounds, reloads the menu ones and restarts the
		// percussion at 0.60.
		s.Do("wait 5", "hit FrontWheel Ground", "hit FrontWheel Ground", "wait 1.6", "tap panelNoButton", "wait 1");
		Assert.False(WELDAVIK_Managers.Sound.HasGameAssets);
		Assert.True(WELDAVIK_Managers.Sound.HasMenuAssets);
		Assert.True(s.Shows("sound Taiko_Light_Perc (loop, volume 0.60)") && !s.Shows("sound stageMusic"));
		// Leaving through the pause popup restores the menu sounds too.
		s.Do("tap mainStartGameButton", "tap startNoviceButton", "wait 1", "key Escape", "tap panelYesButton", "wait 3");
		Assert.True(s.Shows("sound Taiko_Light_Perc (loop, volume 0.60)") && WELDAVIK_Managers.Sound.HasMenuAssets);
	}
}
