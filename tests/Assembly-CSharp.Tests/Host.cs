using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the few objects a script looks up, as a scene or prefab would hold them, on a fresh engine.
public abstract class HostTest
{
	protected HostTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "dog-tests", Guid.NewGuid().ToString()));
		EngineHost.Reset();
		UserPrefs.Load();
		UserPrefs.isAmazonBuild = false;
		UserPrefs.isBannerAdsCreated = false;
		Variables.Reset();
		Variables.rateCount = 0;
		Variables.neverRateUs = false;
		InAppBilling.AnswerPaidForTests(false);
		MoPubManager.INTERSTITIAL_AD_STATE = MoPubManager.INTERSTITIAL_STATES.NONE;
		GameAnalytics.DesignEvents.Clear();
	}

	protected static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
	{
		GameObject go = new GameObject(name) { tag = tag };
		if (parent != null)
			go.transform.SetParent(parent.transform);
		return go;
	}

	protected static T Make<T>(string name, string tag = "Untagged", GameObject parent = null) where T : Component => Make(name, tag, parent).AddComponent<T>();

	// An empty prefab registered under the path; what is added to it stays out of the scene.
	protected static GameObject Prefab(string path, string tag = "Untagged")
	{
		GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { tag = tag };
		EngineHost.AddResource(path, prefab);
		return prefab;
	}

	protected static Text Label(string name, string tag = "Untagged", GameObject parent = null) => Make<Text>(name, tag, parent);

	protected static Sprite Sprite(string name) => new Sprite { name = name };

	// The Referrer prefab with the named sprites.
	protected static void Referrer(params string[] names)
	{
		GameObject prefab = Prefab("Referrer", "Referrer");
		prefab.AddComponent<ReferenceScript>().sprites = Array.ConvertAll(names, Sprite);
	}

	// The SoundManager with its clips, as the menu scene holds it.
	protected static SoundManager Sounds()
	{
		SoundManager sounds = Make<SoundManager>("SoundManager");
		sounds.musicClips = new[] { new AudioClip { name = "menu" } };
		sounds.otherSounds = Array.ConvertAll(new[] { "click", "complete", "mainmenu", "attack", "run" }, n => new AudioClip { name = n });
		sounds.collectibleSounds = new[] { new AudioClip { name = "coin" } };
		sounds.humanSounds = new AudioClip[4];
		return sounds;
	}

	// What the run printed to the console, where the engine and the stand-ins log.
	protected static string Logged(Action run)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			run();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}

	protected static GameObject TutorialThief()
	{
		GameObject thief = Make("TutorialThief");
		thief.AddComponent<Animator>();
		thief.AddComponent<Rigidbody>();
		thief.AddComponent<TutorialThiefController>().wayPoints = new[] { Make<BoxCollider>("WayPoint").transform, Make<BoxCollider>("WayPoint").transform };
		return thief;
	}

	// The script on the active object of that name, as a click on it would reach it.
	protected static T On<T>(string name) => GameObject.Find(name).GetComponent<T>();

	protected static GameManager Game => GameManager.Instance;

	// The HUD with the parts EventHandler looks up.
	protected static EventHandler Hud()
	{
		GameObject hud = Make("Hud", "Hud");
		Label("lbl_CoinsHUD", parent: hud);
		Label("lbl_GemsHUD", "lbl_GemsHUD", hud);
		Label("lbl_TimeHUD", parent: Make("bg_Time", parent: hud));
		Label("lbl_EventDescription", parent: Make("bg_Event", parent: hud));
		foreach (string part in new[] { "Radar", "PlayerHealthBar", "btn_Attack" })
			Make(part, parent: hud);
		Make("RadarTutorial", parent: hud).SetActive(false);
		Make("AttackCallout", parent: hud).SetActive(false);
		return hud.AddComponent<EventHandler>();
	}

	protected static GameObject Manager()
	{
		GameObject manager = Make("Manager", "Manager");
		manager.AddComponent<PauseResume>();
		return manager;
	}

	// The quest-complete popup, with the reward labels AdsManager fills in.
	protected static GameObject QuestCompletePrefab()
	{
		GameObject popup = Prefab("uGUIMenus/QuestComplete", "QuestComplete");
		GameObject earnings = Make("Earnings", parent: popup);
		Label("amount", parent: Make("coins", parent: earnings));
		Label("amount", parent: Make("gems", parent: earnings));
		return popup;
	}

	// The game scene as ChallengeManager needs it: HUD, Manager, camera views, hint arrow, the dog with
	// its joystick, tutorial areas and one quest prefab per challenge (objective id = its index).
	protected static ChallengeManager Gameplay()
	{
		Make<Camera>("Camera", "MainCamera");
		Hud();
		Manager().AddComponent<CameraPositionController>();
		Make("DefaultPosition", "DefaultPosition").transform.position = new Vector3(5f, 0f, 5f);
		GameObject views = Make("CameraPositions", "CameraPositions");
		for (int i = 0; i < 10; i++)
			Make("View" + i, parent: views).transform.position = new Vector3(i * 10f, 20f, 0f);
		Make<ArrowDirectionController>("Arrow", parent: Make("AlignedArrow", "AlignedArrow")).gameObject.SetActive(false);
		Make<EasyMobileJoystick>("Joystick", "Joystick");
		GameObject dog = Make("Dog", "Player");
		dog.AddComponent<Rigidbody>();
		dog.AddComponent<Animator>();
		dog.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
		dog.AddComponent<PlayerPosition>();
		dog.AddComponent<PlayerAnimationEventController>();
		dog.AddComponent<PlayerController>().mouth = Make("Mouth", parent: dog).transform;
		ChallengeManager challenges = Make<ChallengeManager>("ChallengeManager");
		challenges.challengeAreas = Make("ChallengeAreas");
		challenges.tutorialAreas = new GameObject[6];
		for (int i = 0; i < 6; i++)
			(challenges.tutorialAreas[i] = Make("TutorialArea" + i)).SetActive(false);
		for (int area = 0; area < 10; area++)
		{
			GameObject[] quests = new GameObject[Constants.CHALLENGE_COINS[area].Length];
			for (int i = 0; i < quests.Length; i++)
				(quests[i] = Prefab("Quests/Quest" + area + "_" + i, "Quest")).AddComponent<ChallengeExecutionManager>().objectiveID = i;
			typeof(ChallengeManager).GetField("quest" + (area + 1) + "Area").SetValue(challenges, quests);
		}
		return challenges;
	}

	protected static string Reward(string currency) => GameObject.FindWithTag("QuestComplete").transform.Find("Earnings/" + currency + "/amount").GetComponent<Text>().text;
}
