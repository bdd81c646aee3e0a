/*
 * Drives the menu, settings, pause, rating, purchase, hint, ad and quest-end flows through the
 * calls a click or scene start would make. It then checks the game state, which tagged popups are
 * in the scene, saved preferences, and the URLs and console lines the host records. Each test
 * builds only the objects and registered prefabs its path looks up, using the HostTest helpers. It
 * calls EngineHost.Step wherever a popup appearing, a destroy or a scene load only shows after a
 * frame. Saved values are checked by reloading UserPrefs, often after overwriting the in-memory
 * field, so that only the persisted value can pass the assert.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameManager.GameState;

public class MenuTests : HostTest
{
	[Fact]
	public void MainMenuButtons()
	{
		Sounds();
		Prefab("uGUIMenus/MainMenu", "MainMenu");
		Prefab("uGUIMenus/PlayerSelectionMenu", "PlayerSelectionMenu");
		Prefab("uGUIMenus/LevelSettings", "LevelSettings");
		foreach (string name in new[] { "btn_PlayMM", "btn_Settings", "btn_Facebook", "btn_Twitter", "btn_MoreGames" })
			Make<MainMenuListener>(name);
		// StartMenu and one Step put the MainMenu prefab up, so the Play click has a menu to
		// replace.
		SingeltonBase<MenuManager>.Instance.StartMenu();
		EngineHost.Step();

		On<MainMenuListener>("btn_PlayMM").BtnOnClick();
		EngineHost.Step();
		// The Play click is checked four ways: a design event, the new state, the selection popup
		// shown and the main menu gone.
		Assert.Contains("MainMenu:Play", GameAnalytics.DesignEvents);
		Assert.Equal(State.VEHICLESELECTIONMENU, Game.GetCurrentGameState());
		Assert.NotNull(GameObject.FindWithTag("PlayerSelectionMenu"));
		Assert.Null(GameObject.FindWithTag("MainMenu"));

		On<MainMenuListener>("btn_Settings").BtnOnClick();
		Assert.Equal(State.LEVELSETTINGS, Game.GetCurrentGameState());
		Assert.NotNull(GameObject.FindWithTag("LevelSettings"));

		On<MainMenuListener>("btn_Facebook").BtnOnClick();
		On<MainMenuListener>("btn_Twitter").BtnOnClick();
		On<MainMenuListener>("btn_MoreGames").BtnOnClick();
		// Three clicks record only two URLs, so with isAmazonBuild false the MoreGames click opens
		// none. The two social clicks set their saved flags and open one URL each, in click order.
		Assert.True(UserPrefs.isFbFan && UserPrefs.isTwitterAnnouncer);
		Assert.Equal(2, EngineHost.OpenedUrls.Count);
		Assert.Contains("facebook.com", EngineHost.OpenedUrls[0]);
		Assert.Contains("twitter.com", EngineHost.OpenedUrls[1]);

		// With isAmazonBuild set, the same MoreGames click adds a third URL, read at index 2.
		UserPrefs.isAmazonBuild = true;
		On<MainMenuListener>("btn_MoreGames").BtnOnClick();
		Assert.StartsWith("amzn://apps/android?s=", EngineHost.OpenedUrls[2]);
	}

	[Fact]
	public void SecondReturnFromThePauseMenuAsksForARating()
	{
		// LevelExit is registered so the PAUSEMENU change has a prefab to load. Only RateUs is
		// tagged because only it is searched for.
		Prefab("uGUIMenus/LevelExit");
		Prefab("uGUIMenus/RateUs", "RateUs");
		// Each pass goes from pause back to the main menu and lets a fresh btn_PlayMM start. The
		// first pass must leave no rating popup, and the second must open it.
		for (int i = 1; i <= 2; i++)
		{
			Assert.Null(GameObject.FindWithTag("RateUs"));
			Game.ChangeState(State.PAUSEMENU);
			Game.ChangeState(State.MAINMENU);
			Make<MainMenuListener>("btn_PlayMM");
			EngineHost.Step();
		}
		Assert.Equal(State.RATEUS, Game.GetCurrentGameState());
		Assert.NotNull(GameObject.FindWithTag("RateUs"));
		// The counter reads 0 again once the rating popup has been asked for.
		Assert.Equal(0, Variables.rateCount);
	}

	[Fact]
	public void LogoAndPlayButtonPunchWithTheMainMenuSound()
	{
		SoundManager sounds = Sounds();
		Transform logo = Make<MainMenuListener>("logo").transform;
		Transform play = Make<MainMenuListener>("btn_PlayMM").transform;
		// 1.6 seconds is long enough for the logo to punch and the mainmenu one-shot to play, but
		// not for the play button, which stays at scale one. A further 1.5 seconds makes it punch
		// too.
		EngineHost.Run(1.6f);
		Assert.Equal("mainmenu", sounds.effectsSource.lastOneShot.name);
		Assert.True(logo.localScale.x > 1.1f);
		Assert.Equal(Vector3.one, play.localScale);
		EngineHost.Run(1.5f);
		Assert.True(play.localScale.x > 1.1f);
	}

	[Fact]
	public void SettingsPopupTogglesSavesAndCloses()
	{
		SoundManager sounds = Sounds();
		sounds.setGameLevelSounds(GameManager.SoundState.MENUSOUND);
		// The toggles take these sprites by name, and the asserts compare sprite names.
		Referrer("sound-on", "sound-off", "music-on", "music-off", "GR-on", "GR-off");
		GameObject popup = Prefab("uGUIMenus/LevelSettings", "LevelSettings");
		Make<Image>("SoundToggle", "btnSound", popup).gameObject.AddComponent<LevelSettingsListener>();
		Make<Image>("MusicToggle", "btnMusic", popup).gameObject.AddComponent<LevelSettingsListener>();
		Make<Image>("RecordingToggle", "btnRecord", popup).gameObject.AddComponent<LevelSettingsListener>();
		LevelSettingsListener gdpr = Make<LevelSettingsListener>("btn_GDPR", parent: popup);
		gdpr.GDPRPopup1 = Make("GDPR1", parent: popup);
		gdpr.GDPRPopup2 = Make("GDPR2", parent: popup);
		Make<LevelSettingsListener>("btn_Cancel", parent: popup);
		// Music starts off, so the first check sees music-off next to the default sound-on.
		UserPrefs.isMusic = false;

		Game.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, State.LEVELSETTINGS);
		EngineHost.Step();
		Assert.Equal("sound-on", On<Image>("SoundToggle").sprite.name);
		Assert.Equal("music-off", On<Image>("MusicToggle").sprite.name);

		// One click on each toggle flips it: sound goes off and muted, music goes on and playing,
		// recording goes on.
		On<LevelSettingsListener>("SoundToggle").BtnOnClick();
		On<LevelSettingsListener>("MusicToggle").BtnOnClick();
		On<LevelSettingsListener>("RecordingToggle").BtnOnClick();
		Assert.Equal("sound-off", On<Image>("SoundToggle").sprite.name);
		Assert.Equal("music-on", On<Image>("MusicToggle").sprite.name);
		Assert.Equal("GR-on", On<Image>("RecordingToggle").sprite.name);
		Assert.True(sounds.effectsSource.mute);
		Assert.False(sounds.musicSource.mute);
		Assert.True(sounds.musicSource.isPlaying);
		// Resetting the engine and reloading shows that all three toggles were saved, not only
		// held in memory.
		EngineHost.Reset();
		UserPrefs.Load();
		Assert.False(UserPrefs.isSound);
		Assert.True(UserPrefs.isMusic && UserPrefs.recordEnabled);
	}

	[Fact]
	public void SettingsPopupStoresTheGdprAnswerAndClosesBackToTheMenu()
	{
		Sounds();
		Referrer("sound-on", "music-on");
		GameObject popup = Prefab("uGUIMenus/LevelSettings", "LevelSettings");
		LevelSettingsListener gdpr = Make<LevelSettingsListener>("btn_GDPR", parent: popup);
		gdpr.GDPRPopup1 = Make("GDPR1", parent: popup);
		gdpr.GDPRPopup2 = Make("GDPR2", parent: popup);
		// btn_Cancel doubles as the btnSound-tagged image, and a bare btnMusic image is added.
		// This gives the popup both tagged images it sets sprites on when it opens.
		Make<LevelSettingsListener>("btn_Cancel", "btnSound", popup).gameObject.AddComponent<Image>();
		Make<Image>("music", "btnMusic", popup);
		Game.ChangeState(State.LEVELSETTINGS);
		EngineHost.Step();

		// The listener is fetched again because the one built on the prefab is not the copy the
		// state change put in the scene.
		gdpr = On<LevelSettingsListener>("btn_GDPR");
		// Opening GDPR swaps the first panel for the second. Accept and decline each overwrite the
		// stored consent, which is read back through a new GDPRManager.
		gdpr.OnClickGDPR();
		Assert.True(GameObject.Find("GDPR2") != null && GameObject.Find("GDPR1") == null);
		gdpr.OnGDPRAcceptPressed();
		Assert.True(new GDPRManager().userConsentResponse);
		Assert.Null(GameObject.Find("GDPR1"));
		gdpr.OnGDPRDeclinePressed();
		Assert.False(new GDPRManager().userConsentResponse);

		On<LevelSettingsListener>("btn_Cancel").BtnOnClick();
		EngineHost.Step();
		Assert.Null(GameObject.FindWithTag("LevelSettings"));
		Assert.Equal(State.MAINMENU, Game.GetCurrentGameState());
	}

	[Fact]
	public void PauseMenuResumesRestartsAndGoesHome()
	{
		Sounds();
		GameObject exit = Prefab("uGUIMenus/LevelExit", "LevelExit");
		foreach (string name in new[] { "btn_Resume", "btn_Restart", "btn_Home" })
			Make<LevelExitListener>(name, parent: exit);
		// Loading PoliceDog_Sim builds a Manager and a HUD. The restart check relies on this to
		// see a new HUD replace the old one.
		EngineHost.AddScene("PoliceDog_Sim", () => { Manager(); Hud(); });
		EngineHost.AddScene("MenuScene", () => { });
		Application.LoadLevel("PoliceDog_Sim");
		EngineHost.Step();

		Game.ChangeState(State.PAUSEMENU);
		EngineHost.Step();
		Assert.True(Variables.isPaused);
		On<LevelExitListener>("btn_Resume").BtnOnClick();
		EngineHost.Step();
		Assert.False(Variables.isPaused);
		Assert.Null(GameObject.FindWithTag("LevelExit"));
		Assert.Equal(State.GAMEPLAY, Game.GetCurrentGameState());

		Game.ChangeState(State.PAUSEMENU);
		EngineHost.Step();
		// Coins set before Restart must be back at 0 after the scene reloads.
		Variables.bronzeCoinsCollected = 4;
		GameObject oldHud = GameObject.FindWithTag("Hud");
		On<LevelExitListener>("btn_Restart").BtnOnClick();
		EngineHost.Step();
		Assert.Equal("PoliceDog_Sim", Application.loadedLevelName);
		// oldHud compares equal to null after the reload because a destroyed Unity object does.
		Assert.True(oldHud == null && GameObject.FindWithTag("Hud") != null);
		Assert.Equal(0, Variables.bronzeCoinsCollected);

		Game.ChangeState(State.PAUSEMENU);
		EngineHost.Step();
		On<LevelExitListener>("btn_Home").BtnOnClick();
		EngineHost.Step();
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Equal(State.MAINMENU, Game.GetCurrentGameState());
		// Going home keeps PAUSEMENU as the previous state.
		Assert.Equal(State.PAUSEMENU, Game.GetPreviousGameState());
	}

	[Fact]
	public void RatingAStarLightsItOpensTheStoreAndSavesTheAnswer()
	{
		// The popup holds five star toggles plus five filled and five empty star images, and the
		// filled ones start hidden.
		GameObject popup = Prefab("uGUIMenus/RateUs", "RateUs");
		GameObject stars = Make("StarsPanel", "StarsPanel", popup);
		GameObject filled = Make("FilledStars", parent: popup), empty = Make("EmptyStars", parent: popup);
		for (int i = 1; i <= 5; i++)
		{
			Make<Toggle>("Image" + i, parent: stars);
			Make("Image" + i, parent: filled).SetActive(false);
			Make("Image" + i, parent: empty);
		}
		Make<LevelRateUsListener>("Star3", parent: popup);
		Make<RateUsContoller>("Star2", parent: popup);
		Game.ChangeState(State.RATEUS);
		EngineHost.Step();

		// Star3 turns on the first three toggles in child order.
		On<LevelRateUsListener>("Star3").BtnOnClick();
		Toggle[] toggles = GameObject.FindWithTag("StarsPanel").GetComponentsInChildren<Toggle>();
		Assert.Equal(new[] { true, true, true, false, false }, Array.ConvertAll(toggles, t => t.isOn));
		// The store opens after a delay: nothing at 0.4 seconds, a URL by 0.6 seconds.
		EngineHost.Run(0.4f);
		Assert.Empty(EngineHost.OpenedUrls);
		EngineHost.Run(0.2f);
		Assert.StartsWith("market://details?id=", EngineHost.OpenedUrls[0]);
		Assert.Null(GameObject.FindWithTag("RateUs"));
		Assert.True(Variables.neverRateUs);
		// isRatesUS is cleared before Load, so the assert only passes if the answer was saved.
		UserPrefs.isRatesUS = false;
		UserPrefs.Load();
		Assert.True(UserPrefs.isRatesUS);

		Game.ChangeState(State.RATEUS);
		EngineHost.Step();
		On<RateUsContoller>("Star2").BtnOnClick();
		// GetComponentsInChildren skips inactive children but includes the parent's own Transform,
		// hence the minus one. Star2 leaves two filled and three empty stars active.
		Assert.Equal(2, GameObject.Find("FilledStars").GetComponentsInChildren<Transform>().Length - 1);
		Assert.Equal(3, GameObject.Find("EmptyStars").GetComponentsInChildren<Transform>().Length - 1);
		// Star2 also opens the store within 0.6 seconds and then leaves the game in LEVELCOMPLETE.
		EngineHost.Run(0.6f);
		Assert.Equal(2, EngineHost.OpenedUrls.Count);
		Assert.Equal(State.LEVELCOMPLETE, Game.GetCurrentGameState());
		Assert.Null(GameObject.FindWithTag("RateUs"));
	}

	[Fact]
	public void NeverLaterAndCancelCloseTheRatingPopup()
	{
		GameObject popup = Prefab("uGUIMenus/RateUs", "RateUs");
		Make("StarsPanel", "StarsPanel", popup);
		// Each button gets the popup opened afresh and is clicked once. Only btn_Never leaves
		// isRatesUS true, and none of the three opens a URL.
		foreach (string name in new[] { "btn_Later", "btn_Cancel", "btn_Never" })
		{
			Make<LevelRateUsListener>(name, parent: popup);
			Game.ChangeState(State.RATEUS);
			EngineHost.Step();
			On<LevelRateUsListener>(name).BtnOnClick();
			EngineHost.Step();
			Assert.Null(GameObject.FindWithTag("RateUs"));
			Assert.Equal(name == "btn_Never", UserPrefs.isRatesUS);
		}
		Assert.Empty(EngineHost.OpenedUrls);
	}

	[Fact]
	public void PurchaseCreditsOnlyWhenPaidAndThanksThePlayer()
	{
		GameObject thanks = Prefab("uGUIMenus/LevelThankyou", "LevelThankyou");
		Label("description", "lbl_CoinsPurchaseDescription", thanks);
		Make<LevelThankyouListener>("btn_Close", parent: thanks);
		UserPrefs.totalCoins = 10;

		// While InAppBilling answers unpaid, the purchase credits nothing and shows no thank-you
		// popup.
		Game.PurchasePackage("pack.coins7500gems45");
		EngineHost.Step();
		Assert.Equal(10, UserPrefs.totalCoins);
		Assert.Null(GameObject.FindWithTag("LevelThankyou"));

		InAppBilling.AnswerPaidForTests(true);
		// Once paid, the pack adds 7500 coins to the 10 held, plus 45 gems, and the thank-you
		// label names the coin amount.
		Game.PurchasePackage("pack.coins7500gems45");
		EngineHost.Step();
		Assert.Equal(7510, UserPrefs.totalCoins);
		Assert.Equal(45, UserPrefs.totalGems);
		Assert.Equal("7500 Coins", GameObject.FindWithTag("lbl_CoinsPurchaseDescription").GetComponent<Text>().text);
		On<LevelThankyouListener>("btn_Close").BtnOnClick();
		EngineHost.Step();
		Assert.Null(GameObject.FindWithTag("LevelThankyou"));
		UserPrefs.Load();
		Assert.Equal(7510, UserPrefs.totalCoins);
	}

	[Fact]
	public void HintPopupBuysHintsWithGemsOrAsksTheStore()
	{
		Prefab("uGUIMenus/LevelThankyou");
		// Both labels are found by tag anywhere in the scene, so they sit outside the popup.
		Text hints = Label("hints", "lbl_HintCount"), gems = Label("gems", "lbl_GemsHUD");
		GameObject popup = Make("BuyMoreHint", "BuyMoreHint");
		Make<HintMenuListener>("btn_Buy", parent: popup);
		UserPrefs.totalGems = 5;
		EngineHost.Step();
		// With 5 gems, Buy spends 2 and sets 3 hints. Both labels follow, and the popup closes.
		On<HintMenuListener>("btn_Buy").BtnOnClick();
		EngineHost.Step();
		Assert.Equal(3, UserPrefs.totalGems);
		Assert.Equal(3, UserPrefs.hints);
		Assert.Equal("3", hints.text);
		Assert.Equal("3", gems.text);
		Assert.Null(GameObject.FindWithTag("BuyMoreHint"));

		popup = Make("BuyMoreHint", "BuyMoreHint");
		Make<HintMenuListener>("btn_Buy", parent: popup);
		Make<HintMenuListener>("btn_Cancel", parent: popup);
		// With 1 gem, Buy goes to the store instead. Gems and hints stay, the paid answer leaves
		// 6550 coins, and the popup stays open until Cancel.
		UserPrefs.totalGems = 1;
		InAppBilling.AnswerPaidForTests(true);
		EngineHost.Step();
		On<HintMenuListener>("btn_Buy").BtnOnClick();
		EngineHost.Step();
		Assert.Equal(1, UserPrefs.totalGems);
		Assert.Equal(3, UserPrefs.hints);
		Assert.Equal(6550, UserPrefs.totalCoins);
		Assert.NotNull(GameObject.FindWithTag("BuyMoreHint"));
		On<HintMenuListener>("btn_Cancel").BtnOnClick();
		EngineHost.Step();
		Assert.Null(GameObject.FindWithTag("BuyMoreHint"));
		UserPrefs.Load();
		Assert.Equal(3, UserPrefs.hints);
	}

	[Fact]
	public void MenuSceneStartsTheMainMenuWithItsMusic()
	{
		Prefab("uGUIMenus/MainMenu", "MainMenu");
		SoundManager sounds = Sounds();
		// A SwitchScene and one Step show the main menu and play the menu clip.
		Make<SwitchScene>("SwitchScene");
		EngineHost.Step();
		Assert.NotNull(GameObject.FindWithTag("MainMenu"));
		Assert.True(sounds.musicSource.isPlaying);
		Assert.Equal("menu", sounds.musicSource.clip.name);

		// Music off is saved, then the in-memory flag is set back to true before the restart. This
		// makes the silent start depend on the saved value.
		UserPrefs.isMusic = false;
		UserPrefs.Save();
		UserPrefs.isMusic = true;
		EngineHost.Reset();
		Prefab("uGUIMenus/MainMenu", "MainMenu");
		sounds = Sounds();
		Make<SwitchScene>("SwitchScene");
		EngineHost.Step();
		Assert.False(sounds.musicSource.isPlaying);
	}

	[Fact]
	public void AdsDoWhatEachStateAsks()
	{
		AdsManager ads = SingeltonBase<AdsManager>.Instance;
		EngineHost.Step();
		UserPrefs.isAmazonBuild = true;
		UserPrefs.totalCoins = 40;
		UserPrefs.Save();
		UserPrefs.totalCoins = 0;
		// The first DisplayAd call with isAmazonBuild brings back the saved 40 coins. A second
		// call leaves the in-memory 7 untouched.
		ads.DisplayAd();
		Assert.Equal(40, UserPrefs.totalCoins);
		UserPrefs.totalCoins = 7;
		ads.DisplayAd();
		Assert.Equal(7, UserPrefs.totalCoins);

		UserPrefs.isAmazonBuild = false;
		Game.ChangeState(State.PAUSED);
		// In PAUSED, DisplayAd logs an interstitial show, and requesting an ad marks the
		// interstitial LOADING.
		Assert.Contains("ShowInterstitialAd", Logged(ads.DisplayAd));
		ads.RequestForMopubAd();
		Assert.Equal(MoPubManager.INTERSTITIAL_STATES.LOADING, MoPubManager.INTERSTITIAL_AD_STATE);
		string log = Logged(() => { ads.gameObject.SendMessage("showBannnerAds"); ads.gameObject.SendMessage("showBannnerAds"); });
		// Two showBannnerAds messages log one CreateBanner, since the constructor starts
		// isBannerAdsCreated at false.
		Assert.Single(log.Split('\n'), line => line.Contains("CreateBanner"));

		Game.ChangeState(State.GAMEPLAY);
		// The timer label and a hidden ad panel are what the gameplay countdown uses. With the
		// interstitial LOADED, six ShowGamePlayAds messages log exactly one show.
		Make<Text>("lbl_Ads_timer");
		Make<CanvasGroup>("Ads_Obj").alpha = 0f;
		MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.LOADED;
		Func<string> countDown = () => Logged(() => { for (int i = 0; i < 6; i++) ads.gameObject.SendMessage("ShowGamePlayAds"); });
		Assert.Single(countDown().Split('\n'), line => line.Contains("ShowInterstitialAd"));

		// After removeAds, neither the countdown nor DisplayAd shows an interstitial, and
		// isIgnoreAds is saved.
		ads.removeAds();
		Assert.DoesNotContain("ShowInterstitialAd", countDown());
		Game.ChangeState(State.PAUSED);
		Assert.DoesNotContain("ShowInterstitialAd", Logged(ads.DisplayAd));
		UserPrefs.isIgnoreAds = false;
		UserPrefs.Load();
		Assert.True(UserPrefs.isIgnoreAds);
	}

	[Fact]
	public void QuestEndPopupsPayTheAreaRewardAndFailOnlyOnce()
	{
		Hud();
		QuestCompletePrefab();
		EngineHost.Step();
		// Area 2, challenge 4 pays 150 coins and 3 gems, shown in the popup and the HUD. The saved
		// score reads 300.
		Variables.currentChallengeArea = 2;
		Variables.selectedChallengeID = 4;
		SingeltonBase<AdsManager>.Instance.ShowLevelEndOrCategoryAd();
		Assert.Equal("150", Reward("coins"));
		Assert.Equal("3", Reward("gems"));
		Assert.Equal("150", GameObject.Find("lbl_CoinsHUD").GetComponent<Text>().text);
		Assert.Equal("3", GameObject.FindWithTag("lbl_GemsHUD").GetComponent<Text>().text);
		UserPrefs.Load();
		Assert.Equal(300, UserPrefs.totalScore);
		// The reward popup is destroyed and a frame stepped, so any QuestComplete found later
		// comes from the fail path.
		UnityEngine.Object.Destroy(GameObject.FindWithTag("QuestComplete"));
		EngineHost.Step();

		// After two fail calls and a single destroy, no QuestComplete remains, so the second call
		// adds no popup. Coins stay at the earlier 150.
		SingeltonBase<AdsManager>.Instance.ShowLevelEndOrCategoryAdOnFail();
		SingeltonBase<AdsManager>.Instance.ShowLevelEndOrCategoryAdOnFail();
		Assert.True(SingeltonBase<AdsManager>.Instance.isLevelFail);
		UnityEngine.Object.Destroy(GameObject.FindWithTag("QuestComplete"));
		EngineHost.Step();
		Assert.Null(GameObject.FindWithTag("QuestComplete"));
		Assert.Equal(150, UserPrefs.totalCoins);
	}
}
