/*
 * Holds the player's settings and progress in static fields and moves them to and from
 * PlayerPrefs. Save writes each field under its own name, with booleans stored as the ints 1 and
 * 0. The eleven challenge counters and eleven randomize flags go under numbered keys, and catData
 * goes as one text block. Load reads everything back, and any key never saved takes the first-run
 * default: sound and music on, episode 1, everything else zero or false, and catData null.
 * playerUnlockArray derives the bought dogs from catData each time it is read.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved settings and progress. Save writes them to PlayerPrefs and Load reads them back,
/// with the first-run defaults for what was never saved.
/// </summary>
public static class UserPrefs
{
	// A build setting, never saved.
	public static bool isAmazonBuild = false;
	// Kept for this run only, so each run creates its banner once.
	public static bool isBannerAdsCreated;

	/// <summary>
	/// These initial values match Load's defaults, so the game behaves the same whether or not Load
	/// has run yet.
	/// </summary>
	public static bool isSound = true;
	public static bool isMusic = true;
	public static bool recordEnabled;
	public static bool isIgnoreAds;
	public static bool isRatesUS;
	public static bool isFbFan;
	public static bool isTwitterAnnouncer;
	public static bool isGoogleSignedIn;
	public static bool isTutorialFinished;

	public static int totalCoins;
	public static int totalGems;
	public static int totalScore;
	public static int hints;
	public static int playerID;
	public static int currentEpisode = 1;
	public static int currentLevel;

	/// <summary>
	/// There are eleven counters, saved and loaded under the keys currentChallenge1 to
	/// currentChallenge11.
	/// </summary>
	public static int currentChallenge1, currentChallenge2, currentChallenge3, currentChallenge4, currentChallenge5, currentChallenge6;
	public static int currentChallenge7, currentChallenge8, currentChallenge9, currentChallenge10, currentChallenge11;
	// One slot per area 0 to 10: true once the area's challenges have all been played in order.
	public static bool[] randomizeLocationChallenge = new bool[11];

	// Null until the selection menu builds it.
	public static List<Cat> catData;

	/// <summary>
	/// Which dogs are bought, as the shop records them in catData; only dog 0 while catData is null.
	/// </summary>
	public static bool[] playerUnlockArray
	{
		get
		{
			// The array is rebuilt on every read. The loop reads catData by position for each
			// index below Variables.totalCats, so catData must list at least that many dogs, in
			// dog order.
			bool[] unlocked = new bool[Variables.totalCats];
			for (int i = 0; i < unlocked.Length; i++)
			{
				// With catData null the result is true for dog 0 and false for every other dog.
				// For example, with four dogs it gives {true, false, false, false}.
				unlocked[i] = catData == null ? i == 0 : catData[i].catUnlocked;
			}
			return unlocked;
		}
	}

	public static void Save()
	{
		SetBool("isSound", isSound);
		SetBool("isMusic", isMusic);
		SetBool("recordEnabled", recordEnabled);
		SetBool("isIgnoreAds", isIgnoreAds);
		SetBool("isRatesUS", isRatesUS);
		SetBool("isFbFan", isFbFan);
		SetBool("isTwitterAnnouncer", isTwitterAnnouncer);
		SetBool("isGoogleSignedIn", isGoogleSignedIn);
		SetBool("isTutorialFinished", isTutorialFinished);
		PlayerPrefs.SetInt("totalCoins", totalCoins);
		PlayerPrefs.SetInt("totalGems", totalGems);
		PlayerPrefs.SetInt("totalScore", totalScore);
		PlayerPrefs.SetInt("hints", hints);
		PlayerPrefs.SetInt("playerID", playerID);
		PlayerPrefs.SetInt("currentEpisode", currentEpisode);
		PlayerPrefs.SetInt("currentLevel", currentLevel);
		// The counters are copied into an array so that one loop can write them. The loop writes
		// currentChallenge(i + 1) and randomizeLocationChallenge(i) together: i = 0 writes
		// currentChallenge1 and randomizeLocationChallenge0. Both arrays have 11 slots, so the
		// loop covers all of each.
		int[] challenges = {currentChallenge1, currentChallenge2, currentChallenge3, currentChallenge4, currentChallenge5, currentChallenge6,
			currentChallenge7, currentChallenge8, currentChallenge9, currentChallenge10, currentChallenge11};
		for (int i = 0; i < challenges.Length; i++)
		{
			PlayerPrefs.SetInt("currentChallenge" + (i + 1), challenges[i]);
			SetBool("randomizeLocationChallenge" + i, randomizeLocationChallenge[i]);
		}
		// A null catData is saved as empty text, which Load turns back into null.
		PlayerPrefs.SetString("catData", CatsToString());
		// PlayerPrefs.Save flushes everything set above to storage in a single write.
		PlayerPrefs.Save();
	}

	public static void Load()
	{
		isSound = GetBool("isSound", true);
		isMusic = GetBool("isMusic", true);
		recordEnabled = GetBool("recordEnabled", false);
		isIgnoreAds = GetBool("isIgnoreAds", false);
		isRatesUS = GetBool("isRatesUS", false);
		isFbFan = GetBool("isFbFan", false);
		isTwitterAnnouncer = GetBool("isTwitterAnnouncer", false);
		isGoogleSignedIn = GetBool("isGoogleSignedIn", false);
		isTutorialFinished = GetBool("isTutorialFinished", false);
		totalCoins = PlayerPrefs.GetInt("totalCoins", 0);
		totalGems = PlayerPrefs.GetInt("totalGems", 0);
		totalScore = PlayerPrefs.GetInt("totalScore", 0);
		hints = PlayerPrefs.GetInt("hints", 0);
		playerID = PlayerPrefs.GetInt("playerID", 0);
		currentEpisode = PlayerPrefs.GetInt("currentEpisode", 1);
		currentLevel = PlayerPrefs.GetInt("currentLevel", 0);
		currentChallenge1 = PlayerPrefs.GetInt("currentChallenge1", 0);
		currentChallenge2 = PlayerPrefs.GetInt("currentChallenge2", 0);
		currentChallenge3 = PlayerPrefs.GetInt("currentChallenge3", 0);
		currentChallenge4 = PlayerPrefs.GetInt("currentChallenge4", 0);
		currentChallenge5 = PlayerPrefs.GetInt("currentChallenge5", 0);
		currentChallenge6 = PlayerPrefs.GetInt("currentChallenge6", 0);
		currentChallenge7 = PlayerPrefs.GetInt("currentChallenge7", 0);
		currentChallenge8 = PlayerPrefs.GetInt("currentChallenge8", 0);
		currentChallenge9 = PlayerPrefs.GetInt("currentChallenge9", 0);
		currentChallenge10 = PlayerPrefs.GetInt("currentChallenge10", 0);
		currentChallenge11 = PlayerPrefs.GetInt("currentChallenge11", 0);
		for (int i = 0; i < randomizeLocationChallenge.Length; i++)
		{
			randomizeLocationChallenge[i] = GetBool("randomizeLocationChallenge" + i, false);
		}
		// An empty saved string leaves catData null, and playerUnlockArray then falls back to only
		// dog 0 being bought.
		catData = CatsFromString(PlayerPrefs.GetString("catData", ""));
	}

	private static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	private static bool GetBool(string key, bool defaultValue)
	{
		// Any stored value other than 1 reads as false.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	// One dog a line: number, bought, hat, glasses, shoes, then the owned hats, glasses and shoes as 0/1.
	private static string CatsToString()
	{
		if (catData == null)
		{
			// Empty text is the marker for "no dog data", and CatsFromString checks for exactly
			// this.
			return "";
		}
		List<string> lines = new List<string>();
		foreach (Cat cat in catData)
		{
			// For a bought dog 1 wearing hat 0 and nothing else, owning only hat 0 of three of
			// each item, the line is "1 1 0 -1 -1 100 000 000".
			lines.Add(cat.catNo + " " + (cat.catUnlocked ? 1 : 0) + " " + cat.currHat + " " + cat.currGlasses + " " + cat.currShoes
				+ " " + BoolsToString(cat.unlockedHats) + " " + BoolsToString(cat.unlockedGlasses) + " " + BoolsToString(cat.unlockedShoes));
		}
		// The lines are joined with no trailing newline, so Split('\n') gives back exactly one
		// line per dog. An empty list also joins to empty text and so loads back as null.
		return string.Join("\n", lines);
	}

	private static List<Cat> CatsFromString(string saved)
	{
		if (saved.Length == 0)
		{
			return null;
		}
		List<Cat> cats = new List<Cat>();
		foreach (string line in saved.Split('\n'))
		{
			// Split(' ') keeps empty fields. An empty accessory array still occupies its own slot
			// between two spaces, so the eight fields always stay at indexes 0 to 7.
			string[] parts = line.Split(' ');
			Cat cat = new Cat();
			cat.catNo = int.Parse(parts[0]);
			// Only the text "1" counts as bought.
			cat.catUnlocked = parts[1] == "1";
			cat.currHat = int.Parse(parts[2]);
			cat.currGlasses = int.Parse(parts[3]);
			cat.currShoes = int.Parse(parts[4]);
			// The saved arrays replace the arrays sized by Variables in Cat's field initializers,
			// so their lengths come from the saved text.
			cat.unlockedHats = BoolsFromString(parts[5]);
			cat.unlockedGlasses = BoolsFromString(parts[6]);
			cat.unlockedShoes = BoolsFromString(parts[7]);
			cats.Add(cat);
		}
		return cats;
	}

	private static string BoolsToString(bool[] values)
	{
		string text = "";
		foreach (bool value in values)
		{
			text += value ? "1" : "0";
		}
		return text;
	}

	private static bool[] BoolsFromString(string text)
	{
		// One flag is made per character, with only '1' giving true. For example, "101" gives
		// {true, false, true}, and empty text gives an empty array.
		bool[] values = new bool[text.Length];
		for (int i = 0; i < text.Length; i++)
		{
			values[i] = text[i] == '1';
		}
		return values;
	}
}
