/*
 * Drives the game from a fresh start through its menus with Session commands, then checks the
 * screen dump, the output log and the managers. Each test starts its own Session, and Do fails the
 * test on any engine error. Passing an earlier Session's Folder to a new Session starts the game
 * again on the same saves, which is how persistence is checked. Waits are seconds of game time, so
 * each asserted moment falls at a fixed point in the intro, loading or story schedule.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Start-up, saves, the intro, loading and the main menu's panels, played through the start's commands.</summary>
public class MenuTests
{
	/// <summary>
	/// The first session checks the files a first start writes, switches the language, picks bike 1
	/// and finishes the novice stage. The second starts on the same Folder without a gamepad and
	/// must show the Malay novice label, an enabled expert stage and the saved bike.
	/// </summary>
	[Fact]
	public void FirstStartWritesDefaultsAndTheNextStartReadsTheChangesBack()
	{
		Session first = new Session(gamepad: true).ToMainMenu();
		Assert.True(File.Exists(Path.Combine(first.Folder, "prefs.dat")));
		Assert.True(File.Exists(Path.Combine(first.Folder, "player.dat")));
		Assert.Contains("PrefsVersion=0", File.ReadAllLines(Path.Combine(first.Folder, "PlayerPrefs.txt")));
		first.Do("tap mainOptionsButton", "tap optionsLanguageButton", "tap optionsOkayButton", "tap mainSelectBikeButton", "tap bikeSelectRightButton", "tap bikeOkayButton");
		first.FinishStage("startNoviceButton");

		Session second = new Session(first.Folder).ToMainMenu().Do("tap mainStartGameButton");
		Assert.True(second.Shows("[startNoviceButton] NOVIS"));
		Assert.True(second.Shows("[startExpertButton] EXPERT") && !second.Shows("EXPERT (disabled)"));
		Assert.Equal(1, WELDAVIK_Managers.Data.PlayerData.BikeVersion);
		// The controller mode reads back as TOUCH_ONLY even though the first session ran with a
		// gamepad.
		Assert.Equal(InputManager.MODE.TOUCH_ONLY, WELDAVIK_Managers.Preferences.Data.Controller);
	}

	/// <summary>
	/// Timeline: at 1.2 s only the first logo plays, with the looping percussion. By 3.7 s the
	/// second logo plays with the thunder, and by 6.7 s both menu levels are loaded.
	/// </summary>
	[Fact]
	public void IntroPlaysBothLogosWithMusicAndThunderThenTheMainMenu()
	{
		Session s = new Session().Do("wait 1.2");
		Assert.True(Session.Find<Animation>("RalleriaLogo").isPlaying);
		Assert.False(Session.Find<Animation>("LagendaLogo").isPlaying);
		Assert.True(s.Shows("sound Taiko_Light_Perc (loop"));
		s.Do("wait 2.5");
		Assert.False(Session.Find<Animation>("RalleriaLogo").isPlaying);
		Assert.True(Session.Find<Animation>("LagendaLogo").isPlaying);
		Assert.True(s.Shows("sound thunderCrack"));
		s.Do("wait 3");
		Assert.True(s.Loaded("MENU_Loading") && s.Loaded("MENU_Main"));
		// Show()[0] is the loaded-levels line, so Skip(1) starts at the main panel and its five
		// buttons in order.
		Assert.Equal(new[] { "panel mainPanel", "  [mainStartGameButton] START GAME", "  [mainSelectBikeButton] SELECT BIKE", "  [mainOptionsButton] OPTIONS", "  [mainAboutButton] ABOUT", "  [mainQuitButton] QUIT" },
			s.Show().Skip(1).Take(6));
	}

	[Fact]
	public void OnlyARightSwipeSkipsTheIntro()
	{
		// A leftward swipe and a short rightward one must both leave the intro running.
		Session s = new Session().Do("wait 0.2", "swipe -300", "swipe 40");
		Assert.False(s.Loaded("MENU_Loading"));
		s.Do("swipe 300");
		Assert.True(s.Loaded("MENU_Loading"));
	}

	[Fact]
	public void LoadingScreensShowProgressAndGoOnToTheMenuAndTheStage()
	{
		// At 5.65 s the loading bar sits between its ends, so progress is reported during the load
		// and not only when it finishes.
		Session s = new Session().Do("wait 5.65");
		float progress = Session.Find<UISlider>("sliderLoading").Value;
		Assert.InRange(progress, 0.05f, 0.95f);
		s.Do("wait 1");
		Assert.True(s.Shows("panel mainPanel"));
		// The stage load reuses the same slider, and half a second later the levels line names the
		// stage and its common level.
		s.Do("tap mainStartGameButton", "tap startNoviceButton", "wait 0.1");
		Assert.InRange(Session.Find<UISlider>("sliderLoading").Value, 0.05f, 0.95f);
		s.Do("wait 0.5");
		Assert.Equal("levels: STAGE_1 + STAGE_Common", s.Show()[0]);
	}

	[Fact]
	public void StartPanelOffersOnlyNoviceOnANewSaveAndLoadsTheStage()
	{
		// A new save opens only NOVICE. The other stages show as disabled, coins and time are
		// zero, and only the novice star panel is active.
		Session s = new Session().ToMainMenu().Do("tap mainStartGameButton");
		Assert.True(s.Shows("[startExpertButton] EXPERT (disabled)"));
		Assert.True(s.Shows("[startProButton] PRO (disabled)"));
		Assert.True(s.Shows("startCoinsTotal: 000"));
		Assert.True(s.Shows("startNoviceTime: 0.0"));
		Assert.True(Session.Find<StarsController>("startNoviceStars").starPanel.activeSelf);
		Assert.False(Session.Find<StarsController>("startExpertStars").starPanel.activeSelf);
		// Tapping a disabled stage must not start the loading level.
		s.Do("tap startExpertButton", "wait 1");
		Assert.False(s.Loaded("MENU_LoadingGame"));
		s.Do("tap startNoviceButton", "wait 1");
		Assert.True(s.Loaded("STAGE_1"));
		Assert.Equal(1, WELDAVIK_Managers.Game.CurrentStage);
	}

	[Fact]
	public void SelectBikeCyclesTheColoursSpinsAndSavesTheChoice()
	{
		// There are three colours: right steps 0→1→2→0, and left from 0 wraps to 2.
		Session s = new Session().ToMainMenu().Do("tap mainSelectBikeButton");
		SelectBike bike = Session.Find<SelectBike>("bikeSelector");
		s.Do("tap bikeSelectRightButton");
		Assert.Equal(1, bike.Index);
		s.Do("tap bikeSelectRightButton", "tap bikeSelectRightButton");
		Assert.Equal(0, bike.Index);
		s.Do("tap bikeSelectLeftButton");
		Assert.Equal(2, bike.Index);
		Assert.True(s.Shows("colorPanel shows colorTexture2"));
		// Dragging the rotator makes the bike spin faster than 1.
		s.Do("drag bikeRotatorSlider -200 0");
		Assert.True(bike.CurrentSpeed > 1f);
		s.Do("tap bikeOkayButton");
		Assert.True(s.Shows("panel mainPanel"));
		// A fresh session on the same folder reads the chosen colour back from the saves.
		new Session(s.Folder).ToMainMenu();
		Assert.Equal(2, WELDAVIK_Managers.Data.PlayerData.BikeVersion);
	}

	[Fact]
	public void OptionsSwitchLanguageDriveAndSteeringAndOkaySavesThem()
	{
		// One tap on the language button switches to Malay, which retitles the panel and even the
		// popup's yes button.
		Session s = new Session().ToMainMenu().Do("tap mainOptionsButton", "tap optionsLanguageButton");
		Assert.True(s.Shows("[optionsLanguageButton] BAHASA MELAYU"));
		Assert.True(s.Shows("optionsPanelTitle: Pilihan"));
		Assert.Equal("YA", Session.Find<UIButton>("panelYesButton").Text);
		// Drive flips to left hand and steering to tilt, which picks the third icon.
		s.Do("tap optionsDriveButton", "tap optionsSteerButton");
		Assert.True(s.Shows("[optionsDriveButton] IBU JARI KIRI"));
		Assert.True(s.Shows("[optionsSteerButton] PENGENDALIAN TANGAN"));
		Assert.True(s.Shows("iconPanel shows iconTextures3"));
		s.Do("tap optionsOkayButton");

		// Starting afresh on the same folder reads back what the okay button saved. The stage HUD
		// then uses the Malay speed unit.
		s = new Session(s.Folder).ToMainMenu();
		Assert.Equal(new object[] { LanguageManager.MODE.BAHASA_MALAY, InputManager.DRIVE.LEFT_HAND, InputManager.MODE.TOUCH_GYRO },
			new object[] { WELDAVIK_Managers.Preferences.Data.Language, WELDAVIK_Managers.Preferences.Data.Drive, WELDAVIK_Managers.Preferences.Data.Controller });
		s.ToStage("startNoviceButton");
		Assert.True(s.Shows("stageLabelSpeed: km/j"));
	}

	[Fact]
	public void AboutShowsItsTextsScrollsWithTheStickAndGoesBack()
	{
		// Runs with a gamepad so the left stick can scroll the text.
		Session s = new Session(gamepad: true).ToMainMenu().Do("tap mainAboutButton");
		Assert.True(s.Shows("aboutTextTitle: How To Play"));
		Assert.True(s.Shows("aboutTextDisclaimer: This is a digital simulation only."));
		Assert.True(s.Shows("aboutTextDeveloper: Developer: Bluefin Interactive"));
		// Stick down for 0.2 s scrolls to 0.10. A full second back up ends at 0.00, so scrolling
		// stops at the top.
		s.Do("axis X-Vertical_Left -1", "wait 0.2", "axis X-Vertical_Left 0");
		Assert.True(s.Shows("aboutScrollText scrolled 0.10"));
		s.Do("axis X-Vertical_Left 1", "wait 1", "axis X-Vertical_Left 0");
		Assert.True(s.Shows("aboutScrollText scrolled 0.00"));
		s.Do("tap aboutBackButton");
		Assert.True(s.Shows("panel mainPanel"));
	}

	/// <summary>
	/// NO closes the popup and leaves the main panel. YES loads the quit level and ends the output
	/// log with quit.
	/// </summary>
	[Fact]
	public void QuitAsksFirstAndNoReturnsToTheMenu()
	{
		Session s = new Session().ToMainMenu().Do("tap mainQuitButton");
		Assert.True(s.Shows("panelMessage: Do You Want To Quit?"));
		s.Do("wait 0.3", "tap panelNoButton");
		Assert.True(s.Shows("panel mainPanel"));
		Assert.False(s.Shows("panel panelPopup"));
		s.Do("tap mainQuitButton", "tap panelYesButton", "wait 0.5");
		Assert.True(s.Loaded("MENU_Quit"));
		Assert.Equal("quit", s.Output.Last());
	}

	[Fact]
	public void GamepadMovesTheHighlightAndPressesButtons()
	{
		// Escape opens the quit popup from the main menu. Return then dismisses it and leaves
		// START GAME highlighted.
		Session s = new Session(gamepad: true).ToMainMenu().Do("key Escape");
		Assert.True(s.Shows("panelMessage: Do You Want To Quit?"));
		s.Do("wait 0.3", "key Return", "wait 0.3");
		Assert.True(s.Shows("[mainStartGameButton] START GAME (highlighted)") && !s.Shows("panel panelPopup"));
		s.Do("key DownArrow");
		Assert.True(s.Shows("[mainSelectBikeButton] SELECT BIKE (highlighted)"));
		// Return after X-Button_5 opens the start panel, not the bike panel that was highlighted
		// just before.
		s.Do("button X-Button_5", "key Return");
		Assert.True(s.Shows("panel startPanel") && !s.Shows("panel panelPopup"));
		s.Do("key DownArrow");
		Assert.True(s.Shows("[startNoviceButton] NOVICE (highlighted)"));
		// X-Button_6 jumps the highlight to BACK, and UpArrow from BACK returns it to NOVICE.
		s.Do("button X-Button_6");
		Assert.True(s.Shows("[startBackButton] BACK (highlighted)"));
		s.Do("key UpArrow");
		Assert.True(s.Shows("[startNoviceButton] NOVICE (highlighted)"));
		// X-Button_2 presses NOVICE. After the 7 s story the controller panel shows; Space hides
		// it and X-Button_10 shows it again.
		s.Do("button X-Button_2", "wait 7");
		Assert.True(s.Shows("panel controllerPanel"));
		s.Do("key Space");
		Assert.False(s.Shows("panel controllerPanel"));
		s.Do("button X-Button_10");
		Assert.True(s.Shows("panel controllerPanel"));
	}
}
