/*
 * Holds the user interface text for two languages and publishes the text for the chosen language
 * through public string fields that other code reads. Each private field is a two-element array,
 * and it is indexed by the integer value of MODE. Start applies the language stored in the shared
 * preferences data. Change writes the chosen language back into that data, copies the matching
 * entry of each array into its public field, and then asks the window manager to update its
 * language. The drive and steer button texts also depend on the controller and drive preferences,
 * so ChangeToggle can re-pick only those two without a language change.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour {

	/// <summary>
	/// The integer value of each member is the array index used throughout: ENGLISH is 0 and
	/// BAHASA_MALAY is 1. A third member would need a third entry in every array below, or Change
	/// throws IndexOutOfRangeException when it indexes them.
	/// </summary>
	public enum MODE {
		ENGLISH,
		BAHASA_MALAY
	}

	/* Global */
	private string [] _buttonYes = {"YES", "YA"};
	/// <summary>
	/// Every private array keeps the same layout: the English text is at index 0 and the Malay text
	/// is at index 1, in the same order as MODE.
	/// </summary>
	private string [] _buttonNo = {"NO", "TIDAK"};
	private string [] _windowQuitMessage = {"Do You Want To Quit?", "Anda Memilih Untuk Berhenti?"};
	private string [] _windowMenuMessage = {"Main Menu?", "Menu Utama?"};
	/// <summary>
	/// The runs of spaces inside these two messages are part of the text and are copied to the
	/// public fields unchanged.
	/// </summary>
	private string [] _windowRestartMessage = {"     Crashed!!     Replay?", "     Terjatuh!!     Mainkan Semula?"};
	private string [] _windowBalanceMessage = {"   Rope Snapped!!    Replay?", "    Tali Putus!!     Mainkan Semula?"};
	private string [] _buttonStartGame = {"START GAME", "MULA"};
	private string [] _buttonSelectBike = {"SELECT BIKE", "PILIH MOTOSIKAL"};
	private string [] _buttonOptions = {"OPTIONS", "PILIHAN"};
	private string [] _buttonAbout = {"ABOUT", "TENTANG"};
	private string [] _buttonQuit = {"QUIT", "KELUAR"};

	/* Options */
	private string [] _labelLanguage = {"Language", "Pilih Bahasa"};
	private string [] _labelDrive = {"Drive", "Pemanduan"};
	private string [] _labelSteering = {"Steering", "Stereng"};
	/// <summary>
	/// This array is indexed by the selected language like the others, so the language button
	/// always shows the name of the language that is currently in use.
	/// </summary>
	private string [] _buttonLanguage = {"ENGLISH", "BAHASA MELAYU"};
	private string [] _buttonDriveRight = {"RIGHT HAND", "IBU JARI KANAN"};
	private string [] _buttonDriveLeft = {"LEFT HAND", "IBU JARI KIRI"};
	private string [] _buttonSteerTilt = {"TILT", "PENGENDALIAN TANGAN"};
	private string [] _buttonSteerScreen = {"SCREEN", "SKRIN"};
	/// <summary>
	/// Change uses these two entries in place of the hand and steering texts only when the
	/// controller preference is GAMEPAD.
	/// </summary>
	private string [] _buttonGamepadDrive = {"Buttons", "Butang"};
	private string [] _buttonGamepadSteer = {"Left Joystick", "Joystick Kiri"};

	/* About */
	private string [] _aboutTitle = {"How To Play", "Cara Bermain"};
	private string [] _aboutInstructions = {"Be our hero and outrun the Tornado on the Ralleria Lagenda 115Z. Accelerate and finish each stage in the fastest time to collect maximum points. Dodge and avoid colliding into falling debris to minimize damage to your Ralleria 115Z. Collect bonuses: coins, points and boost. In order to finish the Tornado Run, make sure you complete all the missions set in each stage.", "Jadilah juara kami dan lari daripada Tornado dengan menunggang Ralleria Lagenda 115Z. Tambah kelajuan dan selesaikan setiap peringkat dalam\u00A0masa yang paling singkat. Elak daripada sampah-sarap yang berjatuhan,\u00A0pastikan Ralleria 115Z anda tidak rosak. Kumpulkan bonus: wang, mata\u00A0dan booster! Selesaikan larian Tornado Run anda dengan mengakhiri setiap\u00A0misi yang ditetapkan di setiap peringkat."};
	private string [] _aboutDisclaimer = {"This is a digital simulation only. Do not imitate these actions on the\u00A0road. Ralleria supports safe riding. Please wear appropriate attire and an\u00A0approved helmet when riding.", "Ini hanyalah simulasi digital semata-mata. Jangan tiru aksi-aksi ini semasa menunggang di jalan raya. Ralleria menyokong cara menunggang yang selamat. Pastikan anda memakai pakaian yang sesuai dan topi keledar yang diluluskan semasa menunggang motosikal."};
	private string [] _aboutCopyright = {"Copyright © 2013 Kestrel Vehicles Ltd", "Hak Cipta © 2013 Kestrel Vehicles Ltd"};
	private string [] _aboutBikeSpecs = {"Please visit www.kestrel-vehicles.example for full bike specifications.", "Sila layari www.kestrel-vehicles.example untuk spesifikasi motosikal yang lengkap."};
	private string [] _aboutAgency = {"Agency: Marlow Creative Ltd", "Agensi: Marlow Creative Ltd"};
	private string [] _aboutDeveloper = {"Developer: Bluefin Interactive   www.bluefin-interactive.example", "Pengembang: Bluefin Interactive   www.bluefin-interactive.example"};
	private string [] _buttonBack = {"BACK", "KEMBALI"};
	private string [] _buttonOkay = {"OKAY", "OK"};

	/* 2D Extras */
	private string [] _buttonNovice = {"NOVICE", "NOVIS"};
	private string [] _buttonExpert = {"EXPERT", "EXPERT"};
	private string [] _buttonPro = {"PRO", "PRO"};
	private string [] _buttonReplay = {"REPLAY", "MAINAN SEMULA"};
	private string [] _buttonMenu = {"MENU", "MENU"};
	private string [] _titleStartGame = {"Start Game", "Mula Permainan"};
	private string [] _titleSelect = {"Select Bike", "Pilih Motosikal"};
	private string [] _titleOptions = {"Options", "Pilihan"};
	private string [] _titleAbout = {"About", "Tentang"};
	private string [] _titleResults = {"Results", "Keputusan"};
	private string [] _startLabelTotalCoins = {"Total Coins: ", "Jumlah Wang: "};
	private string [] _startLabelTime = {"secs", "saat"};
	private string [] _startLabelPoints = {"pts", "mata"};

	/* 3D Stages */
	private string [] _stageLabelSpeed = {"km/h", "km/j"};
	private string [] _stageLabelTime = {"secs", "saat"};
	private string [] _stageLabelBonus = {"bonus", "bonus"};
	private string [] _stageLabelCoins = {"coins", "wang"};
	private string [] _stageLabelBoost = {"BOOST", "BOOSTER"};
	private string [] _stageLabelDamage = {"DAMAGE", "KEROSAKAN"};
	private string [] _stageMissionTitle = {"Mission:", "Misi:"};
	private string [] _stageMission11 = {"Collect Bonuses, Ralleria Letters & Be Swift", "Kumpulkan Bonus, Huruf RALLERIA Dan Gerak Lincah"};
	/// <summary>
	/// Both entries are empty, so StageMission12 is an empty string in either language.
	/// </summary>
	private string [] _stageMission12 = {string.Empty, string.Empty};
	private string [] _stageMission21 = {"Collect Ralleria Letters, 115Z Boost", "Kumpulkan Huruf RALLERIA Dan Pecutan 115Z."};
	private string [] _stageMission22 = {"Feel The Power & Make The Jump", "Alamilah Kuasa & Lakukan Lompatan"};
	private string [] _stageMission31 = {"Accelerate, Balance & Save The Girl", "Pecut, Imbangkan Dan Selamatkan Gadis"};
	private string [] _stageMission32 = {"Collect Ralleria Letters & 115Z Boost", "Kumpulkan Huruf RALLERIA Dan Pecutan 115Z"};
	/* 3D Results */
	private string [] _resultsTitle1 = {"Time", "Masa "};
	private string [] _resultsTitle2 = {"Bonus", "Bonus"};
	private string [] _resultsTitle3 = {"Damage", "Kerosakan"};
	private string [] _resultsTitle4 = {"Mission", "Misi"};
	private string [] _resultsTitle5 = {"Coins", "Coins"};
	private string [] _resultsTitle6 = {"Points", "Mata"};
	private string [] _resultsMission = {"Complete", "Selesai"};
	private string [] _resultsInformation = {"Next Stage Unlocked!", "Peringkat Berikut Buka!"};

	/* Global */
	public string ButtonYes;
	public string ButtonNo;
	public string WindowQuitMessage;
	public string WindowMenuMessage;
	public string WindowRestartMessage;
	public string WindowBalanceMessage;
	public string ButtonStartGame;
	public string ButtonSelectBike;
	public string ButtonOptions;
	public string ButtonAbout;
	public string ButtonQuit;

	/* Options */
	public string ButtonLanguage;
	/// <summary>
	/// ButtonDrive and ButtonSteer depend on the controller settings as well as the language. They
	/// are the only two fields that ChangeToggle rewrites.
	/// </summary>
	public string ButtonDrive;
	public string ButtonSteer;
	public string LabelLanguage;
	public string LabelDrive;
	public string LabelSteering;

	/* About */
	public string TitleAbout;
	public string AboutTitle;
	public string AboutInstructions;
	public string AboutDisclaimer;
	public string AboutCopyright;
	public string AboutBikeSpecs;
	public string AboutAgency;
	public string AboutDeveloper;
	public string ButtonBack;
	public string ButtonOkay;

	/* 2D Extras */
	public string ButtonNovice;
	public string ButtonExpert;
	public string ButtonPro;
	public string ButtonReplay;
	public string ButtonMenu;
	public string TitleStartGame;
	public string TitleSelect;
	public string TitleOptions;
	public string TitleResults;
	public string LabelTotalCoins;
	public string LabelTime;
	public string LabelPoints;

	/* 3D Stages */
	public string StageLabelSpeed;
	public string StageLabelTime;
	public string StageLabelBonus;
	public string StageLabelCoins;
	public string StageLabelBoost;
	public string StageLabelDamage;
	public string StageMissionTitle;
	public string StageMission11;
	public string StageMission12;
	public string StageMission21;
	public string StageMission22;
	public string StageMission31;
	public string StageMission32;
	/* 3D Results */
	public string ResultsTitle1;
	public string ResultsTitle2;
	public string ResultsTitle3;
	public string ResultsTitle4;
	public string ResultsTitle5;
	public string ResultsTitle6;
	public string ResultsMission;
	public string ResultsInformation;

	/// <summary>
	/// Applies the stored language through Change, which fills the public fields and triggers the
	/// window text refresh.
	/// </summary>
	void Start ()
	{
		WELDAVIK_Managers.Status.Display ("Updating the language selection...");
		Change (WELDAVIK_Managers.Preferences.Data.Language);
	}

	/// <summary>
	/// Stores the language in the shared preferences data first, so that ChangeToggle and other
	/// readers of Preferences.Data.Language see the same value. It then casts the language to int
	/// and uses it to index every array. For example, BAHASA_MALAY gives index 1, so ButtonYes
	/// becomes "YA" and ButtonNo becomes "TIDAK". Only the in-memory data changes here; the setting
	/// is written to disk only when SavePrefs runs.
	/// </summary>
	public void Change (MODE language)
	{
		WELDAVIK_Managers.Preferences.Data.Language = language;

		/* Global */
		/* Buttons */
		ButtonYes = _buttonYes[(int)language];
		ButtonNo = _buttonNo[(int)language];
		WindowQuitMessage = _windowQuitMessage[(int)language];
		WindowMenuMessage = _windowMenuMessage[(int)language];
		WindowRestartMessage = _windowRestartMessage[(int)language];
		WindowBalanceMessage = _windowBalanceMessage[(int)language];
		ButtonStartGame = _buttonStartGame[(int)language];
		ButtonSelectBike = _buttonSelectBike[(int)language];
		ButtonOptions = _buttonOptions[(int)language];
		ButtonAbout = _buttonAbout[(int)language];
		ButtonQuit = _buttonQuit[(int)language];

		/* Options */
		ButtonLanguage = _buttonLanguage[(int)language];
		// In gamepad mode the button and joystick labels replace the drive and steer text
		// entirely. In any other mode, the drive text follows the hand preference, and the steer
		// text is TILT only for TOUCH_GYRO and SCREEN for every other controller mode.
		if (WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.GAMEPAD) {
			ButtonDrive = _buttonGamepadDrive[(int)language];
			ButtonSteer = _buttonGamepadSteer[(int)language];
		} else {
			if (WELDAVIK_Managers.Preferences.Data.Drive == InputManager.DRIVE.RIGHT_HAND) {
				ButtonDrive = _buttonDriveRight[(int)language];
			} else {
				ButtonDrive = _buttonDriveLeft[(int)language];
			}
			if (WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.TOUCH_GYRO) {
				ButtonSteer = _buttonSteerTilt[(int)language];
			} else {
				ButtonSteer = _buttonSteerScreen[(int)language];
			}
		}

		/* 2D Extras */
		ButtonNovice = _buttonNovice[(int)language];
		ButtonExpert = _buttonExpert[(int)language];
		ButtonPro = _buttonPro[(int)language];
		ButtonReplay = _buttonReplay[(int)language];
		ButtonMenu = _buttonMenu[(int)language];
		TitleStartGame = _titleStartGame[(int)language];
		TitleSelect = _titleSelect[(int)language];
		TitleOptions = _titleOptions[(int)language];
		LabelTotalCoins = _startLabelTotalCoins[(int)language];
		LabelTime = _startLabelTime[(int)language];
		LabelPoints = _startLabelPoints[(int)language];

		/* Options */
		/* Labels */
		LabelLanguage = _labelLanguage[(int)language];
		LabelDrive = _labelDrive[(int)language];
		LabelSteering = _labelSteering[(int)language];

		/* About */
		TitleAbout = _titleAbout[(int)language];
		/* Buttons */
		AboutTitle = _aboutTitle[(int)language];
		AboutInstructions = _aboutInstructions[(int)language];
		AboutDisclaimer = _aboutDisclaimer[(int)language];
		AboutCopyright = _aboutCopyright[(int)language];
		AboutBikeSpecs = _aboutBikeSpecs[(int)language];
		AboutAgency = _aboutAgency[(int)language];
		AboutDeveloper = _aboutDeveloper[(int)language];
		ButtonBack = _buttonBack[(int)language];
		ButtonOkay = _buttonOkay[(int)language];

		/* 3D Stages */
		/* Labels/Buttons */
		StageLabelSpeed = _stageLabelSpeed[(int)language];
		StageLabelTime = _stageLabelTime[(int)language];
		StageLabelBonus = _stageLabelBonus[(int)language];
		StageLabelCoins = _stageLabelCoins[(int)language];
		StageLabelBoost = _stageLabelBoost[(int)language];
		StageLabelDamage = _stageLabelDamage[(int)language];
		StageMissionTitle = _stageMissionTitle[(int)language];
		StageMission11 = _stageMission11[(int)language];
		StageMission12 = _stageMission12[(int)language];
		StageMission21 = _stageMission21[(int)language];
		StageMission22 = _stageMission22[(int)language];
		StageMission31 = _stageMission31[(int)language];
		StageMission32 = _stageMission32[(int)language];

		/* 3D Results */
		TitleResults = _titleResults[(int)language];
		/* Labels/Buttons */
		ResultsTitle1 = _resultsTitle1[(int)language];
		ResultsTitle2 = _resultsTitle2[(int)language];
		ResultsTitle3 = _resultsTitle3[(int)language];
		ResultsTitle4 = _resultsTitle4[(int)language];
		ResultsTitle5 = _resultsTitle5[(int)language];
		ResultsTitle6 = _resultsTitle6[(int)language];
		ResultsMission = _resultsMission[(int)language];
		ResultsInformation = _resultsInformation[(int)language];

		// This call comes after all the fields are assigned, so the window manager reads only text
		// in the new language and never a mix of old and new.
		WELDAVIK_Managers.Window.UpdateLanguage ();
	}

	/// <summary>
	/// Recomputes ButtonDrive and ButtonSteer from the stored language and the current drive and
	/// controller preferences, using the rules of the non-gamepad branch of Change. It has no
	/// GAMEPAD branch, so in that mode it still picks a hand label and the SCREEN text. It leaves
	/// every other field alone and does not call the window manager.
	/// </summary>
	public void ChangeToggle ()
	{
		if (WELDAVIK_Managers.Preferences.Data.Drive == InputManager.DRIVE.RIGHT_HAND) {
			ButtonDrive = _buttonDriveRight[(int)WELDAVIK_Managers.Preferences.Data.Language];
		} else {
			ButtonDrive = _buttonDriveLeft[(int)WELDAVIK_Managers.Preferences.Data.Language];
		}
		if (WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.TOUCH_GYRO) {
			ButtonSteer = _buttonSteerTilt[(int)WELDAVIK_Managers.Preferences.Data.Language];
		} else {
			ButtonSteer = _buttonSteerScreen[(int)WELDAVIK_Managers.Preferences.Data.Language];
		}
	}
}
