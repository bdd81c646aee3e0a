using UnityEngine;

/// <summary>
/// Walks the menus in order: main menu, then player selection, then the game scene.
/// </summary>
public class MenuManager : SingeltonBase<MenuManager>
{
	private static readonly string[] menus = {"uGUIMenus/MainMenu", "uGUIMenus/PlayerSelectionMenu"};

	private int menuIndex;
	private GameObject currentMenu;

	/// <summary>
	/// Shows the main menu once AdsManager has had its say, which at launch loads the saved settings. The
	/// game state is left as it is, so the main menu can read the previous one.
	/// </summary>
	public void StartMenu()
	{
		SingeltonBase<AdsManager>.Instance.DisplayAd();
		menuIndex = 0;
		ShowMenu();
	}

	public void SwitchNextMenu()
	{
		if (menuIndex < menus.Length - 1)
		{
			menuIndex++;
			ShowMenu();
		}
		else
		{
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAY);
			Application.LoadLevel("PoliceDog_Sim");
		}
	}

	public void SwitchPreviousMenu()
	{
		if (menuIndex > 0)
		{
			menuIndex--;
			ShowMenu();
		}
	}

	private void ShowMenu()
	{
		Destroy(currentMenu);
		currentMenu = (GameObject)Instantiate(Resources.Load(menus[menuIndex]));
	}
}
