/*
 * Drives a pause-or-exit menu whose buttons all run this script and branch on their GameObject
 * name. Start pauses play through the PauseResume component on the object tagged Manager. On the
 * restart button, Start also mutes music and requests an ad. BtnOnClick resumes play and destroys
 * the LevelExit-tagged menu. It then either returns to gameplay, reloads the simulation scene, or
 * loads the main menu. Music is unmuted on any click when the music preference is on.
 */
using UnityEngine;

public class LevelExitListener : MonoBehaviour {

	private GameObject manager;

	// Use this for initialization
	void Start () {
		manager = GameObject.Find("Manager");
		if(gameObject.name.Equals("btn_Cancel")) {
			SingeltonBase<SubMenuManager>.Instance.EnableBackground();
		}
		if (name.Equals ("btn_Restart")) {
			SingeltonBase<SoundManager>.Instance.MuteMusic();
			SingeltonBase<AdsManager>.Instance.RequestForMopubAd();
			Debug.Log("Inside START OF lEVEL eXIT");
		}
		// This runs for every button carrying this script, so pauseGame is called once per such
		// button when the menu appears.
		GameObject.FindWithTag ("Manager").GetComponent<PauseResume> ().pauseGame ();	

	}
	
	// The Event Handler for Button Events of Pause Menu Button
	public void BtnOnClick() {
		if (UserPrefs.isMusic) {
			SingeltonBase<SoundManager>.Instance.UnMuteMusic();
		}
		// Resume and Cancel share one path: resume, remove the menu, free assets and switch back
		// to the GAMEPLAY state with a click sound.
		if (name.Equals ("btn_Resume") || name.Equals ("btn_Cancel")) {
			manager.GetComponent<PauseResume>().resumeGame();
			Destroy(GameObject.FindWithTag("LevelExit"));
			Resources.UnloadUnusedAssets();
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.GAMEPLAY);
		}
		if (name.Equals ("btn_Restart")) {
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
			manager.GetComponent<PauseResume>().resumeGame();
			SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();
			Destroy(GameObject.FindWithTag("LevelExit"));
			Resources.UnloadUnusedAssets();
			// The HUD's EventHandler is stopped and Variables reset so in-level state is cleared
			// before the scene is reloaded.
			GameObject.FindWithTag("Hud").GetComponent<EventHandler>().StopEverything();
			Variables.Reset();
			// Episodes 1, 2 and 3 all reload the same scene; any other episode number loads
			// nothing, leaving the menu gone and play resumed in place.
			switch (UserPrefs.currentEpisode) {
			case 1: Application.LoadLevelAsync ("PoliceDog_Sim");
				break;
			case 2: Application.LoadLevelAsync ("PoliceDog_Sim");
				break;
			case 3: Application.LoadLevelAsync ("PoliceDog_Sim");
				break;
			default: 
				break;
			}
		}
		if (name.Equals ("btn_Home")) {
			manager.GetComponent<PauseResume>().resumeGame();
			SingeltonBase<AdsManager>.Instance.ShowMopubAdOnLevelEnd();
			Destroy(GameObject.FindWithTag("LevelExit"));
			Debug.Log("inside Home Button");
			// The sound state is set to NONE before the menu scene is requested, then set to
			// MAINMENU with a click sound afterwards.
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.NONE);
			Variables.Reset();
			GameObject.FindWithTag("Hud").GetComponent<EventHandler>().StopEverything();
			Resources.UnloadUnusedAssets();
			Application.LoadLevel("MenuScene");
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
		}
	}
}
