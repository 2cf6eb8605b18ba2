/*
 * Pins down the numeric rules of scoring, saving, label sizing and list indexing. Most tests run
 * 0.1 s of game first, then call the managers directly instead of going through input. The results
 * are read straight from the managers' properties and the player data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, through the game's own managers in a running start.</summary>
public class RuleTests
{
	/// <summary>
	/// StopTimer keeps the clock out of the score. After PointsUpdate(300), the shown points climb
	/// 25 per 0.02 s frame twice, then 10 per frame, and reach 300 within 5 s.
	/// </summary>
	[Fact]
	public void PointsCountUpInBiggerStepsWhileTheGapIsLarge()
	{
		Session s = new Session().Do("wait 0.1");
		ScoreManager score = WELDAVIK_Managers.Score;
		score.StopTimer();
		score.PointsUpdate(300);
		List<int> steps = new List<int>();
		for (int i = 0; i < 4; i++) { s.Do("wait 0.02"); steps.Add(score.CurrentPoints); }
		Assert.Equal(new[] { 25, 50, 60, 70 }, steps);
		s.Do("wait 5");
		Assert.Equal(300, score.CurrentPoints);
	}

	[Fact]
	public void SpeedIgnoresSmallChangesAndDamageRoundsUpWithinItsBounds()
	{
		new Session().Do("wait 0.1");
		ScoreManager score = WELDAVIK_Managers.Score;
		List<float> speeds = new List<float>();
		// A change of 1 (40 to 41) is ignored but a change of 2 is taken, and a negative speed
		// shows as 0.
		foreach (float v in new[] { 40f, 41f, 42f, -5f }) { score.SpeedUpdate(v); speeds.Add(score.CurrentSpeed); }
		Assert.Equal(new[] { 40f, 40f, 42f, 0f }, speeds);
		List<int> damage = new List<int>();
		// Damage shows rounded up and held between 0 and 100: 0.1 gives 1, 250 gives 100 and -300
		// gives 0.
		foreach (float v in new[] { 0.1f, -0.9f, 250f, -300f }) { score.DamageUpdate(v); damage.Add(score.CurrentDamage); }
		Assert.Equal(new[] { 1, 1, 100, 0 }, damage);
	}

	/// <summary>
	/// The timer runs only between StartTimer and StopTimer, so the saved time is about 2 s though
	/// 4 s pass. The second save puts a 2 s run against a stored 1 s best and keeps both the old
	/// time and the old points. Career coins still add 3 to make 6.
	/// </summary>
	[Fact]
	public void OnlyAFasterTimeReplacesTheBestWhileCoinsAlwaysAddUp()
	{
		Session s = new Session().Do("wait 0.1");
		ScoreManager score = WELDAVIK_Managers.Score;
		StageResult result = WELDAVIK_Managers.Data.PlayerData.StageResults[0];
		WELDAVIK_Managers.Game.CurrentStage = 1;
		score.StartTimer();
		score.PointsUpdate(50);
		score.CoinsTotal = 3;
		s.Do("wait 2");
		score.StopTimer();
		s.Do("wait 2");
		score.SaveScores();
		Assert.Equal(new object[] { 50, 3 }, new object[] { result.BestPoints, WELDAVIK_Managers.Data.PlayerData.CareerCoins });
		Assert.InRange(result.BestTime, 1.9f, 2.1f);
		result.BestTime = 1f;
		result.BestPoints = 10;
		score.SaveScores();
		Assert.Equal(new object[] { 10, 1f, 6 }, new object[] { result.BestPoints, result.BestTime, WELDAVIK_Managers.Data.PlayerData.CareerCoins });
	}

	[Fact]
	public void LongMalayLabelsShrinkAndEnglishOnesGrowBack()
	{
		Session s = new Session().ToMainMenu().Do("tap mainOptionsButton", "tap optionsLanguageButton");
		SpriteText selectBike = Session.Find<UIButton>("mainSelectBikeButton").spriteText, language = Session.Find<UIButton>("optionsLanguageButton").spriteText;
		// Under Malay some labels get smaller character sizes and line spacing. Switching back
		// restores size 1, and 1.6 for the title.
		Assert.Equal(new[] { 0.8f, 0.9f, 0.95f, 1.3f }, new[] { selectBike.characterSize, selectBike.lineSpacing, language.characterSize, Session.Find<SpriteText>("startPanelTitle").characterSize });
		s.Do("tap optionsLanguageButton");
		Assert.Equal(new[] { 1f, 1f, 1.6f }, new[] { selectBike.characterSize, language.characterSize, Session.Find<SpriteText>("startPanelTitle").characterSize });
	}

	[Fact]
	public void OpenProStageAddsABikeColourWithItsProPanel()
	{
		Session s = new Session().Do("wait 0.1");
		// Opening the third stage before the menu loads adds a fourth colour, so left from 0 lands
		// on 3, with the pro texture and logo. The final tap only has to run without engine
		// errors, which Do asserts.
		WELDAVIK_Managers.Data.PlayerData.StageResults[2].Mode = StageResult.MODE.OPEN;
		s.ToMainMenu().Do("tap mainSelectBikeButton", "tap bikeSelectLeftButton");
		Assert.Equal(3, Session.Find<SelectBike>("bikeSelector").Index);
		Assert.True(s.Shows("colorPanel shows colorTexturePro3"));
		Assert.True(Session.Find<Transform>("bikeLogoZR").gameObject.activeSelf);
		s.Do("tap mainStartGameButton");
	}

	[Fact]
	public void ModeIndexHoldsTheLastItemOrWrapsPastTheEnd()
	{
		// By default, indexes past the end hold the last item (4 and 5 give c). REPEAT wraps them
		// by the count instead (4 gives b, 5 gives c).
		ListData<string> list = new ListData<string> { "a", "b", "c" };
		Assert.Equal(new[] { "b", "c", "c" }, new[] { 1, 4, 5 }.Select(list.ModeIndex));
		list.Mode = ListData<string>.MODE.REPEAT;
		Assert.Equal(new[] { "b", "b", "c" }, new[] { 1, 4, 5 }.Select(list.ModeIndex));
	}
}
