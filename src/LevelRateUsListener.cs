/*
 * Handles the rate-us prompt buttons, branching on the clicked button's name. Never, Later and
 * Cancel log an analytics design event and destroy the RateUs-tagged prompt; Never also records
 * the refusal in Variables and UserPrefs. Review and star buttons schedule RateUs half a second
 * later, which opens the store page for the build type, saves preferences and removes the prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelRateUsListener : MonoBehaviour {

	private GameObject starsPanel;

	// Use this for initialization
	void Start () {
		starsPanel = GameObject.FindWithTag("StarsPanel");
		if(gameObject.name.Equals("btn_Never")) {
			SingeltonBase<SubMenuManager>.Instance.EnableBackground();
		}
	}
	
	// The Event Handler for Button Events of the Rate Us Menu
	public void BtnOnClick() {
		if (name.Equals ("btn_Never")) {
			SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Never");
			Destroy(GameObject.FindWithTag("RateUs"));
			Variables.neverRateUs = true;
			UserPrefs.isRatesUS = true;
		} else if (name.Equals ("btn_Later")) {
			SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Later");
			Destroy(GameObject.FindWithTag("RateUs"));
		} else if (name.Equals ("btn_Cancel")) {
			SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Cancel");
			Destroy(GameObject.FindWithTag("RateUs"));
		} else if (name.Equals ("btn_Review")) {
			// Invoke looks the method up by name, so RateUs must keep exactly this name.
			Invoke("RateUs", 0.5f);
			Variables.neverRateUs = true;
		} else {
			string _sName = name;
			// The star count is the last character of the button name as a digit, so a name ending
			// in 4 turns on Image1 through Image4; a non-digit gives -1 and no stars are set.
			int _n = (int)char.GetNumericValue(_sName[_sName.Length - 1]);
			for(int _i=1; _i<=_n; _i++){
				string _sImageName = "Image" + _i.ToString();
				starsPanel.transform.Find(_sImageName).gameObject.GetComponent<Toggle>().isOn = true;
			}
			Invoke("RateUs", 0.5f);
			Variables.neverRateUs = true;
		}
	}
	
	private void RateUs() {
		SingeltonBase<GAManager>.Instance.LogDesignEvent("RateUS:Rate");
		// The Amazon flag picks which store link scheme is opened.
		if (UserPrefs.isAmazonBuild) {
			Application.OpenURL("amzn://apps/android?p=com.brilaro.policedog.simulator3d"); 
		} else {
			Application.OpenURL("market://details?id=com.brilaro.policedog.simulator3d"); 
		}
		UserPrefs.isRatesUS = true;
		UserPrefs.Save();
		Destroy(GameObject.FindWithTag("RateUs"));
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Opens the store page directly, without logging, saving or closing the prompt.
	/// </summary>
	void sendRateUsCall()
	{
		Debug.Log("sendRateUsCall");
		Application.OpenURL("market://details?id=com.brilaro.policedog.simulator3d"); 
	}
}
