using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD (tag Hud). Its parts are children found by name in Awake, before anything can hide them:
/// lbl_CoinsHUD, lbl_GemsHUD, bg_Time with lbl_TimeHUD, bg_Event with lbl_EventDescription (the
/// tutorial panel), Radar, RadarTutorial, PlayerHealthBar, AttackCallout and btn_Attack.
/// </summary>
public class EventHandler : MonoBehaviour
{
	// Seconds a location challenge may take.
	public float challengeTime = 90f;

	private static readonly string[] tutorialDescriptions = {
		"A thief is on the run! Watch where he goes.",
		"Move the joystick to walk your dog.",
		"Chase the thief and catch up with him.",
		"Press attack to jump on the thief.",
		"Hold him down until the police arrive.",
		"The thief is arrested. Well done, officer!"
	};

	private Text coinsLabel;
	private Text gemsLabel;
	private GameObject timePanel;
	private Text timeLabel;
	private GameObject tutorialPanel;
	private Text tutorialDescription;
	private GameObject radar;
	private GameObject radarTutorial;
	private GameObject energyBar;
	private GameObject attackCallout;
	private GameObject attackButton;

	private bool isTimerOn;
	private float timeLeft;

	void Awake()
	{
		coinsLabel = transform.Find("lbl_CoinsHUD").GetComponent<Text>();
		gemsLabel = transform.Find(Tags.hudGems).GetComponent<Text>();
		timePanel = transform.Find(Tags.bgTime).gameObject;
		timeLabel = transform.Find(Tags.bgTime + "/" + Tags.hudTime).GetComponent<Text>();
		tutorialPanel = transform.Find(Tags.bg_Event).gameObject;
		tutorialDescription = transform.Find(Tags.bg_Event + "/" + Tags.lbl_EventDescription).GetComponent<Text>();
		radar = transform.Find("Radar").gameObject;
		radarTutorial = transform.Find("RadarTutorial").gameObject;
		energyBar = transform.Find(Tags.playerHealthBar).gameObject;
		attackCallout = transform.Find("AttackCallout").gameObject;
		attackButton = transform.Find("btn_Attack").gameObject;
	}

	// The saved totals from the start; UpdateLabels keeps up with them.
	void Start()
	{
		UpdateLabels();
	}

	/// <summary>
	/// Counts the challenge time down while play runs; at zero the challenge fails.
	/// </summary>
	void Update()
	{
		if (isTimerOn && !Variables.isPaused)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0f)
			{
				timeLeft = 0f;
				StopTimerOnFailure();
			}
			ShowTime();
		}
	}

	public void UpdateLabels()
	{
		coinsLabel.text = UserPrefs.totalCoins.ToString();
		gemsLabel.text = UserPrefs.totalGems.ToString();
	}

	/// <summary>
	/// Shows the tutorial panel and resumes play, which ChallengeManager paused for the tutorial.
	/// </summary>
	public void ShowTutorialPanel()
	{
		tutorialPanel.SetActive(true);
		GameObject.FindWithTag(Tags.manager).GetComponent<PauseResume>().resumeGame();
	}

	public void HideTutorialPanel()
	{
		tutorialPanel.SetActive(false);
	}

	public void SetNewTutorialDescription(int step)
	{
		tutorialDescription.text = tutorialDescriptions[step];
	}

	public void ShowRadarTutorial()
	{
		radarTutorial.SetActive(true);
	}

	public void ToggleRadar(bool isOn)
	{
		radar.SetActive(isOn);
	}

	// 1 shows the time panel, anything else hides it.
	public void ToggleTimePanel(int state)
	{
		timePanel.SetActive(state == 1);
	}

	public void setChallengeTimer()
	{
		timeLeft = challengeTime;
		isTimerOn = true;
		ShowTime();
	}

	public void StopTimerOnSuccess()
	{
		isTimerOn = false;
		ToggleTimePanel(0);
		SingeltonBase<AdsManager>.Instance.ShowLevelEndOrCategoryAd();
	}

	public void StopTimerOnFailure()
	{
		isTimerOn = false;
		ToggleTimePanel(0);
		SingeltonBase<AdsManager>.Instance.ShowLevelEndOrCategoryAdOnFail();
	}

	public void StopEverything()
	{
		isTimerOn = false;
		CancelInvoke();
		StopAllCoroutines();
	}

	public void ShowPlayerEnergyBar()
	{
		energyBar.SetActive(true);
	}

	public void HidePlayerEnergyBar()
	{
		energyBar.SetActive(false);
	}

	public IEnumerator ShowAttackCallout()
	{
		attackCallout.SetActive(true);
		yield return null;
	}

	public IEnumerator HideAttackCallout()
	{
		attackCallout.SetActive(false);
		yield return null;
	}

	public void BlinkAttackButton()
	{
		iTween.PunchScale(attackButton, new Vector3(0.5f, 0.5f, 0.5f), 1f);
	}

	// Shown as m:ss, whole seconds rounded up (less the frames' rounding error).
	private void ShowTime()
	{
		int seconds = Mathf.CeilToInt(timeLeft - 0.001f);
		timeLabel.text = (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}
}
