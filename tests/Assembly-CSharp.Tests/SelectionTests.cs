/*
 * Exercises the player selection menu: a locked dog that blocks play, walking dogs and accessories
 * with next and previous, the prices on the buy button, and buying with coins and gems. Shop
 * builds the menu prefab with a SelectionMenuHandler on each control, all wired to the same arrows
 * and stat images. OpenSelectionMenu shows that prefab by starting the main menu and switching
 * forward. Select and Next stand in for toggle and arrow clicks. Price reads a price label only
 * while its group is fully visible.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameManager.GameState;

public class SelectionTests : HostTest
{
	/// <summary>
	/// Where the dog currently shown stands; the tests compare positions to tell which dog is in
	/// view.
	/// </summary>
	static readonly Vector3 inView = new Vector3(0f, 0.35f, 1.8f);

	// Main menu, then the selection menu prefab built by the caller, opened as the menus open it.
	static void OpenSelectionMenu()
	{
		Prefab("uGUIMenus/MainMenu", "MainMenu");
		// PoliceDog_Sim is registered so a Play click has a scene to load.
		EngineHost.AddScene("PoliceDog_Sim", () => { });
		SingeltonBase<MenuManager>.Instance.StartMenu();
		SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
		EngineHost.Step();
	}

	[Fact]
	public void LockedDogShowsTheLockAndCannotBePlayed()
	{
		Make<Camera>("Camera", "MainCamera").gameObject.AddComponent<PlayerSelectionCamera>();
		Referrer("disable");
		Prefab("uGUIMenus/Store", "Store");
		GameObject menu = Prefab("uGUIMenus/PlayerSelectionMenu", "PlayerSelectionMenu");
		Label("coins", "lbl_CoinsSelectionMenu", menu);
		GameObject attack = Make("AttackBarPanel", parent: menu), health = Make("HealthBarPanel", parent: menu);
		for (int i = 1; i <= 10; i++)
		{
			Make<Image>("WolfAttackbar_" + i, parent: attack);
			Make<Image>("WolfHealthbar_" + i, parent: health);
		}
		// btn_Unlock gets its CanvasGroup before the loop. The loop then finds and reuses that
		// object instead of making a second button.
		Make<CanvasGroup>("lock", "lock_SelectionMenu", menu);
		Make<CanvasGroup>("btn_Unlock", parent: menu);
		foreach (string name in new[] { "btn_Unlock", "btn_Play", "btn_Back", "btn_Store" })
			((menu.transform.Find(name)?.gameObject) ?? Make(name, parent: menu)).AddComponent<Canvas>().gameObject.AddComponent<PlayerSelectionListener>();
		// Player 1 is saved with 70 coins, so the menu must show the lock and Play must not load a
		// scene.
		UserPrefs.totalCoins = 70;
		UserPrefs.playerID = 1;
		UserPrefs.Save();
		OpenSelectionMenu();

		CanvasGroup lockGroup = GameObject.FindWithTag("lock_SelectionMenu").GetComponent<CanvasGroup>();
		Assert.Equal("70", GameObject.FindWithTag("lbl_CoinsSelectionMenu").GetComponent<Text>().text);
		Assert.Equal("disable", On<Image>("WolfHealthbar_10").sprite.name);
		Assert.True(lockGroup.alpha == 1f && lockGroup.interactable && On<CanvasGroup>("btn_Unlock").blocksRaycasts);
		On<PlayerSelectionListener>("btn_Play").BtnOnClick();
		EngineHost.Step();
		// An empty loadedLevelName means no scene has been loaded.
		Assert.Equal("", Application.loadedLevelName);

		On<PlayerSelectionListener>("btn_Back").BtnOnClick();
		EngineHost.Step();
		Assert.NotNull(GameObject.FindWithTag("MainMenu"));
		Assert.Null(GameObject.FindWithTag("PlayerSelectionMenu"));

		// Switching to dog 0 and reopening hides the lock, and the store button then moves to
		// STORE.
		UserPrefs.playerID = 0;
		SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
		EngineHost.Step();
		lockGroup = GameObject.FindWithTag("lock_SelectionMenu").GetComponent<CanvasGroup>();
		Assert.True(lockGroup.alpha == 0f && !lockGroup.blocksRaycasts);
		On<PlayerSelectionListener>("btn_Store").BtnOnClick();
		EngineHost.Step();
		Assert.Equal(State.STORE, Game.GetCurrentGameState());
		Assert.NotNull(GameObject.FindWithTag("Store"));
		Assert.Null(GameObject.FindWithTag("PlayerSelectionMenu"));

		// Reopen, go back and reopen again, then Play loads the game scene in GAMEPLAY.
		SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
		EngineHost.Step();
		SingeltonBase<MenuManager>.Instance.SwitchPreviousMenu();
		SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
		EngineHost.Step();
		On<PlayerSelectionListener>("btn_Play").BtnOnClick();
		EngineHost.Step();
		Assert.Equal("PoliceDog_Sim", Application.loadedLevelName);
		Assert.Equal(State.GAMEPLAY, Game.GetCurrentGameState());
	}

	// The dog and accessory shop as its prefab holds it; each button carries a SelectionMenuHandler.
	static void Shop()
	{
		// The purchase effect starts stopped under the main camera; a purchase must leave it
		// alive.
		Make<ParticleSystem>("PurchaseEffect", parent: Make<Camera>("Camera", "MainCamera").gameObject).Stop();
		// The sprites are named by Constants.catNames, and the name image takes its sprite from
		// them.
		Referrer(Constants.catNames);
		GameObject menu = Prefab("uGUIMenus/PlayerSelectionMenu", "PlayerSelectionMenu");
		menu.AddComponent<Canvas>();
		GameObject dogs = Make("MenuDogs", parent: menu);
		// One child per dog, counted by Variables.totalCats; the dog in view is found by child
		// index.
		for (int i = 0; i < Variables.totalCats; i++)
			Make("dog" + i, parent: dogs);
		Label("coins", "lbl_CoinsSelectionMenu", menu);
		Label("gems", "lbl_GemsSelectionMenu", menu);
		foreach (string name in new[] { "btn_Cat", "btn_Hat", "btn_Glasses", "btn_Shoes" })
			Make<Toggle>(name, parent: menu).gameObject.AddComponent<SelectionMenuHandler>();
		// The dog category starts selected, so next and prev first walk the dogs.
		menu.transform.Find("btn_Cat").GetComponent<Toggle>().isOn = true;
		foreach (string name in new[] { "btn_Play", "btn_Buy", "rem_acc", "btn_Store", "btn_Back", "prev", "next" })
			Make<CanvasGroup>(name, parent: menu).gameObject.AddComponent<SelectionMenuHandler>();
		// Each of the four price groups under btn_Buy holds its own price label.
		foreach (string name in new[] { "coinsAndGems", "gemsAndCoins", "coinsAlone", "gemsAlone" })
			Label("price", parent: Make<CanvasGroup>(name, parent: menu.transform.Find("btn_Buy").gameObject).gameObject);
		menu.AddComponent<SelectionMenuHandler>();
		GameObject popup = Prefab("uGUIMenus/BuyPopup", "BuyPopup");
		Make<SelectionMenuHandler>("btn_Yes", parent: popup);
		Make<SelectionMenuHandler>("btn_No", parent: popup);
		GameObject attack = Make<Image>("attack", parent: menu).gameObject, speed = Make<Image>("speed", parent: menu).gameObject;
		GameObject jump = Make<Image>("jump", parent: menu).gameObject, dogName = Make<Image>("name", parent: menu).gameObject;
		// Every handler, including the one on the menu root, shares the same arrows and stat
		// images.
		foreach (SelectionMenuHandler handler in menu.GetComponentsInChildren<SelectionMenuHandler>())
		{
			handler.next = menu.transform.Find("next").gameObject;
			handler.prev = menu.transform.Find("prev").gameObject;
			handler.attack_fill = attack;
			handler.speed_fill = speed;
			handler.jump_fill = jump;
			handler.img_Catname = dogName;
		}
	}

	/// <summary>
	/// Returns null unless the group's alpha is exactly 1, so a hidden price reads as null rather
	/// than stale text.
	/// </summary>
	static string Price(string part) => GameObject.Find("btn_Buy").transform.Find(part).GetComponent<CanvasGroup>().alpha == 1f
		? GameObject.Find("btn_Buy").transform.Find(part + "/price").GetComponent<Text>().text : null;

	static void Select(string category)
	{
		// Turns exactly one category toggle on, as a click in the group would.
		foreach (string name in new[] { "btn_Cat", "btn_Hat", "btn_Glasses", "btn_Shoes" })
			On<Toggle>(name).isOn = name == category;
	}

	static void Next() => On<SelectionMenuHandler>("next").OnNextClick();

	[Fact]
	public void NextAndPreviousWalkThroughTheDogsWithTheirStatsAndPrices()
	{
		Shop();
		OpenSelectionMenu();
		Transform dogs = GameObject.Find("MenuDogs").transform;
		// Dog 0 is in view at the start, with prev and buy hidden.
		Assert.Equal(inView, dogs.GetChild(0).position);
		Assert.Equal(0f, On<CanvasGroup>("prev").alpha);
		Assert.Equal(0f, On<CanvasGroup>("btn_Buy").alpha);

		Next();
		Assert.Equal(1, UserPrefs.playerID);
		Assert.Equal(inView, dogs.GetChild(1).position);
		Assert.NotEqual(inView, dogs.GetChild(0).position);
		// Dog 1 has a 0.6 attack fill and costs 500 coins.
		Assert.Equal(0.6f, On<Image>("attack").fillAmount, 3);
		Assert.Equal(1f, On<CanvasGroup>("prev").alpha);
		Assert.Equal("500", Price("coinsAlone"));
		Assert.Null(Price("gemsAlone"));

		Next();
		// Dog 2 costs 10 gems, dog 3 costs 1500 coins with 15 gems, and next hides on the last
		// dog.
		Assert.Equal("10", Price("gemsAlone"));
		Assert.Null(Price("coinsAlone"));
		Next();
		Assert.Equal("1500", Price("coinsAndGems"));
		Assert.Equal("15", Price("gemsAndCoins"));
		Assert.Equal(0f, On<CanvasGroup>("next").alpha);
		// A Next past the last dog leaves the id at 3.
		Next();
		Assert.Equal(3, UserPrefs.playerID);

		On<SelectionMenuHandler>("prev").OnPreviousClick();
		Assert.Equal(2, UserPrefs.playerID);
		Assert.Equal(inView, dogs.GetChild(2).position);
		Assert.Equal(1f, On<CanvasGroup>("next").alpha);
		// Dog index 2 shows the sprite name_dog3.
		Assert.Equal("name_dog3", On<Image>("name").sprite.name);
	}

	[Fact]
	public void AccessoriesAreWornPricedAndRemoved()
	{
		Shop();
		OpenSelectionMenu();
		Select("btn_Hat");
		Next();
		// Accessory choices are stored on catData[0], dog 0's entry, and one Next picks hat 0 for
		// 100 coins.
		Assert.Equal(0, UserPrefs.catData[0].currHat);
		Assert.Equal("100", Price("coinsAlone"));
		Select("btn_Glasses");
		Next();
		Next();
		Assert.Equal(1, UserPrefs.catData[0].currGlasses);
		Assert.Equal("100", Price("coinsAndGems"));
		Assert.Equal("3", Price("gemsAndCoins"));
		Select("btn_Shoes");
		Next();
		Next();
		Next();
		Next();
		// Four Nexts on shoes stop at 2 with next hidden, and previous steps back to 1.
		Assert.Equal(2, UserPrefs.catData[0].currShoes);
		Assert.Equal(0f, On<CanvasGroup>("next").alpha);
		On<SelectionMenuHandler>("prev").OnPreviousClick();
		Assert.Equal(1, UserPrefs.catData[0].currShoes);

		// Removing accessories sets hat and shoes to -1 and hides prev and buy.
		On<SelectionMenuHandler>("rem_acc").BtnOnClick();
		Assert.Equal(-1, UserPrefs.catData[0].currHat);
		Assert.Equal(-1, UserPrefs.catData[0].currShoes);
		Assert.Equal(0f, On<CanvasGroup>("prev").alpha);
		Assert.Equal(0f, On<CanvasGroup>("btn_Buy").alpha);

		Select("btn_Hat");
		Next();
		On<SelectionMenuHandler>("btn_Back").BtnOnClick();
		EngineHost.Step();
		Assert.NotNull(GameObject.FindWithTag("MainMenu"));
		// Clearing catData before Load shows the hat choice was saved on the way back.
		UserPrefs.catData = null;
		UserPrefs.Load();
		Assert.Equal(0, UserPrefs.catData[0].currHat);
	}

	[Fact]
	public void BuyingUnlocksEverythingWornOrNothingAndThenPlays()
	{
		Shop();
		Prefab("uGUIMenus/LevelThankyou");
		// 520 coins and 5 gems are saved, then two Nexts pick dog 2 and two more pick hat 1.
		UserPrefs.totalCoins = 520;
		UserPrefs.totalGems = 5;
		UserPrefs.Save();
		OpenSelectionMenu();
		Next();
		Next();
		Select("btn_Hat");
		Next();
		Next();
		// Buy opens the confirm popup and disables the category toggles.
		On<SelectionMenuHandler>("btn_Buy").BtnOnClick();
		EngineHost.Step();
		Assert.False(On<Toggle>("btn_Cat").interactable);
		// While unpaid, Yes unlocks nothing, spends nothing and does not play.
		On<SelectionMenuHandler>("btn_Yes").BtnOnClick();
		EngineHost.Step();
		Assert.False(UserPrefs.catData[2].catUnlocked || UserPrefs.catData[2].unlockedHats[1]);
		Assert.Equal(520, UserPrefs.totalCoins);
		Assert.Equal("", Application.loadedLevelName);

		// While paid and short, Yes goes to the store, which adds 2950 coins and 8 gems but still
		// unlocks nothing.
		InAppBilling.AnswerPaidForTests(true);
		On<SelectionMenuHandler>("btn_Buy").BtnOnClick();
		EngineHost.Step();
		On<SelectionMenuHandler>("btn_Yes").BtnOnClick();
		EngineHost.Step();
		Assert.Equal(520 + 2950, UserPrefs.totalCoins);
		Assert.Equal(5 + 8, UserPrefs.totalGems);
		Assert.False(UserPrefs.catData[2].catUnlocked);

		On<SelectionMenuHandler>("btn_Buy").BtnOnClick();
		EngineHost.Step();
		// Now affordable, Yes unlocks dog 2 and hat 1 together, leaving 1 of the 13 gems. It
		// updates the gem label and starts the purchase effect, and the next Step loads the game.
		On<SelectionMenuHandler>("btn_Yes").BtnOnClick();
		Assert.True(UserPrefs.catData[2].catUnlocked && UserPrefs.catData[2].unlockedHats[1]);
		Assert.Equal(1, UserPrefs.totalGems);
		Assert.Equal("1", GameObject.FindWithTag("lbl_GemsSelectionMenu").GetComponent<Text>().text);
		Assert.True(Camera.main.transform.Find("PurchaseEffect").GetComponent<ParticleSystem>().IsAlive());
		EngineHost.Step();
		Assert.Equal("PoliceDog_Sim", Application.loadedLevelName);
		// The reload shows the unlock and the gem count were saved.
		UserPrefs.Load();
		Assert.True(UserPrefs.playerUnlockArray[2]);
		Assert.Equal(1, UserPrefs.totalGems);
	}
}
