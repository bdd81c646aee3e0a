/*
 * Runs the settings menu, where each toggle button flips a persisted UserPrefs flag, swaps its
 * icon sprite and, for sound and music, tells GameManager to mute or unmute. Start caches the
 * buttons by tag and gets a ReferenceScript that supplies sprites by name. Only on the Cancel
 * button does Start enable the background and sync the sound and music icons with the saved
 * preferences. Close destroys the settings object and restores GameManager's previous state. The
 * GDPR handlers show one of two popups according to the stored consent and record accept or
 * decline.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSettingsListener : MonoBehaviour {

	private GameObject btnMusic;
	private GameObject btnSound;
	private GameObject btnRecord;
	private ReferenceScript references;
    public GameObject GDPRPopup1;
    public GameObject GDPRPopup2;

    void Start()
    {
        btnMusic = GameObject.FindWithTag("btnMusic");
        btnSound = GameObject.FindWithTag("btnSound");
        btnRecord = GameObject.FindWithTag("btnRecord");
        // When no Referrer-tagged object exists, one is instantiated from the Resources prefab of
        // that name; otherwise the existing one's ReferenceScript is reused.
        if (GameObject.FindWithTag("Referrer") == null)
        {
            GameObject g = (GameObject)Instantiate(Resources.Load("Referrer"));
            references = g.GetComponent<ReferenceScript>();
        }
        else
        {
            references = GameObject.FindWithTag("Referrer").GetComponent<ReferenceScript>();
        }
        // Only the Cancel instance syncs the icons, so they are set once per menu opening rather
        // than by every button.
        if (gameObject.name.Equals("btn_Cancel"))
        {
            SingeltonBase<SubMenuManager>.Instance.EnableBackground();
            if (!UserPrefs.isSound)
            {
                btnSound.GetComponent<Image>().sprite = references.GetSprite("sound-off");
            }
            else
            {
                btnSound.GetComponent<Image>().sprite = references.GetSprite("sound-on");
            }
            if (!UserPrefs.isMusic)
            {
                btnMusic.GetComponent<Image>().sprite = references.GetSprite("music-off");
            }
            else
            {
                btnMusic.GetComponent<Image>().sprite = references.GetSprite("music-on");
            }
        }
    }

	// The Event Handler for Button Events of the Settings Menu
	public void BtnOnClick() {
		// Each toggle plays the click sound before flipping its setting.
		if (name.Equals ("SoundToggle")) {
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
			SetSound();
		}
		if (name.Equals ("MusicToggle")) {
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
			SetMusic();
		}
		if (name.Equals ("RecordingToggle")) {
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
			SetRecording();
		}
		if (name.Equals ("btn_Cancel")) {
			Close();
		}
	}
	
	// Event Handler for settings button Sound
	public void SetSound() {
		// A true flag becomes false with the off sprite and MUTESOUND, and the reverse for false;
		// Save persists the change immediately.
		if (UserPrefs.isSound) {
			UserPrefs.isSound = false;
            Sprite s = references.GetSprite("sound-off");
            btnSound.GetComponent<Image>().sprite = s;
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.MUTESOUND);
		} else {
			UserPrefs.isSound = true;
            Sprite s = references.GetSprite("sound-on");
            btnSound.GetComponent<Image>().sprite = s;
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.UNMUTESOUND);
		}
		UserPrefs.Save ();
	}
	
	// Event Handler for settings button Music
	public void SetMusic() {
		// Music follows the same flip pattern as sound, using the music sprites and the MUTEMUSIC
		// and UNMUTEMUSIC states.
		if (UserPrefs.isMusic) {
			UserPrefs.isMusic = false;
            btnMusic.GetComponent<Image>().sprite = references.GetSprite("music-off");
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.MUTEMUSIC);
		} else {
			UserPrefs.isMusic = true;
            btnMusic.GetComponent<Image>().sprite = references.GetSprite("music-on");
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.UNMUTEMUSIC);
		}
		UserPrefs.Save ();
	}

	// Event Handler for Event Recording
	public void SetRecording() {
		// The record button is looked up again if Start found none, since FindWithTag only returns
		// active objects.
		if(btnRecord == null){
            btnRecord = GameObject.FindWithTag("btnRecord");
		}
		// Recording changes only the flag and sprite; no GameManager state is changed.
		if (UserPrefs.recordEnabled) {
			UserPrefs.recordEnabled = false;
            btnRecord.GetComponent<Image>().sprite = references.GetSprite("GR-off");
		} else {
			UserPrefs.recordEnabled = true;
            btnRecord.GetComponent<Image>().sprite = references.GetSprite("GR-on");
		}
		UserPrefs.Save ();
	}
	
	// Event Handler for close button
	public void Close() {
		Destroy (GameObject.FindWithTag ("LevelSettings"));
		Resources.UnloadUnusedAssets();
		// GameManager supplies the state that was active before this menu opened, so closing
		// returns there with a click sound.
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState());
	}

	// Event Handler for opening the privacy policy
	public void PrivacyPolicy() {
		Application.OpenURL("http://www.brilaro.com/privacy");
	}

    public void OnClickGDPR()
    {
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Settings:Show GDPRConsent");
        // Popup1 is shown when consent was already given and Popup2 otherwise; the other one is
        // hidden first so only one is visible.
        if (SingeltonClass<GDPRManager>.Instance.userConsentResponse)
        {
            GDPRPopup2.SetActive(false);
            GDPRPopup1.SetActive(true);
        }
        else
        {
            GDPRPopup1.SetActive(false);
            GDPRPopup2.SetActive(true);
        }
    }

    public void OnGDPRAcceptPressed()
    {
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Settings:GDPRConsent:Accepted");
        // Accept and decline both persist the choice via SaveInPlayerPrefs and then hide both
        // popups.
        SingeltonClass<GDPRManager>.Instance.userConsentResponse = true;
        SingeltonClass<GDPRManager>.Instance.SaveInPlayerPrefs();
        Debug.Log("GDPR >> UserConsentResponse On Accept:" + SingeltonClass<GDPRManager>.Instance.userConsentResponse);
        GDPRPopup1.SetActive(false);
        GDPRPopup2.SetActive(false);
    }

    public void OnGDPRDeclinePressed()
    {
        SingeltonBase<GAManager>.Instance.LogDesignEvent("Settings:GDPRConsent:Declined");
        SingeltonClass<GDPRManager>.Instance.userConsentResponse = false;
        SingeltonClass<GDPRManager>.Instance.SaveInPlayerPrefs();
        Debug.Log("GDPR >> UserConsentResponse On Decline:" + SingeltonClass<GDPRManager>.Instance.userConsentResponse);
        GDPRPopup1.SetActive(false);
        GDPRPopup2.SetActive(false);
    }
}
