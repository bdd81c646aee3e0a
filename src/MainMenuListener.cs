/*
 * Runs the main menu. One script sits on several objects, and Start and BtnOnClick branch on the
 * object's name. The logo and the play button pulse in Invoke loops that reschedule themselves.
 * The play button also counts returns from the pause menu and enters the rate-us state on every
 * second one. Clicks log an analytics event and then change game state, move to the next menu,
 * open an external page or show more games.
 */
using UnityEngine;

public class MainMenuListener : MonoBehaviour
{

    GameObject[] lionsArray;

    PlayerSelectionCamera moveCamera;

    static bool isDisable =false;

    // Use this for initialization
    void Start()
    {
        if (gameObject.name.Equals("logo"))
        {
            // The logo starts pulsing 1.5 s after load, and the play button after 3 s.
            Invoke("PunchLogo", 1.5f);
        }

        if (gameObject.name.Equals("btn_PlayMM"))
        {
            Invoke("PunchPlay", 3f);
            if (SingeltonBase<GameManager>.Instance.GetPreviousGameState().Equals(GameManager.GameState.PAUSEMENU))
            {
                
                // The count is kept on Variables rather than on this component, so it carries
                // across menu instances. The first return from pause makes it 1 and nothing
                // happens. The second makes it 2, switches to RATEUS and resets it to 0.
                Variables.rateCount ++;
                if (Variables.rateCount >= 2)
                {
                    SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.RATEUS);
                    Variables.rateCount = 0;
                }
            }
        }
        if (gameObject.name == "btn_MoreGames")
        {
	
        }
        


    }

    /// <summary>
    /// Reschedules itself every 3 s, the same length as the punch, so the logo pulses without a gap
    /// until the object is destroyed. Each cycle requests the menu sound state again.
    /// </summary>
    void PunchLogo()
    {
        
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.MAINMENUSOUND);
        
        Invoke("PunchLogo", 3f);

        iTween.PunchScale(gameObject, new Vector3(0.8f, 0.8f, 0.8f), 3f);
    }

    /// <summary>
    /// Same loop as PunchLogo, applied to the play button.
    /// </summary>
    void PunchPlay()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.MAINMENUSOUND);

        Invoke("PunchPlay", 3f);

        iTween.PunchScale(gameObject, new Vector3(0.8f, 0.8f, 0.8f), 3f);
    }
    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Dispatches on this object's name. An object matching none of the five button names does
    /// nothing.
    /// </summary>
    public void BtnOnClick()
    {
        if (gameObject.name.Equals("btn_PlayMM"))
        {
            long tokenCount = 76471628L;

            SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Play");

            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.VEHICLESELECTIONMENU);

            SingeltonBase<MenuManager>.Instance.SwitchNextMenu();

        }
        else if (gameObject.name.Equals("btn_Settings"))
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Settings");
            ShowSettingMenu();
        }
        else if (gameObject.name.Equals("btn_Facebook"))
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("Mainmenu");
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Facebook");
            ShowFacebook();
        }
        else if (gameObject.name.Equals("btn_Twitter"))
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:Twitter");
            ShowTwitter();
        }
        else if (gameObject.name.Equals("btn_MoreGames"))
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("MainMenu:MoreGames");
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            MoreGames();
        }
    }

    private void PlayRoar()
    {
    }

    public void ShowFacebook()
    {
        // The flag is set before the page opens, so it is recorded whether or not a browser
        // appears.
        UserPrefs.isFbFan = true;
		 Application.OpenURL("http://www.facebook.com/YOUR_FACEBOOK_PAGE_ID");
    }

    public void ShowTwitter()
    {
        UserPrefs.isTwitterAnnouncer = true;
        Application.OpenURL("http://www.twitter.com/Brilaro");
    }

    public void ShowSettingMenu()
    {
        // Click sound and settings state are passed together in one ChangeState call.
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELSETTINGS);
    }
    public void MoreGames()
    {
        
        // Builds flagged for the Amazon store open the store app's own listing. All other builds
        // use AdsManager's more-games display.
        if (UserPrefs.isAmazonBuild)
        {
            Application.OpenURL("amzn://apps/android?s=com.brilaro");
        }
        else
        {
            SingeltonBase<AdsManager>.Instance.PlayHavenOnMoreGames();
        
        }
    }

    public void DisableSignInButton()
    {
        // Acts only when the user is signed in with Google and only on the more-games button. Any
        // other object is left as it is.
        if (UserPrefs.isGoogleSignedIn && gameObject.name.Equals("btn_MoreGames"))
        {
            gameObject.SetActive(false);
        }
 
    }

    internal static void InitializeLabels()
    {

    }
}
