/*
 * Plays the gameplay scene through its tutorial and its location quests, and checks what the HUD,
 * camera, UserPrefs and Variables show at each point. HudText and HudShows read the text and
 * visibility of parts found by path under the Hud-tagged object. A quest is started by hiding the
 * challenge areas and calling StartLocationChallenge, and finished by UpdateChallenge with the
 * quest's index. DestroyQuestPrefabs and ShowChallenges then clear it away. Progress for locations
 * 0, 1 and 2 lands in currentChallenge1, 2 and 3.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : HostTest
{
	static string HudText(string path) => GameObject.FindWithTag("Hud").transform.Find(path).GetComponent<Text>().text;

	/// <summary>
	/// Uses activeSelf only, so a part counts as shown even when an object above it is hidden.
	/// </summary>
	static bool HudShows(string part) => GameObject.FindWithTag("Hud").transform.Find(part).gameObject.activeSelf;

	[Fact]
	public void TutorialRunsStepByStepAndIsSkippedOnceFinished()
	{
		ChallengeManager challenges = Gameplay();
		GameObject thief = TutorialThief();
		thief.transform.position = new Vector3(0f, 0f, 10f);
		Transform dog = GameObject.FindWithTag("Player").transform;
		dog.position = new Vector3(1f, 0f, 1f);
		// One frame in, the tutorial owns the screen: challenge areas, radar and event panel are
		// off, the first tutorial area is on and the game is paused.
		EngineHost.Step();
		Assert.False(challenges.challengeAreas.activeSelf || HudShows("Radar") || HudShows("bg_Event"));
		Assert.True(challenges.tutorialAreas[0].activeSelf);
		Assert.True(Variables.isPaused);

		// After 2 s the event panel shows the first step's text, play resumes and the main camera
		// looks at the thief.
		EngineHost.Run(2f);
		Assert.True(HudShows("bg_Event"));
		Assert.False(Variables.isPaused);
		string firstStep = HudText("bg_Event/lbl_EventDescription");
		Assert.NotEmpty(firstStep);
		Vector3 toThief = (thief.transform.position - Camera.main.transform.position).normalized;
		Assert.True(Vector3.Distance(toThief, Camera.main.transform.forward) < 0.01f);

		// UpdateTutorial advances only when given the current step: 3 is ignored at step 0, while
		// 0 moves to step 1 and switches the areas and the text.
		challenges.UpdateTutorial(3);
		Assert.Equal(0, Variables.selectedTutorialID);
		challenges.UpdateTutorial(0);
		Assert.Equal(1, Variables.selectedTutorialID);
		Assert.False(challenges.tutorialAreas[0].activeSelf);
		Assert.True(challenges.tutorialAreas[1].activeSelf);
		Assert.NotEqual(firstStep, HudText("bg_Event/lbl_EventDescription"));

		// Step 1 is done by moving the stick: the dog stays put and the step follows 1 s later.
		GameObject.FindWithTag("Joystick").GetComponent<EasyMobileJoystick>().position = new Vector2(0f, 1f);
		// Checked at 0.9 s and at 1.1 s, on either side of that 1 s.
		EngineHost.Run(0.9f);
		Assert.Equal(1, Variables.selectedTutorialID);
		Assert.Equal(new Vector3(1f, 0f, 1f), dog.position);
		EngineHost.Run(0.2f);
		Assert.Equal(2, Variables.selectedTutorialID);

		// Passing steps 2 to 5 brings back the challenge areas and radar and places the dog at (5,
		// 0, 5); the radar hint appears within 0.8 s.
		for (int step = 2; step <= 5; step++)
			challenges.UpdateTutorial(step);
		Assert.True(challenges.challengeAreas.activeSelf && HudShows("Radar"));
		Assert.False(HudShows("bg_Event") || HudShows("RadarTutorial"));
		Assert.Equal(new Vector3(5f, 0f, 5f), dog.position);
		EngineHost.Run(0.8f);
		Assert.True(HudShows("RadarTutorial"));

		// After Reset, setting the flag false in memory does not bring the tutorial back: one
		// frame into the rebuilt scene it reads true and the tutorial parts stay off.
		EngineHost.Reset();
		UserPrefs.isTutorialFinished = false;
		challenges = Gameplay();
		EngineHost.Step();
		Assert.True(UserPrefs.isTutorialFinished);
		Assert.True(challenges.challengeAreas.activeSelf && HudShows("Radar"));
		Assert.False(challenges.tutorialAreas[0].activeSelf || Variables.isPaused || Variables.isTutorialOn);
	}

	/// <summary>
	/// Saves the tutorial as finished before building the scene, adds the quest-complete prefab and
	/// runs one frame.
	/// </summary>
	static ChallengeManager FinishedTutorial()
	{
		UserPrefs.isTutorialFinished = true;
		UserPrefs.Save();
		ChallengeManager challenges = Gameplay();
		QuestCompletePrefab();
		EngineHost.Step();
		return challenges;
	}

	[Fact]
	public void LocationQuestRunsFromStartToReward()
	{
		ChallengeManager challenges = FinishedTutorial();
		challenges.HideChallenges();
		Assert.False(challenges.challengeAreas.activeSelf || HudShows("Radar"));
		// Location 2 starts with a 1:30 timer and the health bar, spawns Quest2_0(Clone) and moves
		// the camera to (20, 20, 0).
		challenges.StartLocationChallenge(2);
		Assert.True(HudShows("bg_Time") && HudShows("PlayerHealthBar"));
		Assert.Equal("1:30", HudText("bg_Time/lbl_TimeHUD"));
		GameObject quest = GameObject.Find("Quest2_0(Clone)");
		Assert.NotNull(quest);
		Assert.Equal(new Vector3(20f, 20f, 0f), Camera.main.transform.position);
		Transform arrow = GameObject.FindWithTag("AlignedArrow").transform.GetChild(0);
		Assert.True(arrow.gameObject.activeSelf);
		// With the quest moved to (-10, 0, 0), the guide arrow turns to 270° about y, pointing
		// along negative x, and after 1 s the timer shows 1:29.
		quest.transform.position = new Vector3(-10f, 0f, 0f);
		EngineHost.Run(1f);
		Assert.Equal("1:29", HudText("bg_Time/lbl_TimeHUD"));
		Assert.Equal(270f, arrow.eulerAngles.y, 0);

		// A wrong index changes nothing; index 0, the spawned quest's, completes it, hides the
		// quest HUD and pays 50 coins and 1 gem.
		challenges.UpdateChallenge(1);
		Assert.Equal(0, UserPrefs.currentChallenge3);
		Assert.Null(GameObject.FindWithTag("QuestComplete"));
		challenges.UpdateChallenge(0);
		Assert.Equal(1, UserPrefs.currentChallenge3);
		Assert.False(HudShows("bg_Time") || HudShows("PlayerHealthBar") || arrow.gameObject.activeSelf);
		Assert.Equal("50", Reward("coins"));
		Assert.Equal("1", Reward("gems"));
		Assert.Equal("50", HudText("lbl_CoinsHUD"));
		// The timer stops on completion and still shows 1:29 two seconds later.
		EngineHost.Run(2f);
		Assert.Equal("1:29", HudText("bg_Time/lbl_TimeHUD"));
		// The clone is gone once a frame has run, and reloading confirms that coins and progress
		// were saved.
		challenges.DestroyQuestPrefabs();
		EngineHost.Step();
		Assert.Null(GameObject.Find("Quest2_0(Clone)"));
		challenges.ShowChallenges();
		Assert.True(challenges.challengeAreas.activeSelf && HudShows("Radar"));
		UserPrefs.Load();
		Assert.Equal(50, UserPrefs.totalCoins);
		Assert.Equal(1, UserPrefs.currentChallenge3);
	}

	[Fact]
	public void QuestsPlayInOrderThenAtRandom()
	{
		ChallengeManager challenges = FinishedTutorial();
		for (int round = 0; round < 8; round++)
		{
			// Each round completes whichever quest is current. Rounds 0 and 1 move the index to 1
			// and then 2. From round 2, with indices 0, 1 and 2 all played,
			// randomizeLocationChallenge[0] is on and the index may be anything from 0 to 2.
			int expected = UserPrefs.currentChallenge1;
			challenges.HideChallenges();
			challenges.StartLocationChallenge(0);
			challenges.UpdateChallenge(expected);
			Assert.Equal(round >= 2, UserPrefs.randomizeLocationChallenge[0]);
			Assert.InRange(UserPrefs.currentChallenge1, 0, 2);
			if (round < 2)
				Assert.Equal(round + 1, UserPrefs.currentChallenge1);
			challenges.DestroyQuestPrefabs();
			challenges.ShowChallenges();
			EngineHost.Step();
		}
	}

	[Fact]
	public void RunningOutOfTimeFailsTheQuest()
	{
		ChallengeManager challenges = FinishedTutorial();
		challenges.HideChallenges();
		challenges.StartLocationChallenge(1);
		// At 89.9 s of 90 the clock shows 0:01, so the last 0.1 s rounds up. 0.2 s later it shows
		// 0:00, the level is marked failed, the quest-complete object appears and
		// currentChallenge2 stays 0.
		EngineHost.Run(89.9f);
		Assert.Equal("0:01", HudText("bg_Time/lbl_TimeHUD"));
		Assert.Null(GameObject.FindWithTag("QuestComplete"));
		EngineHost.Run(0.2f);
		Assert.Equal("0:00", HudText("bg_Time/lbl_TimeHUD"));
		Assert.True(SingeltonBase<AdsManager>.Instance.isLevelFail);
		Assert.NotNull(GameObject.FindWithTag("QuestComplete"));
		Assert.Equal(0, UserPrefs.currentChallenge2);
	}

	[Fact]
	public void CoinsAreCollectedSavedAndRespawnedAfterSix()
	{
		// The coin total is saved first, so the scene starts with 450 on the HUD.
		UserPrefs.totalCoins = 450;
		UserPrefs.Save();
		Gameplay();
		SoundManager sounds = Sounds();
		CollectibleSpawnManager spawner = GameObject.FindWithTag("Manager").AddComponent<CollectibleSpawnManager>();
		// Three spawn points at (i, 0, 50) under SpawnPositions, and six bronze coins made from
		// the prefab and placed at (i, 0, 0).
		spawner.spawnPositions = Make("SpawnPositions").transform;
		for (int i = 0; i < 3; i++)
			Make("Spawn" + i, parent: spawner.spawnPositions.gameObject).transform.position = new Vector3(i, 0f, 50f);
		spawner.bronzeCoin = Prefab("Collectibles/BronzeCoin");
		spawner.bronzeCoin.AddComponent<SphereCollider>();
		spawner.bronzeCoin.AddComponent<CoinLevel1>();
		GameObject[] coins = new GameObject[6];
		for (int i = 0; i < 6; i++)
			(coins[i] = (GameObject)Object.Instantiate(spawner.bronzeCoin)).transform.position = new Vector3(i, 0f, 0f);
		EngineHost.Step();
		Assert.Equal("450", HudText("lbl_CoinsHUD"));
		Collider dog = GameObject.FindWithTag("Player").GetComponent<BoxCollider>();

		// Each coin adds 10, plays the coin clip and hides itself; the new total is saved at once,
		// as the reload to 460 shows.
		coins[0].SendMessage("OnTriggerEnter", dog);
		Assert.Equal("460", HudText("lbl_CoinsHUD"));
		Assert.Equal("coin", sounds.effectsSource.lastOneShot.name);
		Assert.False(coins[0].activeSelf);
		UserPrefs.totalCoins = 0;
		UserPrefs.Load();
		Assert.Equal(460, UserPrefs.totalCoins);

		// Five collected coins leave the counter at 5 and no respawn yet. The sixth brings the
		// total to 510, resets the counter and puts a coin at the first spawn point.
		for (int i = 1; i < 5; i++)
			coins[i].SendMessage("OnTriggerEnter", dog);
		Assert.Equal(5, Variables.bronzeCoinsCollected);
		Assert.NotNull(Object.FindObjectOfType<CoinLevel1>());
		coins[5].SendMessage("OnTriggerEnter", dog);
		Assert.Equal(510, UserPrefs.totalCoins);
		Assert.Equal(0, Variables.bronzeCoinsCollected);
		Assert.Equal(new Vector3(0f, 0f, 50f), Object.FindObjectOfType<CoinLevel1>().transform.position);
	}
}
