/*
 * Runs the star buttons of a rating prompt. A click fills stars up to the one pressed, marks
 * rating as done and saves. After half a second RateUs logs the rating and opens the store page.
 * It then removes the prompt and moves GameManager to LEVELCOMPLETE.
 */
using UnityEngine;

public class RateUsContoller : MonoBehaviour {

	private GameObject filledStarsPanel;
	private GameObject emptyStarsPanel;

	// Use this for initialization
	void Start () {
		filledStarsPanel = GameObject.Find("FilledStars");
		emptyStarsPanel = GameObject.Find("EmptyStars");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void BtnOnClick() {
		string _sName = name;
		// A name ending in 3 activates Image1 to Image3 in the filled panel and hides the same
		// three in the empty panel; a non-digit ending gives -1 and changes nothing.
		int _n = (int)char.GetNumericValue(_sName[_sName.Length - 1]);
		for(int _i=1; _i<=_n; _i++){
			string _sImageName = "Image" + _i.ToString();
			filledStarsPanel.transform.Find(_sImageName).gameObject.SetActive(true);
		}

		for(int _i=1; _i<=_n; _i++){
			string _sImageName = "Image" + _i.ToString();
			emptyStarsPanel.transform.Find(_sImageName).gameObject.SetActive(false);
		}
		
		Invoke("RateUs", 0.5f);
		Variables.neverRateUs = true;
		// Saving here stores the flag, since RateUs sets it again but does not call Save.
		UserPrefs.isRatesUS = true;
		UserPrefs.Save ();
	}

	private void RateUs() {
		SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Rate");
		if (UserPrefs.isAmazonBuild) {
			Application.OpenURL("amzn://apps/android?p=com.brilaro.policedog.simulator3d"); 
		} else {
			Application.OpenURL("market://details?id=com.brilaro.policedog.simulator3d"); 
		}
		UserPrefs.isRatesUS = true;
		Destroy(GameObject.FindWithTag("RateUs"));
		Resources.UnloadUnusedAssets();
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELCOMPLETE);
	}
	
	void sendRateUsCall()
	{
		Debug.Log("sendRateUsCall");
		Application.OpenURL("market://details?id=com.brilaro.policedog.simulator3d"); 
	}
}
