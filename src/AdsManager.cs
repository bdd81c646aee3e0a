/*
 * Shows MoPub interstitial and banner ads at points chosen from the GameManager game state, and
 * pays out level rewards when a quest ends. DisplayAd routes by state. ShowGamePlayAds runs a
 * five-step on-screen countdown before a gameplay interstitial, then has DisplayAd called again 5
 * s later. Every ad call is gated by UserPrefs.isIgnoreAds, which removeAds sets and saves. The
 * level-end methods open the QuestComplete UI and add rewards to UserPrefs totals, using the area
 * and challenge IDs that ChallengeManager stores in Variables.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class AdsManager : SingeltonBase<AdsManager> {

	public int displayAdAfterLvl = 1;
	private int localCount;
	private bool gameLaunch = true;
	/// <summary>
	/// Real time in seconds since startup, recorded when the app is paused; OnApplicationPause
	/// subtracts it on resume.
	/// </summary>
	private double pauseTime;
	private double timeLimit;
	private double timeDifference;
	/// <summary>
	/// Countdown shown on the lbl_Ads_timer label before a gameplay interstitial; ShowGamePlayAds
	/// lowers it by one per call and fires the ad when it reaches 0.
	/// </summary>
	double SessionAdsTimer;
	/// <summary>
	/// Looked up once by GameObject.Find in ShowGamePlayAds and then cached; objects named
	/// lbl_Ads_timer and Ads_Obj must exist while gameplay ads run, or the Text and CanvasGroup
	/// lookups throw.
	/// </summary>
	GameObject Ads_label;
	GameObject Ads_Obj;
	int GamePlayAdTime;
	bool Ads_status;
	/// <summary>
	/// Set by the level-end methods below to record whether the last QuestComplete screen was
	/// opened for a win or a fail; ShowLevelEnd and ShowLevelEndOnFail clear them again.
	/// </summary>
	public bool isLevelComplete;
	public bool isLevelFail;
	private string[] InterstitialAdUnits;
	private string[] RewardedAdUnits;
	// Use this for initialization
	void Start () {
		SessionAdsTimer = 5;
		GamePlayAdTime = 180; // 3 minutes of time
		Ads_status = false;
		pauseTime = 0;
		
		// Seconds an app pause must last before OnApplicationPause reports it; 180 s, the same
		// span as GamePlayAdTime.
		timeLimit = 180;
		timeDifference = 0;
		
		InterstitialAdUnits = new string[1];
		InterstitialAdUnits [0] = "YOUR_INTERSTITIAL_AD_UNIT_ID";
		
		RewardedAdUnits = new string[1];
		RewardedAdUnits [0] = "YOUR_REWARDED_AD_UNIT_ID";
	}

	/// <summary>
	/// Routes an ad request by the current GameManager state. With isAmazonBuild set, only the
	/// one-time UserPrefs.Load runs and no ad is shown. gameLaunch makes that load happen on the
	/// first call only, from either that path or the main menu.
	/// </summary>
	public void DisplayAd()
	{
					if (UserPrefs.isAmazonBuild)
			{

				if (gameLaunch)
				{
					gameLaunch = false;
					UserPrefs.Load ();
				}
				return;
			}

		switch(GameManager.Instance.GetCurrentGameState())
		{
		case GameManager.GameState.MAINMENU:
			

				if(gameLaunch)
				{
					gameLaunch = false;
					UserPrefs.Load();
				}
			
				StartCoroutine( PlayHavenOrMopubAdOnMainMenu(0.0f));
			

			break;
		case GameManager.GameState.GAMEPLAY:
			if(!Ads_status)
			{
				// Marks that gameplay has been reached; ShowGamePlayAds clears it again when it
				// fires an ad.
				Ads_status=true;
			}
			break;
		case GameManager.GameState.PAUSED:

				ShowMopubAdOnLevelEnd();
				// Invoke finds the method by its string name, so renaming RequestAgain stops this
				// call without a compile error.
				Invoke("RequestAgain", 3.0f);

			break;
		}

	
	}
	
	/// <summary>
	/// Trace from SessionAdsTimer = 5 during gameplay with an interstitial LOADED: the overlay
	/// appears showing 5, and the timer drops to 4. The next calls show 4, 3, 2 and 1 and drop it
	/// to 0. The call after that takes the first branch: it hides the overlay, resets the timer to
	/// 5, shows the ad and schedules DisplayAd for 5 s later.
	/// </summary>
	void ShowGamePlayAds()
	{
		if(SessionAdsTimer==0 && GameManager.Instance.GetCurrentGameState()==GameManager.GameState.GAMEPLAY) 
		{
			
			if(Ads_Obj==null)
			{
				Ads_label=GameObject.Find("lbl_Ads_timer");
				Ads_Obj=GameObject.Find("Ads_Obj");
			}
			
			// Hiding the overlay and rearming the timer before the ad starts means the next round
			// begins again at 5.
			Ads_status=false;
			SessionAdsTimer=5;
			Ads_Obj.GetComponent<CanvasGroup>().alpha=0;
			ShowMopubAdOnLevelEnd();
			Invoke("DisplayAd", 5.0f);
			
		}
		else
		{
			if( GameManager.Instance.GetCurrentGameState()==GameManager.GameState.GAMEPLAY && MoPubManager.INTERSTITIAL_AD_STATE==MoPubManager.INTERSTITIAL_STATES.LOADED )
			{
				if(Ads_Obj==null)
				{
					Ads_label=GameObject.Find("lbl_Ads_timer");
					Ads_Obj=GameObject.Find("Ads_Obj");
					
				}
				if(!UserPrefs.isIgnoreAds)
				{
				// The countdown starts when the overlay appears and then runs down to the ad.
				if(Ads_Obj.GetComponent<CanvasGroup>().alpha==0)
					SessionAdsTimer=5;
				Ads_Obj.GetComponent<CanvasGroup>().alpha=1;
				Ads_label.GetComponent<Text>().text=SessionAdsTimer.ToString();
				}
			}
			
			// Runs on every call that reaches this branch, including calls while no overlay is
			// shown.
			SessionAdsTimer--;
		}
		
	}
	
	void RequestAgain()
	{
	}

	
	/// <summary>
	/// After the request the state is set to LOADING, so ShowGamePlayAds shows no countdown until
	/// MoPubManager.INTERSTITIAL_AD_STATE becomes LOADED.
	/// </summary>
	public void RequestForMopubAd()
	{
		


		Debug.Log ("----------- Request MoPub Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);
		if( UserPrefs.isIgnoreAds == false ){
		MoPubAndroid.RequestInterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID",null);
			Debug.Log (" Request Mopub Add YOUR_INTERSTITIAL_AD_UNIT_ID");
		MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.LOADING;
		}
	}

	IEnumerator WaitForMopubAddOnMainMenu(float wait) {
		Debug.Log ("----------- before : " + MoPubManager.INTERSTITIAL_AD_STATE );
		yield return new WaitForSeconds(wait);
	}
	
	void ShowMopubAdOnMainMenu()
	{
	}

	IEnumerator PlayHavenOrMopubAdOnMainMenu(float wait)
	{
	
			yield return new WaitForSeconds (wait);

				
	}

	void ShowMopubAdOnMainMenuScreen()
	{

		Debug.Log ("----------- Show MoPub Ad State: " + MoPubManager.INTERSTITIAL_AD_STATE);
	}

	/// <summary>
	/// Shows the interstitial only while ads are not removed; the interstitial state is not checked
	/// here.
	/// </summary>
	public void ShowMopubAdOnLevelEnd() {
		Debug.Log ("CurrentLevel" + UserPrefs.currentLevel);
		if( UserPrefs.isIgnoreAds == false ){
		MoPubAndroid.ShowInterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
		Debug.Log (" Show Mopub Add YOUR_INTERSTITIAL_AD_UNIT_ID");
		}

	}

	
	
	
	public void PlayHavenOnMoreGames()
	{

	
	}

	
	/// <summary>
	/// On pause it stores the real time. On resume it computes the pause length, unless ads are
	/// removed or isAmazonBuild is set, in which case timeDifference keeps its previous value.
	/// Example: paused at 100 s and resumed at 400 s gives 300, which is at least 180, so the
	/// message is logged.
	/// </summary>
	void OnApplicationPause(bool status)
	{
		if (status) {
			pauseTime = Time.realtimeSinceStartup;
		} else {
			if ( !UserPrefs.isIgnoreAds  && !UserPrefs.isAmazonBuild) {
				timeDifference = Time.realtimeSinceStartup - pauseTime;
			}
			if(timeDifference >= timeLimit)
			{
				Debug.Log("Change the state");
			}
		}
	}

	
	/// <summary>
	/// Guarded so UserPrefs.Save runs only on the first call; later calls change nothing.
	/// </summary>
	public void removeAds()
	{
		if(!UserPrefs.isIgnoreAds)
			{
			UserPrefs.isIgnoreAds = true;
			UserPrefs.Save();

			}
	}

	#region bunner Ads
	void CreateBannerAds()
	{
		
		if(!UserPrefs.isIgnoreAds )
		{
			MoPubAndroid.CreateBanner ("", MoPubBase.AdPosition.TopCenter);
		}
	}
	
	public void DestroyBannerAds()
	{
		if(!UserPrefs.isIgnoreAds  )
		{
			MoPubAndroid.DestroyBanner ("");
			// Clearing the flag lets showBannnerAds create a banner again later.
			UserPrefs.isBannerAdsCreated = false;
		}
	}
	
	void hideBannerAds()
	{
	}
	
	/// <summary>
	/// The flag is set before creation, so repeated calls create at most one banner until
	/// DestroyBannerAds clears it.
	/// </summary>
	void showBannnerAds()
	{
		
		if(!UserPrefs.isIgnoreAds && !UserPrefs.isBannerAdsCreated)
		{
			UserPrefs.isBannerAdsCreated = true;
			CreateBannerAds ();
		}

	}
	#endregion
	/// <summary>
	/// Marks a win, opens QuestComplete and pays score, coins and gems. The prefab's first child
	/// must hold children named coins and gems, each with a Text on its own first child. The screen
	/// is created without checking for one that already exists.
	/// </summary>
	public void ShowLevelEndOrCategoryAd()
	{
		isLevelFail = false;
		isLevelComplete = true;
		Debug.Log ("lEVEL" + UserPrefs.currentLevel);
		GameObject LevelCompleteUI = (GameObject)Instantiate(Resources.Load("uGUIMenus/QuestComplete"));
		Transform Earnings = LevelCompleteUI.transform.GetChild (0);
		// Reward tables are indexed [area][challenge]; Variables.currentChallengeArea and
		// selectedChallengeID must already hold the finished challenge, as StartLocationChallenge
		// sets them.
		int score =Constants.CHALLENGE_SCORES [Variables.currentChallengeArea][Variables.selectedChallengeID];
		int coins = Constants.CHALLENGE_COINS [Variables.currentChallengeArea] [Variables.selectedChallengeID];
		int gems = Constants.CHALLENGE_GEMS [Variables.currentChallengeArea] [Variables.selectedChallengeID];
		Transform coinEarned = Earnings.Find ("coins");
		Transform gemEarned = Earnings.Find ("gems");
		coinEarned.GetChild (0).gameObject.GetComponent<Text> ().text = coins+"";
		gemEarned.GetChild (0).gameObject.GetComponent<Text> ().text = gems+"";
		// Rewards are added on every call, so calling this twice for one level pays twice.
		UserPrefs.totalScore += score;
		UserPrefs.totalCoins += coins;
		UserPrefs.totalGems += gems;
		UserPrefs.Save ();
		GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().UpdateLabels ();
	}
	/// <summary>
	/// Opens QuestComplete only if no object tagged QuestComplete exists, so repeated fail calls
	/// never stack screens; no rewards are paid.
	/// </summary>
	public void ShowLevelEndOrCategoryAdOnFail()
	{
		isLevelComplete = false;
		isLevelFail = true;
		if (!GameObject.FindWithTag ("QuestComplete")) {
			Instantiate (Resources.Load ("uGUIMenus/QuestComplete"));
		}
	}
	public void ShowLevelEndOnFail()
	{
		isLevelFail = false;
		if (!GameObject.FindWithTag ("QuestComplete")) {
			Instantiate (Resources.Load ("uGUIMenus/QuestComplete"));
		}
	}
	/// <summary>
	/// Same reward flow as ShowLevelEndOrCategoryAd, but it clears isLevelComplete and leaves
	/// isLevelFail as it was.
	/// </summary>
	public void ShowLevelEnd()
	{
		isLevelComplete = false;
		GameObject LevelCompleteUI = (GameObject)Instantiate(Resources.Load("uGUIMenus/QuestComplete"));
		Transform Earnings = LevelCompleteUI.transform.GetChild (0);
		int score =Constants.CHALLENGE_SCORES [Variables.currentChallengeArea][Variables.selectedChallengeID];
		int coins = Constants.CHALLENGE_COINS [Variables.currentChallengeArea] [Variables.selectedChallengeID];
		int gems = Constants.CHALLENGE_GEMS [Variables.currentChallengeArea] [Variables.selectedChallengeID];
		Transform coinEarned = Earnings.Find ("coins");
		Transform gemEarned = Earnings.Find ("gems");
		coinEarned.GetChild (0).gameObject.GetComponent<Text> ().text = coins+"";
		gemEarned.GetChild (0).gameObject.GetComponent<Text> ().text = gems+"";
		UserPrefs.totalScore += score;
		UserPrefs.totalCoins += coins;
		UserPrefs.totalGems += gems;
		UserPrefs.Save ();
		GameObject.FindWithTag ("Hud").GetComponent<EventHandler> ().UpdateLabels ();
	}


}
