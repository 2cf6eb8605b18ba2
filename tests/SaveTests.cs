/*
 * Writes preference and player data through FileSerializer in CRYPTO mode and reads them back,
 * checking that every set field survives. It then reads the raw files to check that neither a
 * stored string nor the type names appear in them.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using WELDAVIK_Utilities;
using Xunit;

public class SaveTests
{
	[Fact]
	public void SaveFilesComeBackEqualAndHoldNoPlainText()
	{
		// A session is started first. The files are later read from
		// Application.persistentDataPath, where the serializer wrote them.
		new Session();
		PrefsData prefs = new PrefsData { Language = LanguageManager.MODE.BAHASA_MALAY, Drive = InputManager.DRIVE.LEFT_HAND, Sensitivity = 2f, SoftwareName = "Ralleria Lagenda 115Z", SoftwareVersion = "1.0r1", SoftwareAuthor = "Bluefin Interactive" };
		PlayerData player = new PlayerData { BikeVersion = 2, CareerCoins = 17 };
		player.StageResults.Add(new StageResult { Mode = StageResult.MODE.PLAYED, Level = 2, BestPoints = 345, BestTime = 61.5f, Achievement = true });
		FileSerializer.Serialize("prefs.dat", prefs, MODE.CRYPTO);
		FileSerializer.Serialize("player.dat", player, MODE.CRYPTO);

		PrefsData p = FileSerializer.DeSerialize<PrefsData>("prefs.dat", MODE.CRYPTO);
		PlayerData d = FileSerializer.DeSerialize<PlayerData>("player.dat", MODE.CRYPTO);
		Assert.Equal(new object[] { LanguageManager.MODE.BAHASA_MALAY, InputManager.DRIVE.LEFT_HAND, 2f, "Ralleria Lagenda 115Z", "1.0r1", "Bluefin Interactive" },
			new object[] { p.Language, p.Drive, p.Sensitivity, p.SoftwareName, p.SoftwareVersion, p.SoftwareAuthor });
		StageResult r = d.StageResults.Single();
		Assert.Equal(new object[] { 2, 17, StageResult.MODE.PLAYED, 2, 345, 61.5f, true }, new object[] { d.BikeVersion, d.CareerCoins, r.Mode, r.Level, r.BestPoints, r.BestTime, r.Achievement });

		string prefsFile = Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "prefs.dat")));
		string playerFile = Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "player.dat")));
		// Decoding the bytes as UTF-8 and searching for a known field value and the type names
		// checks that the content is not stored in readable form.
		Assert.DoesNotContain("Ralleria", prefsFile);
		Assert.DoesNotContain("PrefsData", prefsFile);
		Assert.DoesNotContain("StageResult", playerFile);
	}
}
