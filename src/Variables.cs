using UnityEngine;

/// <summary>
/// Values shared by the scripts for this run only; nothing here is saved.
/// </summary>
public static class Variables
{
	// Dogs 0 to 3 have their speeds in PlayerController.
	public const int totalCats = 4;
	public const int totalHats = 3;
	public const int totalGlasses = 3;
	public const int totalShoes = 3;

	public static int currSelectionIndex;
	public static int currentPackageCoins;
	public static int rateCount;
	public static bool neverRateUs;

	public static bool isPaused;
	public static bool isTutorialOn;
	public static int selectedTutorialID;
	public static bool isJoystickMoved;
	public static bool isPlayerJump;

	public static bool isChallengeOn;
	public static int currentChallengeArea;
	public static int selectedChallengeID;
	public static bool isChallenge1On, isChallenge2On, isChallenge3On, isChallenge4On, isChallenge5On, isChallenge6On;
	public static bool isChallenge7On, isChallenge8On, isChallenge9On, isChallenge10On, isChallenge11On;
	public static bool isThiefEscaped;
	public static int bronzeCoinsCollected;

	public static bool isBagArea;
	public static bool isBagDropArea;
	public static GameObject pickedItem;
	public static GameObject pickedItemCopy;
	public static bool isBombArea;
	public static GameObject defusedBomb;

	/// <summary>
	/// Clears the gameplay values before a level reloads or the menu returns. The rate-us count and
	/// answer are kept.
	/// </summary>
	public static void Reset()
	{
		currSelectionIndex = 0;
		currentPackageCoins = 0;
		isPaused = false;
		isTutorialOn = false;
		selectedTutorialID = 0;
		isJoystickMoved = false;
		isPlayerJump = false;
		isChallengeOn = false;
		currentChallengeArea = 0;
		selectedChallengeID = 0;
		isChallenge1On = isChallenge2On = isChallenge3On = isChallenge4On = isChallenge5On = isChallenge6On = false;
		isChallenge7On = isChallenge8On = isChallenge9On = isChallenge10On = isChallenge11On = false;
		isThiefEscaped = false;
		bronzeCoinsCollected = 0;
		isBagArea = false;
		isBagDropArea = false;
		pickedItem = null;
		pickedItemCopy = null;
		isBombArea = false;
		defusedBomb = null;
	}
}
