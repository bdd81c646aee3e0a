using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the game state and the one before it, opens the popup a state stands for, passes sound
/// requests to the SoundManager and credits the packs bought in the store.
/// </summary>
public class GameManager : SingeltonBase<GameManager>
{
	public enum GameState
	{
		MAINMENU,
		GAMEPLAY,
		PAUSED,
		PAUSEMENU,
		RATEUS,
		VEHICLESELECTIONMENU,
		LEVELSETTINGS,
		STORE,
		LEVELCOMPLETE
	}

	public enum SoundState
	{
		NONE,
		BUTTONCLICKSOUND,
		MAINMENUSOUND,
		MENUSOUND,
		PLAYERATTACKSOUND,
		PLAYERRUNSOUND,
		MUTESOUND,
		UNMUTESOUND,
		MUTEMUSIC,
		UNMUTEMUSIC
	}

	private GameState currentState = GameState.MAINMENU;
	private GameState previousState = GameState.MAINMENU;

	public void ChangeState(SoundState soundState)
	{
		SingeltonBase<SoundManager>.Instance.setGameLevelSounds(soundState);
	}

	public void ChangeState(GameState gameState)
	{
		previousState = currentState;
		currentState = gameState;

		switch (gameState)
		{
		case GameState.LEVELSETTINGS:
			ShowPopup("uGUIMenus/LevelSettings");
			break;
		case GameState.RATEUS:
			ShowPopup("uGUIMenus/RateUs");
			break;
		case GameState.PAUSEMENU:
			ShowPopup("uGUIMenus/LevelExit");
			break;
		case GameState.STORE:
			ShowPopup("uGUIMenus/Store");
			break;
		}
	}

	public void ChangeState(SoundState soundState, GameState gameState)
	{
		ChangeState(soundState);
		ChangeState(gameState);
	}

	public GameState GetCurrentGameState()
	{
		return currentState;
	}

	public GameState GetPreviousGameState()
	{
		return previousState;
	}

	// Coins and gems in each pack, by the last part of its product id. The 2950-coin pack also holds the
	// 8 gems its buyers' thresholds allow for.
	private static readonly Dictionary<string, int[]> packs = new Dictionary<string, int[]>
	{
		{"1250coins", new[] {1250, 0}},
		{"2950coins", new[] {2950, 8}},
		{"6550coins", new[] {6550, 0}},
		{"vgp6550coins", new[] {6550, 0}},
		{"gems35", new[] {0, 35}},
		{"coins7500gems45", new[] {7500, 45}}
	};

	/// <summary>
	/// Asks the store for the product. When it is paid, the pack is credited and the thank-you popup
	/// opens.
	/// </summary>
	public void PurchasePackage(string productId)
	{
		if (!InAppBilling.BuyProduct(productId))
		{
			return;
		}
		int[] pack = packs[productId.Substring(productId.LastIndexOf('.') + 1)];
		UserPrefs.totalCoins += pack[0];
		UserPrefs.totalGems += pack[1];
		Variables.currentPackageCoins = pack[0];
		UserPrefs.Save();
		ShowPopup("uGUIMenus/LevelThankyou");
	}

	private void ShowPopup(string path)
	{
		Instantiate(Resources.Load(path));
	}
}
