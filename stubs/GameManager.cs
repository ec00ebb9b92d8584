// Stand-in for the publisher's SDK (ads, store rating, sharing, leaderboards, achievements); no part
// of the game. Each call prints one line saying what the real SDK would show.
using System;
using UnityEngine;

public abstract class GameInterface
{
	public abstract void AddCoins(int coins);

	// Hands the game's implementation to GameManager, which pays rewards through it.
	public void SetInterface(GameInterface gameInterface) => GameManager.gameInterface = gameInterface;
}

public static class GameManager
{
	/// <summary>The coins that one rewarded video pays.</summary>
	public const int rewardCoins = 50;
	internal static GameInterface gameInterface;
	static string package;

	public static void SetPackage(string name) => package = name;
	public static void OpenADS() => Console.WriteLine("sdk: banner shown");
	public static void CloseADS() => Console.WriteLine("sdk: banner hidden");

	public static void GameOver(Action callback)
	{
		Console.WriteLine("sdk: interstitial ad");
		callback();
	}

	public static void GetFreeCoint()
	{
		Console.WriteLine("sdk: rewarded video, " + rewardCoins + " coins");
		gameInterface.AddCoins(rewardCoins);
	}

	public static void RateGame() => Application.OpenURL("market://details?id=" + package);
	public static void ShareOther() => Console.WriteLine("sdk: share " + package);
	public static void ShowLeaderboardsRequested(int score, int board) => Console.WriteLine($"sdk: leaderboard {board}, score {score}");

	public static void ShowAchievementsRequested(int maxscore, int played, int gasoline, int speedupGold, int cars) =>
		Console.WriteLine($"sdk: achievements, best {maxscore}, played {played}, gasoline {gasoline}, boost gold {speedupGold}, cars {cars}");

	public static void ExitGame(Action callback)
	{
		Console.WriteLine("sdk: exit ad");
		callback();
	}
}

public static class AdsManager
{
	// In this stand-in a rewarded video is always loaded.
	public static bool HasRewardAds() => true;
}
