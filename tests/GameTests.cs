using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine is one static world: every test builds the scene anew with the start's own method.
public class GameTests
{
	/// <summary>
	/// Runs once for the class; the assets stay registered across reloads because BuildScene never
	/// clears Resources.
	/// </summary>
	static GameTests() => Program.Assets();

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		Load();
	}

	/// <summary>
	/// These are read anew on each use because a reload replaces the instances.
	/// </summary>
	static GameController game => GameController.instance;
	static UIController ui => UIController.instance;
	static Player car => Player.instance;

	// Builds the scene as a launch does and lets it run past UIController's first 0.2 s.
	static void Load()
	{
		// BuildScene does not reset these static lists, and a stale full list would stop the new
		// first tile from laying a road, because Way.Start only adds tiles while fewer than 20 are
		// listed.
		Way.waylist.Clear();
		Way.dswaylist.Clear();
		Engine.BuildScene(Program.Scene);
		Frames(30);
		Engine.sounds.Clear();
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Step();
		}
	}

	static Transform TileUnderCar()
	{
		Vector3 at = car.transform.position;
		// Null when the car is on no listed tile; each tile's square reaches 0.5 each way from its
		// centre.
		return Way.waylist.FirstOrDefault(t => Math.Abs(t.position.x - at.x) <= 0.5f && Math.Abs(t.position.z - at.z) <= 0.5f);
	}

	// Runs frames until done; when steering, taps at the centre of each tile where the road bends.
	static void Drive(Func<bool> done, bool steer = true)
	{
		for (int i = 0; !done(); i++)
		{
			Assert.True(i < 3000, "gave up waiting");
			Vector3 at = car.transform.position;
			Transform tile = TileUnderCar();
			// A bend is where the step to the next tile differs from movedir; since the car moves
			// only along +z or -x, both position tests hold once it reaches or passes the centre,
			// e.g. going forward on a tile at z 5, the tap comes in the first frame with z at 5 or
			// more.
			if (steer && Way.waylist[Way.waylist.IndexOf(tile) + 1].position - tile.position != car.movedir && at.z >= tile.position.z && at.x <= tile.position.x)
			{
				// Tapping before Step lets Input report the press in that frame's Update.
				Engine.Tap();
			}
			Engine.Step();
		}
	}

	// Starts a run and turns off the road before a tile is passed; returns the turns made.
	static int FallOff()
	{
		// The first tap starts the run with the car going forward, and each later tap turns it: a
		// road that goes forward first is left after one turn, but one that goes left first needs
		// a second turn. Each turn scores one point, so the count is also the final score.
		int turns = Way.waylist[1].position - Way.waylist[0].position == Vector3.forward ? 1 : 2;
		Engine.Tap();
		for (int i = 0; i < turns; i++)
		{
			// One frame between taps, because a frame sees at most one tap.
			Frames(1);
			Engine.Tap();
		}
		// No tile has been passed, so there is no restart point and no revive is offered.
		Drive(() => ui.scoringWindows.gameObject.activeSelf, false);
		return turns;
	}

	static void PlayAgain()
	{
		Assert.True(Program.Click("PlayAgain"));
		Frames(30);
	}

	[Fact]
	public void StartScreenShowsSavedProgress()
	{
		PlayerPrefs.SetInt("maxscore", 12);
		PlayerPrefs.SetInt("played", 3);
		PlayerPrefs.SetInt("goldNum", 40);
		Load();
		Assert.Equal("BEST SCORE : 12", ui.maxscoreUI.text);
		Assert.Equal("GAMES PLAYED : 3", ui.playedUI.text);
		Assert.Equal("40", ui.goldNumUI.text);
		Assert.True(ui.startWindows.gameObject.activeSelf);
	}

	[Fact]
	public void TapStartsRun()
	{
		Engine.Tap();
		Frames(1);
		Assert.True(game.isStartGame);
		Assert.Equal(1, PlayerPrefs.GetInt("played"));
		Assert.False(ui.startWindows.gameObject.activeSelf);
		Assert.True(ui.gameWindows.gameObject.activeSelf);
		Assert.Equal(new[] { "hit" }, Engine.sounds);
	}

	[Fact]
	public void TapTurnsCarAndScores()
	{
		Engine.Tap();
		// The second tap turns the car left and scores 1; the third turns it back to forward and
		// makes 2.
		Frames(1);
		Engine.Tap();
		Frames(1);
		Assert.Equal(Vector3.left, car.movedir);
		Assert.Equal("1", ui.scoreUI.text);
		Engine.Tap();
		Frames(1);
		Assert.Equal(Vector3.forward, car.movedir);
		Assert.Equal(2, game.score);
	}

	[Fact]
	public void RoadDropsPassedTileAndSetsRestartPoint()
	{
		for (int i = 1; i < Way.waylist.Count; i++)
		{
			Assert.Contains(Way.waylist[i].position - Way.waylist[i - 1].position, new[] { Vector3.forward, Vector3.left });
		}
		Transform first = Way.waylist[0], second = Way.waylist[1];
		// No tile has been passed yet, so restartpos is still the zero vector.
		Assert.Equal(0, game.restartpos.x);
		Engine.Tap();
		Drive(() => Way.dswaylist.Contains(first));
		Assert.Equal(second, Way.waylist[0]);
		Assert.Same(Way.waylist[1], TileUnderCar());
		Assert.Equal(20, Way.waylist.Count);
		Assert.Equal(new Vector3(second.position.x, 1, second.position.z), game.restartpos);
		// A dropped tile falls 10 units a second from y 0 to -10, about 60 frames, so 90 frames
		// leave it destroyed and removed from dswaylist.
		Frames(90);
		Assert.DoesNotContain(first, Way.dswaylist);
	}

	[Fact]
	public void CoinScoresAndGoesBackToPool()
	{
		Engine.Tap();
		// Before any tile is passed, waylist[0] is the car's tile, so the award meets the car in
		// the next frame; a coin gives 2 points and 1 gold.
		Award.CreateAward(Way.waylist[0]);
		Transform coin = Way.waylist[0].FindChild("Award");
		Frames(1);
		Assert.Equal(2, game.score);
		Assert.Equal(1, game.goldNum);
		Assert.Contains("getGold", Engine.sounds);
		// Once the collected coin is parented to the pool again, the next CreateAward reuses that
		// same transform.
		Drive(() => coin.parent == AwardMemoryPool.instance.transform, false);
		Award.CreateAward(Way.waylist[5]);
		Assert.Equal(Way.waylist[5], coin.parent);
	}

	[Fact]
	public void BoostDrivesAlongRoadForFiveSeconds()
	{
		Engine.Tap();
		Transform first = Way.waylist[0];
		Drive(() => Way.dswaylist.Contains(first));
		// Score 30 and speedupindex 1 make CreateAward place a boost; on waylist[1], the car's
		// tile, it is picked up in the next frame.
		game.score = 30;
		game.speedupindex = 1;
		Award.CreateAward(Way.waylist[1]);
		Frames(1);
		Assert.Equal(1, game.gasoline);
		// The boost holds speed 2 and follows the road without taps for about 300 frames, its five
		// seconds.
		for (int i = 0; i < 295; i++)
		{
			Frames(1);
			Assert.Equal(2, car.speed);
			Assert.False(game.isGameOver);
		}
		// A boost met on the way may lengthen it.
		Drive(() => car.speed != 2, false);
		Assert.True(car.speedUpTime <= 0);
		Assert.Equal(1, car.transform.position.y, 3);
	}

	[Fact]
	public void FallWithoutRestartPointShowsScoring()
	{
		int score = FallOff();
		Assert.False(ui.restartWindows.gameObject.activeSelf);
		Assert.False(ui.gameWindows.gameObject.activeSelf);
		Assert.Equal("Score: " + score, ui.overscoreUI.text);
		// The best shown is the one saved before the run, 0 after DeleteAll, while the new best is
		// already saved.
		Assert.Equal("0", ui.overmaxScoreUI.text);
		Assert.Equal(score, PlayerPrefs.GetInt("maxscore"));
		Assert.Contains("gameOver", Engine.sounds);
	}

	[Fact]
	public void ReviveOfferedOncePerRun()
	{
		Engine.Tap();
		Transform first = Way.waylist[0];
		// Passing the first tile sets restartpos, which makes the revive window appear instead of
		// scoring.
		Drive(() => Way.dswaylist.Contains(first));
		Drive(() => ui.restartWindows.gameObject.activeSelf, false);
		Assert.False(ui.scoringWindows.gameObject.activeSelf);
		Assert.True(Program.Click("yes"));
		Assert.False(game.isGameOver);
		Assert.Equal(game.restartpos, car.transform.position);
		Vector3 along = Way.waylist[1].position - Way.waylist[0].position;
		Assert.Equal(along, car.movedir);
		// A yaw of 180 faces forward and 90 faces left, matching movedir.
		Assert.Equal(along == Vector3.forward ? 180 : 90, car.transform.eulerAngles.y);
		Engine.Tap();
		Drive(() => ui.scoringWindows.gameObject.activeSelf, false);
		Assert.False(ui.restartWindows.gameObject.activeSelf);
	}

	[Fact]
	public void AdButtonPaysRewardIntoGold()
	{
		FallOff();
		Assert.True(Program.Click("ADSButton"));
		Assert.Equal(GameManager.rewardCoins, PlayerPrefs.GetInt("goldNum"));
		Assert.Equal(GameManager.rewardCoins.ToString(), ui.goldNumUI.text);
		Assert.False(ui.ADSButton.gameObject.activeSelf);
	}

	[Fact]
	public void PlayAgainReloadsWithFreshRoad()
	{
		FallOff();
		Transform oldTile = Way.waylist[0];
		UIController oldUi = ui;
		PlayAgain();
		Assert.NotSame(oldUi, ui);
		Assert.Equal(20, Way.waylist.Count);
		Assert.DoesNotContain(oldTile, Way.waylist);
		Assert.Equal(new Vector3(-3, 0, 4), Way.waylist[0].position);
		Assert.True(ui.startWindows.gameObject.activeSelf);
		Assert.Equal("GAMES PLAYED : 1", ui.playedUI.text);
		Assert.Single(Engine.Active<BGM>());
	}

	[Fact]
	public void ShopSellsVehicleForEnoughGold()
	{
		PlayerPrefs.SetInt("goldNum", 150);
		Load();
		Transform oldCar = car.transform.FindChild("Car");
		Assert.True(Program.Click("OpenShop"));
		// Slot 3 is out of reach with 150 gold: nothing is spent and it stays unusable; buying
		// slot 1 costs 100 and leaves 50.
		Assert.True(Program.Click("3"));
		Assert.Equal(150, game.goldNum);
		Assert.False(Goods.goodsArray[3].canUse);
		Assert.True(Program.Click("1"));
		Assert.Equal("50", ui.shiogoldNumUI.text);
		Assert.True(Goods.goodsArray[1].isInUse);
		Assert.False(Goods.goodsArray[0].isInUse);
		Assert.Equal(1, GameController.playerNum);
		Assert.NotSame(oldCar, car.transform.FindChild("Car"));
		Assert.Equal(1, Enumerable.Range(0, car.transform.childCount).Count(i => car.transform.GetChild(i).name == "Car"));
		// Reloading reads ownership and the chosen vehicle back from PlayerPrefs.
		Load();
		Assert.True(Goods.goodsArray[1].canUse);
		Assert.True(Goods.goodsArray[1].isInUse);
	}

	[Fact]
	public void MuteSilencesAndSwapsSprite()
	{
		Assert.True(Program.Click("Mute"));
		Assert.Same(Resources.Load<Sprite>("Mute/1"), ui.muteButton.sprite);
		Assert.True(BGM.instance.GetComponent<AudioSource>().mute);
		Program.Click("Mute");
		Assert.Same(Resources.Load<Sprite>("Mute/0"), ui.muteButton.sprite);
		Assert.False(SourceController.instance.audiosource.mute);
		// A third click mutes again, so starting a run records no sound.
		Program.Click("Mute");
		Engine.Tap();
		Frames(1);
		Assert.Empty(Engine.sounds);
	}

	[Fact]
	public void EscapeAsksToExitOrClosesShop()
	{
		Engine.Key(KeyCode.Escape);
		Frames(1);
		Assert.True(ui.ExitWindows.gameObject.activeSelf);
		Assert.True(Program.Click("no"));
		Assert.False(ui.ExitWindows.gameObject.activeSelf);
		Program.Click("OpenShop");
		Engine.Key(KeyCode.Escape);
		Frames(1);
		// With the shop open, Escape closes it back to the start window instead of asking to exit.
		Assert.False(ui.shopWindows.gameObject.activeSelf);
		Assert.True(ui.startWindows.gameObject.activeSelf);
		Assert.False(ui.ExitWindows.gameObject.activeSelf);
	}

	[Fact]
	public void SpeedTiersAndBoostKeepsItsSpeed()
	{
		foreach (var (score, speed) in new[] { (99, 1f), (100, 1.1f), (200, 1.2f), (300, 1.35f), (400, 1.4f) })
		{
			game.score = score;
			// speed follows the score at once without a frame, rising in tiers from 100 to 1.4 at
			// 400.
			Assert.Equal(speed, car.speed);
		}
		Engine.Key(KeyCode.Space);
		// Space starts a boost; during it speed stays 2 whatever the score, while normalspeed
		// already follows 500 to the top tier.
		Frames(2);
		game.score = 500;
		Assert.Equal(2, car.speed);
		Assert.Equal(1.4f, car.normalspeed);
	}

	[Fact]
	public void RoadColourChangesOncePerFiftyPoints()
	{
		int colour = game.colorNum;
		game.score = 48;
		Frames(1);
		Assert.Equal(colour, game.colorNum);
		game.score = 52;
		Frames(75);
		Assert.NotEqual(colour, game.colorNum);
		Assert.Equal(ResManager.wayMaterial[game.colorNum].color.r, game.wayMaterial.color.r, 3);
		Assert.Equal(ResManager.wayMaterial[game.colorNum].color.b, game.wayMaterial.color.b, 3);
		// A gain of 100 spends one 50-point step a frame.
		game.score = 152;
		Frames(1);
		Assert.Equal(52, game.changeColorScore);
		Frames(1);
		Assert.Equal(2, game.changeColorScore);
	}

	[Fact]
	public void InterstitialOnFirstGameOverAndEveryThirdAfter()
	{
		// As at launch.
		typeof(GameController).GetField("ADSNum", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 2);
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		var shown = new List<bool>();
		try
		{
			for (int i = 0; i < 4; i++)
			{
				FallOff();
				shown.Add(output.ToString().Contains("sdk: interstitial"));
				output.GetStringBuilder().Clear();
				PlayAgain();
			}
		}
		finally
		{
			// Restored in finally so that a failing run does not leave the console captured.
			Console.SetOut(console);
		}
		Assert.Equal(new[] { true, false, false, true }, shown);
	}

	[Fact]
	public void GasolineSavedOnlyWhenItGrew()
	{
		PlayerPrefs.SetInt("gasoline", 3);
		Load();
		game.gasoline = 2;
		FallOff();
		Assert.Equal(3, PlayerPrefs.GetInt("gasoline"));
		PlayAgain();
		game.gasoline = 4;
		FallOff();
		Assert.Equal(4, PlayerPrefs.GetInt("gasoline"));
	}

	[Fact]
	public void BoostsOnlyFromThirtyPoints()
	{
		game.speedupindex = 1;
		Transform spot = new GameObject("spot").transform;
		game.score = 29;
		Award.CreateAward(spot);
		game.score = 30;
		Award.CreateAward(spot);
		Assert.Equal(0, spot.GetChild(0).GetComponent<Award>().awardNum);
		Assert.Equal(1, spot.GetChild(1).GetComponent<Award>().awardNum);
		// The coin at 29 leaves speedupindex at 1, so the next award can be a boost, which then
		// sets the index to 25.
		Assert.Equal(25, game.speedupindex);
	}
}
