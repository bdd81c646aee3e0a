using UnityEngine;
using UnityEngine.UI;

public class LevelThankyouListener : MonoBehaviour {

	public GameObject CoinsReward;
	public GameObject GemsReward;

	// Use this for initialization
	void Start () {
		// Only the close button fills in the purchase label, so 500 coins reads "500 Coins".
		if(gameObject.name.Equals("btn_Close")) {
			CoinsReward = GameObject.FindWithTag("lbl_CoinsPurchaseDescription");
			CoinsReward.GetComponent<Text>().text = Variables.currentPackageCoins.ToString () + " Coins";
			SingeltonBase<SubMenuManager>.Instance.EnableBackground();
		}
	}	
			
	// The Event Handler for Button Events of the Thank You Menu
	public void BtnOnClick() {
		if (name.Equals ("btn_Close")) {
			Destroy(GameObject.FindWithTag("LevelThankyou"));
			Resources.UnloadUnusedAssets();
		}		
	}
}
