using System.Text.RegularExpressions;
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

	/// <summary>
	/// Asks the store for the product. When it is paid, the pack named by the id is credited, e.g.
	/// "...1250coins" gives 1250 coins, "...gems35" 35 gems and "...coins7500gems45" both, and the
	/// thank-you popup opens.
	/// </summary>
	public void PurchasePackage(string productId)
	{
		if (!InAppBilling.BuyProduct(productId))
		{
			return;
		}
		int coins = PackAmount(productId, "coins");
		UserPrefs.totalCoins += coins;
		UserPrefs.totalGems += PackAmount(productId, "gems");
		Variables.currentPackageCoins = coins;
		UserPrefs.Save();
		ShowPopup("uGUIMenus/LevelThankyou");
	}

	// The number written just after the currency's name in the product id, else just before it.
	private int PackAmount(string productId, string currency)
	{
		Match amount = Regex.Match(productId, currency + "(\\d+)");
		if (!amount.Success)
		{
			amount = Regex.Match(productId, "(\\d+)" + currency);
		}
		return amount.Success ? int.Parse(amount.Groups[1].Value) : 0;
	}

	private void ShowPopup(string path)
	{
		Instantiate(Resources.Load(path));
	}
}
