/*
 * Drives the player-selection menu: one copy of this handler sits on the menu canvas and on each
 * of its buttons, and each copy's Start looks at its own GameObject name or tag to decide which
 * scene references to cache. The canvas copy parks every model under MenuDogs off-screen and shows
 * only the saved one. The next and previous copies change either the dog index or an accessory
 * index, chosen by whichever category toggle is on. They write that choice into UserPrefs and then
 * ask the btn_Buy copy to recompute its price labels. The buy flow runs from btn_Buy to a BuyPopup
 * and then btn_Yes, and either spends coins and gems or requests a purchase package. Copies share
 * state only through UserPrefs and Variables, so each handler reloads its indices from UserPrefs
 * before using them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class SelectionMenuHandler : MonoBehaviour {
	/// <summary>
	/// Dog models, indexed by dog number in the same child order as the MenuDogs object; filled by
	/// Start on the canvas copy and on the prev, next, rem_acc and category-toggle copies.
	/// </summary>
	private GameObject[] cats;
	/// <summary>
	/// camPos is where the selected model is placed in view; farPos is where the other models are
	/// parked, away from the camera.
	/// </summary>
	private Vector3 camPos;
	private Vector3 farPos;

	//Variables used for animation of buttons
	private GameObject btn_Cat;
	private GameObject btn_Hat;
	private GameObject btn_Glasses;
	private GameObject btn_Shoes;
	private GameObject btn_Buy;
	private GameObject btn_Play;
	private GameObject currSelected;

	//Cat attributes variables
	public GameObject attack_fill;
	public GameObject speed_fill;
	public GameObject jump_fill;
	public GameObject img_Catname;

    public GameObject next;
    public GameObject prev;
    

	/// <summary>
	/// Copies of the selection read back from UserPrefs at the start of each handler, because every
	/// button has its own handler and these fields are never shared between copies. An accessory
	/// value of -1 means none is worn.
	/// </summary>
	private int currCat;
	private int currHat = -1;
	private int currShoes = -1;
	private int currGlasses = -1;

	/// <summary>
	/// Supplies name sprites for UpdateStats; set in Start from the scene, or from a newly
	/// instantiated prefab if the scene has none.
	/// </summary>
	private ReferenceScript referrer;
	/// <summary>
	/// Price display parts under btn_Buy, filled only by GetReferences: a coins-and-gems pair shown
	/// together, plus separate coins-only and gems-only displays, each with a Text in its first
	/// child.
	/// </summary>
	private CanvasGroup coinsCG;
	private CanvasGroup gemsCG;
	private CanvasGroup coinsAloneCG;
	private CanvasGroup gemsAloneCG;
	private GameObject coinsLbl;
	private GameObject gemsLbl;
	private GameObject coinsAloneLbl;
	private GameObject gemsAloneLbl;
    private CanvasGroup btn_PlayCG;
    private CanvasGroup btn_BuyCG;

	// Use this for initialization
	void Awake () {
		//Load data
		UserPrefs.Load ();
	}

	/// <summary>
	/// Punches the four category buttons one after another, 7 seconds apart, so one round takes
	/// about 21 seconds plus the 2-second punch.
	/// </summary>
	IEnumerator AnimateButtons() {
		iTween.PunchScale(btn_Cat, new Vector3(1.3f,1.3f,1.3f),2.0f);
		yield return new WaitForSeconds(7);
		iTween.PunchScale(btn_Hat, new Vector3(1.3f,1.3f,1.3f),2.0f);
		yield return new WaitForSeconds(7);
		iTween.PunchScale(btn_Glasses, new Vector3(1.3f,1.3f,1.3f),2.0f);
		yield return new WaitForSeconds(7);
		iTween.PunchScale(btn_Shoes, new Vector3(1.3f,1.3f,1.3f),2.0f);
		yield return null;
	}

	/// <summary>
	/// Schedules the next round before starting this one, so the animation repeats every 29 seconds
	/// for as long as this object exists.
	/// </summary>
	void StartAnimating() {
		Invoke ("StartAnimating", 29.0f);
		StartCoroutine ("AnimateButtons");
	}

	// Use this for initialization
	void Start () {
	    
		// A Referrer is reused if one is tagged in the scene; otherwise the prefab of that name is
		// loaded from Resources and instantiated.
		if (GameObject.FindWithTag ("Referrer") == null) {
			//No referer in scene, load it from the resources folder
			GameObject temp = (GameObject)Resources.Load ("Referrer") as GameObject;
			GameObject newRef = Instantiate (temp) as GameObject;
			referrer = newRef.GetComponent<ReferenceScript> ();
		} else {
			//Referrer in scene don't initialize new one, get the one from the scene
			referrer = GameObject.FindWithTag ("Referrer").GetComponent<ReferenceScript> ();
		}

		// Only the btn_Cat copy runs the attention animation, so several copies do not animate the
		// same buttons.
		if (name.Equals ("btn_Cat")) {
			Invoke("StartAnimating", 1.0f);
		}

		// Canvas copy: renders the menu in world space through the main camera so that it can sit
		// alongside the 3D dog models.
		if (gameObject.tag.Equals ("PlayerSelectionMenu")) {
			Canvas playerSelectionCanvas = gameObject.GetComponent<Canvas>();
			playerSelectionCanvas.renderMode = RenderMode.WorldSpace;
			playerSelectionCanvas.worldCamera = Camera.main;

			btn_Shoes = GameObject.Find ("btn_Shoes");
			btn_Play = GameObject.Find ("btn_Play");
			btn_PlayCG = btn_Play.GetComponent<CanvasGroup>();
			btn_Buy = GameObject.Find ("btn_Buy");
			btn_BuyCG = btn_Buy.GetComponent<CanvasGroup>();

			//Set cats
			if (UserPrefs.catData == null) {
				//Just to be safe
				InitailizeCats();
			}

			currCat = UserPrefs.playerID;

			//Asset for player wear
			camPos = new Vector3(0.0f, 0.35f, 1.8f);
			farPos = new Vector3(100.0f, 100.0f, 100.0f);

            // Each of the first totalCats children of MenuDogs is taken as a dog model and parked
            // at farPos, so only the saved dog is visible afterwards.
            GameObject temp = GameObject.Find("MenuDogs");
			cats = new GameObject[Variables.totalCats];

			//Get cat assets
			for (int i=0; i<Variables.totalCats; i++) {
				cats [i] = temp.transform.GetChild (i).gameObject;
				cats[i].transform.position = farPos;
			}

			//Move current cat to visible position
			if (currCat != 0) {
				cats[currCat].transform.position = camPos;
			} else {
				cats [0].transform.position = camPos;
			}

			//Update current cat stats
			UpdateStats();

			//Update currency labels
			UpdateCurrencyLabels();

            // Arrows are set from the saved dog: next is hidden on the last dog and prev on the
            // first. With totalCats 4, playerID 3 hides next and shows prev.
            if (currCat == Variables.totalCats - 1) {
                next.GetComponent<CanvasGroup>().alpha = 0.0f;
                next.GetComponent<CanvasGroup>().interactable = false;
                next.GetComponent<CanvasGroup>().blocksRaycasts = false;
            }

            if (currCat < Variables.totalCats - 1) {
                next.GetComponent<CanvasGroup>().alpha = 1.0f;
                next.GetComponent<CanvasGroup>().interactable = true;
                next.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }

            if (currCat == 0) {
                prev.GetComponent<CanvasGroup>().alpha = 0.0f;
                prev.GetComponent<CanvasGroup>().interactable = false;
                prev.GetComponent<CanvasGroup>().blocksRaycasts = false;
            }

            if (currCat > 0) {
                prev.GetComponent<CanvasGroup>().alpha = 1.0f;
                prev.GetComponent<CanvasGroup>().interactable = true;
                prev.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
		}
        //Added code for removing accessories to drop down
        if (name.Equals("prev") || name.Equals("next") || name.Equals("rem_acc") || name.Equals ("btn_Cat") || name.Equals ("btn_Hat") || name.Equals ("btn_Glasses") || name.Equals ("btn_Shoes") || name.Equals("btn_No") || name.Equals("btn_Cancel")) {
            btn_Cat = GameObject.Find ("btn_Cat");
			btn_Hat = GameObject.Find ("btn_Hat");
			btn_Glasses = GameObject.Find ("btn_Glasses");
			btn_Shoes = GameObject.Find ("btn_Shoes");

            GameObject temp = GameObject.Find("MenuDogs");
			cats = new GameObject[Variables.totalCats];
			
			//Get cat assets
			for (int i=0; i<Variables.totalCats; i++) {
				cats [i] = temp.transform.GetChild (i).gameObject;
			}

			camPos = new Vector3(0.0f, 0.35f, 1.8f);
			farPos = new Vector3(100.0f, 100.0f, 100.0f);
            
			btn_Play = GameObject.Find ("btn_Play");
			btn_PlayCG = btn_Play.GetComponent<CanvasGroup>();
			btn_Buy = GameObject.Find ("btn_Buy");
			btn_BuyCG = btn_Buy.GetComponent<CanvasGroup>();

            
		}
		// The btn_Buy and btn_Yes copies compute the price labels as soon as the menu opens, so
		// the buy button matches the saved selection.
		if(name.Equals("btn_Buy") || name.Equals("btn_Yes")) {
			btn_Cat = GameObject.Find ("btn_Cat");
			btn_Hat = GameObject.Find ("btn_Hat");
			btn_Glasses = GameObject.Find ("btn_Glasses");
			btn_Shoes = GameObject.Find ("btn_Shoes");

			UpdateBuyLabels ();
		}
		if (name.Equals ("btn_Play")) {
			btn_Cat = GameObject.Find ("btn_Cat");
			btn_Hat = GameObject.Find ("btn_Hat");
			btn_Glasses = GameObject.Find ("btn_Glasses");
			btn_Shoes = GameObject.Find ("btn_Shoes");
			
			btn_Play = GameObject.Find ("btn_Play");
			btn_PlayCG = btn_Play.GetComponent<CanvasGroup>();
			btn_Buy = GameObject.Find ("btn_Buy");
			btn_BuyCG = btn_Buy.GetComponent<CanvasGroup>();
		}
	}

    /// <summary>
    /// Assumes btn_Buy has at least four children in the order paired coins, paired gems, coins
    /// alone, gems alone, and that each child's first child holds the Text.
    /// </summary>
    void GetReferences() {
        btn_Play = GameObject.Find("btn_Play");
        btn_PlayCG = btn_Play.GetComponent<CanvasGroup>();
		btn_Buy = GameObject.Find ("btn_Buy");
		btn_BuyCG = btn_Buy.GetComponent<CanvasGroup>();
		
		GameObject temp = btn_Buy.transform.GetChild (0).gameObject;
		coinsCG = temp.GetComponent<CanvasGroup> ();
		coinsLbl = temp.transform.GetChild (0).gameObject;

        temp = btn_Buy.transform.GetChild (1).gameObject;
        gemsCG = temp.GetComponent<CanvasGroup> ();
		gemsLbl = temp.transform.GetChild (0).gameObject;

		temp = btn_Buy.transform.GetChild (2).gameObject;
		coinsAloneCG = temp.GetComponent<CanvasGroup> ();
		coinsAloneLbl = temp.transform.GetChild (0).gameObject;
        
		temp = btn_Buy.transform.GetChild (3).gameObject;
		gemsAloneCG = temp.GetComponent<CanvasGroup> ();
		gemsAloneLbl = temp.transform.GetChild (0).gameObject;
    }

    /// <summary>
    /// Writes the player's coin and gem totals into the labels found by tag; it is called again
    /// after any purchase so the figures stay current.
    /// </summary>
    void UpdateCurrencyLabels() {
		GameObject.FindWithTag ("lbl_CoinsSelectionMenu").GetComponent<Text> ().text = UserPrefs.totalCoins.ToString ();
		GameObject.FindWithTag ("lbl_GemsSelectionMenu").GetComponent<Text> ().text = UserPrefs.totalGems.ToString ();
	}

	/// <summary>
	/// One click handler is shared by every button, and the branch is picked by the name of the
	/// GameObject this copy is on.
	/// </summary>
	public void BtnOnClick() {
		if (this.name.Equals ("btn_Back")) {
			//Destroy buy popup if active
			GameObject buyPopup = GameObject.FindWithTag("BuyPopup");
			if (buyPopup != null) {
				Destroy(buyPopup);
			}

			//Save data
			UserPrefs.Save();
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.NONE);
			SingeltonBase<MenuManager>.Instance.SwitchPreviousMenu();
		} else if (this.name.Equals("btn_Store")) {
			SingeltonBase<GAManager> .Instance.LogDesignEvent ("PlayerSelection:Store");
			// The whole selection menu is destroyed before switching to the store, and then unused
			// assets are released.
			Destroy(GameObject.FindWithTag("PlayerSelectionMenu"));
			Resources.UnloadUnusedAssets();
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
		} else if (this.name.Equals("btn_Twitter")) {
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
			SingeltonBase<GAManager> .Instance.LogDesignEvent ("PlayerSelectionTwitter:Twitter");
			ShowTwitter();
		} else if (this.name.Equals ("rem_acc")) {
            //Code added to remove accessories button
			prev = GameObject.Find("prev");
			next = GameObject.Find("next");
			// After the reset the accessory index is -1, the first position, so prev is hidden and
			// next shown unless the dog category is selected; the dog category keeps its own arrows.
			btn_Cat = GameObject.Find("btn_Cat");
			
			Toggle c_toggle = null;
			if (btn_Cat != null) {
				c_toggle = btn_Cat.GetComponent<Toggle> ();
			}
			
			if (c_toggle != null && prev != null) {
				if (!c_toggle.isOn) {
					prev.GetComponent<CanvasGroup>().alpha = 0.0f;
					prev.GetComponent<CanvasGroup>().interactable = false;
					prev.GetComponent<CanvasGroup>().blocksRaycasts = false;
					next.GetComponent<CanvasGroup>().alpha = 1.0f;
					next.GetComponent<CanvasGroup>().interactable = true;
					next.GetComponent<CanvasGroup>().blocksRaycasts = true;
				}
			}
            
			// Reset clears the accessories of the dog saved in playerID. UpdateBuyLabels is called
			// on this copy and gets the buy-button parts it needs through GetReferences.
			currCat = UserPrefs.playerID;

			Reset ();

			//Save data
			UserPrefs.Save ();
            UpdateBuyLabels();
        } else if (this.name.Equals("btn_Play")) {
			//Leads to scene selection menu
            UserPrefs.currentEpisode = 1;
			UserPrefs.Save();
			SingeltonBase<GAManager> .Instance.LogDesignEvent ("PlayerSelection:Play");
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
			SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
		} else if (this.name.Equals ("btn_Buy")) {
			// A second click does nothing while a popup is open. Otherwise SetBtnActive either
			// starts play at once or opens the popup, and the menu's controls are then locked.
			if (GameObject.FindWithTag ("BuyPopup") == null) {
				//Disable all buttons from player selection until popup gets completed
				//Set buy popup active
				SetBtnActive ();
				BtnController(false);
			}
		} else if (this.name.Equals ("btn_Yes")) {
			//Enable call to action buttons
			BtnController(true);
			Destroy (GameObject.FindWithTag ("BuyPopup"));
			BuyHelper();
		} else if (this.name.Equals ("btn_Cancel") || this.name.Equals ("btn_No")) {
			//Enable call to action buttons
            Destroy (GameObject.FindWithTag ("BuyPopup"));
			Resources.UnloadUnusedAssets();
            BtnController(true);
		}
	}

	/// <summary>
	/// Turns input on or off for every control of the menu except the popup's own buttons. Each
	/// object is looked up by name each time, so all of them must exist and be active when this
	/// runs.
	/// </summary>
	private void BtnController(bool state) {
		GameObject.Find("btn_Buy").GetComponent<CanvasGroup> ().blocksRaycasts = state;
		GameObject.Find("btn_Play").GetComponent<CanvasGroup> ().blocksRaycasts = state;
		GameObject.Find("btn_Cat").GetComponent<Toggle> ().interactable = state;
		GameObject.Find("btn_Hat").GetComponent<Toggle> ().interactable = state;
		GameObject.Find("btn_Glasses").GetComponent<Toggle> ().interactable = state;
		GameObject.Find("btn_Shoes").GetComponent<Toggle> ().interactable = state;
        GameObject.Find("prev").GetComponent<CanvasGroup> ().blocksRaycasts = state;
        GameObject.Find("next").GetComponent<CanvasGroup> ().blocksRaycasts = state;
		GameObject.Find("rem_acc").GetComponent<CanvasGroup> ().blocksRaycasts = state;
		GameObject.Find("btn_Store").GetComponent<CanvasGroup> ().blocksRaycasts = state;
		GameObject.Find("btn_Back").GetComponent<CanvasGroup> ().blocksRaycasts = state;
		GameObject.Find("btn_Back").GetComponent<CanvasGroup> ().interactable = state;
	}

	/// <summary>
	/// Moves on to the next menu with no reset of the episode and no save; the callers save first
	/// when they need to.
	/// </summary>
	private void StartGamePlay() {
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
		SingeltonBase<GAManager> .Instance.LogDesignEvent ("PlayerSelection:Play");
		SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
	}

	/// <summary>
	/// Advances the dog or the accessory of the category whose toggle is on. Indices are reloaded
	/// from UserPrefs first, because another button's handler may have changed them, for example
	/// rem_acc resetting them to -1.
	/// </summary>
	public void OnNextClick() {
		currCat = UserPrefs.playerID;
		currHat = UserPrefs.catData[currCat].currHat;
		currGlasses = UserPrefs.catData[currCat].currGlasses;
		currShoes = UserPrefs.catData[currCat].currShoes;

		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);

		// Dog category: the shown model is parked at farPos and the next one is moved to camPos
		// only if one exists. With totalCats 4, going from 2 to 3 hides next.
		if (btn_Cat.GetComponent<Toggle>().isOn) {
			Variables.currSelectionIndex = 0;

			if (currCat < Variables.totalCats-1) {
				//Move current cat far away
				cats[currCat].transform.position = farPos;

				//Increment index
				currCat++;

				//Update current selection
				UserPrefs.playerID = currCat;

				//Move cool cat to visible position
				cats[currCat].transform.position = camPos;

				//Update current cat stats
				UpdateStats();
			}

			if (currCat == Variables.totalCats-1) {
				next.GetComponent<CanvasGroup>().alpha = 0.0f;
				next.GetComponent<CanvasGroup>().interactable = false;
				next.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

			if (currCat > 0) {
				prev.GetComponent<CanvasGroup>().alpha = 1.0f;
                prev.GetComponent<CanvasGroup>().interactable = true;
                prev.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}
		} else if (btn_Hat.GetComponent<Toggle>().isOn) {
			Variables.currSelectionIndex = 1;

			// Accessories run from -1 (none) to total-1. With totalHats 3, currHat 1 becomes 2,
			// which hides next, and prev shows because the index is above -1.
			if (currHat < Variables.totalHats-1) {
				//Increment index
				currHat++;

				//Update current selection
				UserPrefs.catData[currCat].currHat = currHat;
			}

			if (currHat == Variables.totalHats-1) {
				next.GetComponent<CanvasGroup>().alpha = 0.0f;
				next.GetComponent<CanvasGroup>().interactable = false;
				next.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

			if (currHat > -1) {
				prev.GetComponent<CanvasGroup>().alpha = 1.0f;
				prev.GetComponent<CanvasGroup>().interactable = true;
                prev.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

		} else if (btn_Glasses.GetComponent<Toggle>().isOn) {
			Variables.currSelectionIndex = 2;

			if (currGlasses < Variables.totalGlasses-1) {
				//Increment index
				currGlasses++;
				
				//Update current selection
				UserPrefs.catData[currCat].currGlasses = currGlasses;
			}

			if (currGlasses == Variables.totalGlasses-1) {
				next.GetComponent<CanvasGroup>().alpha = 0.0f;
				next.GetComponent<CanvasGroup>().interactable = false;
				next.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

			if (currGlasses > -1) {
				prev.GetComponent<CanvasGroup>().alpha = 1.0f;
				prev.GetComponent<CanvasGroup>().interactable = true;
                prev.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

		} else if (btn_Shoes.GetComponent<Toggle>().isOn) {
			Variables.currSelectionIndex = 3;

			if (currShoes < Variables.totalShoes-1) {
				//Increment index
				currShoes++;
				
				//Update current selection
				UserPrefs.catData[currCat].currShoes = currShoes;
			}

			if (currShoes == Variables.totalShoes-1) {
				next.GetComponent<CanvasGroup>().alpha = 0.0f;
				next.GetComponent<CanvasGroup>().interactable = false;
				next.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

			if (currShoes > -1) {
				prev.GetComponent<CanvasGroup>().alpha = 1.0f;
				prev.GetComponent<CanvasGroup>().interactable = true;
                prev.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}
		}

		//Save data
		UserPrefs.Save ();

		//Update buy btn
		SetBuyActive ();
	}

	/// <summary>
	/// Mirror of OnNextClick: it steps the dog index down to 0, or the accessory index down to -1,
	/// and updates the arrows to match.
	/// </summary>
	public void OnPreviousClick() {
		currCat = UserPrefs.playerID;
		currHat = UserPrefs.catData[currCat].currHat;
		currGlasses = UserPrefs.catData[currCat].currGlasses;
		currShoes = UserPrefs.catData[currCat].currShoes;
		
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);

		if (btn_Cat.GetComponent<Toggle>().isOn) {
			Variables.currSelectionIndex = 0;
			
			// The dog index stops at 0; the model swap and the stat refresh happen only when the
			// index really changes.
			if (currCat > 0) {
				//Move current cat far away
				cats[currCat].transform.position = farPos;
				
				//Decrement index
				currCat--;
				
				//Update current selection
				UserPrefs.playerID = currCat;
				
				//Move cool cat to visible position
				cats[currCat].transform.position = camPos;

				//Update current cat stats
				UpdateStats();
			}

			if (currCat < Variables.totalCats-1) {
				next.GetComponent<CanvasGroup>().alpha = 1.0f;
				next.GetComponent<CanvasGroup>().interactable = true;
				next.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

			if (currCat == 0) {
				prev.GetComponent<CanvasGroup>().alpha = 0.0f;
				prev.GetComponent<CanvasGroup>().interactable = false;
				prev.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

		} else if (btn_Hat.GetComponent<Toggle>().isOn) {
			Variables.currSelectionIndex = 1;
			
			// Decrementing from 0 gives -1, which means no hat and hides prev. For example,
			// currHat 0 becomes -1.
			if (currHat > -1) {
				//Decrement index
				currHat--;
				
				//Update current selection
				UserPrefs.catData[currCat].currHat = currHat;
			}

			if (currHat < Variables.totalHats-1) {
				next.GetComponent<CanvasGroup>().alpha = 1.0f;
				next.GetComponent<CanvasGroup>().interactable = true;
				next.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

			if (currHat == -1) {
				prev.GetComponent<CanvasGroup>().alpha = 0.0f;
				prev.GetComponent<CanvasGroup>().interactable = false;
				prev.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

		} else if (btn_Glasses.GetComponent<Toggle>().isOn) {
			Variables.currSelectionIndex = 2;
			
			if (currGlasses > -1) {
				//Decrement index
				currGlasses--;
				
				//Update current selection
				UserPrefs.catData[currCat].currGlasses = currGlasses;
			}

			if (currGlasses < Variables.totalGlasses-1) {
				next.GetComponent<CanvasGroup>().alpha = 1.0f;
				next.GetComponent<CanvasGroup>().interactable = true;
				next.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

			if (currGlasses == -1) {
				prev.GetComponent<CanvasGroup>().alpha = 0.0f;
				prev.GetComponent<CanvasGroup>().interactable = false;
				prev.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

		} else if (btn_Shoes.GetComponent<Toggle>().isOn) {
			Variables.currSelectionIndex = 3;
			
			if (currShoes > -1) {
				//Decrement index
				currShoes--;
				
				//Update current selection
				UserPrefs.catData[currCat].currShoes = currShoes;
			}

			if (currShoes < Variables.totalShoes-1) {
				next.GetComponent<CanvasGroup>().alpha = 1.0f;
				next.GetComponent<CanvasGroup>().interactable = true;
				next.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

			if (currShoes == -1) {
				prev.GetComponent<CanvasGroup>().alpha = 0.0f;
				prev.GetComponent<CanvasGroup>().interactable = false;
				prev.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}
		}

		//Save data
		UserPrefs.Save ();

		//Update buy btn
		SetBuyActive ();
	}

	/// <summary>
	/// Sets the isTwitterAnnouncer flag in UserPrefs and opens the Twitter profile page in the
	/// system browser.
	/// </summary>
	private void ShowTwitter() {
		UserPrefs.isTwitterAnnouncer = true;
		Application.OpenURL("http://www.twitter.com/Brilaro");
		SingeltonBase<GameManager> .Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
	}

	/// <summary>
	/// Stat bars are the stat divided by 10, so a speed of 7 fills 70% of the bar; the name image
	/// is looked up by the dog's name through the referrer.
	/// </summary>
	private void UpdateStats() {
		attack_fill.GetComponent<Image>().fillAmount = Constants.attack[currCat] / 10f;
		speed_fill.GetComponent<Image>().fillAmount = Constants.speed[currCat] / 10f;
		jump_fill.GetComponent<Image>().fillAmount = Constants.jump[currCat] / 10f;
		img_Catname.GetComponent<Image>().sprite = referrer.GetSprite(Constants.catNames[currCat]);
	}

	/// <summary>
	/// Price is the sum of what is still locked: the dog if it is not unlocked, plus each chosen
	/// accessory (index not -1) that is not yet unlocked for this dog. Which display is used
	/// depends on whether that sum has coins, gems, both or nothing.
	/// </summary>
	public void UpdateBuyLabels() {
		GetReferences ();

		int requiredCatCoins = 0;
		int requiredCatGems = 0;
		int requiredAccoreoiresCoins = 0;
		int requiredAccoreoiresGems = 0;

		currCat = UserPrefs.playerID;
		currHat = UserPrefs.catData[currCat].currHat;
		currGlasses = UserPrefs.catData[currCat].currGlasses;
		currShoes = UserPrefs.catData[currCat].currShoes;

		if (!UserPrefs.catData [currCat].catUnlocked) {
			requiredCatCoins = Constants.catPriceCoins [currCat];
			requiredCatGems = Constants.catPriceGems [currCat];
		}

		if (currHat != -1 && !UserPrefs.catData [currCat].unlockedHats [currHat]) {
			requiredAccoreoiresCoins += Constants.hatPriceCoins [currHat];
			requiredAccoreoiresGems += Constants.hatPriceGems [currHat];
		}

		if (currGlasses != -1 && !UserPrefs.catData [currCat].unlockedGlasses [currGlasses]) {
			requiredAccoreoiresCoins += Constants.glassesPriceCoins [currGlasses];
			requiredAccoreoiresGems += Constants.glassesPriceGems [currGlasses];
		}

		if (currShoes != -1 && !UserPrefs.catData [currCat].unlockedShoes [currShoes]) {
			requiredAccoreoiresCoins += Constants.shoesPriceCoins [currShoes];
			requiredAccoreoiresGems += Constants.shoesPriceGems [currShoes];
		}
		
		// Everything owned: the buy button is hidden and cannot be clicked.
		if (requiredCatCoins == 0 && requiredCatGems == 0  && requiredAccoreoiresCoins == 0 && requiredAccoreoiresGems == 0) {
            btn_BuyCG.alpha = 0.0f;
            btn_BuyCG.interactable = false;
            btn_BuyCG.blocksRaycasts = false;

			coinsCG.alpha = 0.0f;
			gemsCG.alpha = 0.0f;
			
			coinsAloneCG.alpha = 0.0f;
			gemsAloneCG.alpha = 0.0f;
			
			gemsLbl.GetComponent<Text>().text = string.Empty;
		} else {
			// Only coins are due. For example, a locked hat at 300 coins and 0 gems shows "300" in
			// the coins-alone display.
			if ((requiredCatCoins != 0 || requiredAccoreoiresCoins != 0) && (requiredCatGems == 0 && requiredAccoreoiresGems == 0)) {
                btn_BuyCG.alpha = 1.0f;
                btn_BuyCG.interactable = true;
                btn_BuyCG.blocksRaycasts = true;

				coinsCG.alpha = 0.0f;
				gemsCG.alpha = 0.0f;
				
				coinsAloneCG.alpha = 1.0f;
				gemsAloneCG.alpha = 0.0f;
				
				int totalCoins = requiredCatCoins + requiredAccoreoiresCoins;
				coinsAloneLbl.GetComponent<Text>().text = totalCoins.ToString();
			} else if ((requiredCatCoins == 0 && requiredAccoreoiresCoins == 0) && (requiredCatGems != 0 || requiredAccoreoiresGems != 0)) {
                btn_BuyCG.alpha = 1.0f;
                btn_BuyCG.interactable = true;
                btn_BuyCG.blocksRaycasts = true;

				coinsCG.alpha = 0.0f;
				gemsCG.alpha = 0.0f;
				
				coinsAloneCG.alpha = 0.0f;
				gemsAloneCG.alpha = 1.0f;
				
				int totalGems = requiredCatGems + requiredAccoreoiresGems;
				gemsAloneLbl.GetComponent<Text>().text = totalGems.ToString();
			} else {
                btn_BuyCG.alpha = 1.0f;
                btn_BuyCG.interactable = true;
                btn_BuyCG.blocksRaycasts = true;

				coinsCG.alpha = 1.0f;
				gemsCG.alpha = 1.0f;
				
				coinsAloneCG.alpha = 0.0f;
				gemsAloneCG.alpha = 0.0f;
				
				int totalCoins = requiredCatCoins + requiredAccoreoiresCoins;
				int totalGems = requiredCatGems + requiredAccoreoiresGems;
				
				coinsLbl.GetComponent<Text>().text = totalCoins.ToString();
				gemsLbl.GetComponent<Text>().text = totalGems.ToString();
			}
		}
	}

	/// <summary>
	/// Creates one Cat entry per dog, numbered 0 to totalCats-1; only dog 0 starts unlocked. The
	/// list is saved right away.
	/// </summary>
	void InitailizeCats() {
		UserPrefs.catData = new List<Cat> ();

		for(int i = 0; i < Variables.totalCats; i++) {
			Cat temp = new Cat();
			temp.catNo = i;

			if(i == 0) {
				temp.catUnlocked = true;
			}

			UserPrefs.catData.Add(temp);
		}

		UserPrefs.Save ();
	}

	//Button controllers
	void SetBtnActive() {
		int requiredCatCoins = 0;
		int requiredCatGems = 0;
		int requiredCoins = 0;
		int requiredGems = 0;

		currCat = UserPrefs.playerID;
		currHat = UserPrefs.catData[currCat].currHat;
		currGlasses = UserPrefs.catData[currCat].currGlasses;
		currShoes = UserPrefs.catData[currCat].currShoes;
		
		if (!UserPrefs.catData [currCat].catUnlocked) {
			requiredCatCoins = Constants.catPriceCoins [currCat];
			requiredCatGems = Constants.catPriceGems [currCat];
		}
		
		if (currHat != -1 && !UserPrefs.catData [currCat].unlockedHats [currHat]) {
			requiredCoins += Constants.hatPriceCoins [currHat];
			requiredGems += Constants.hatPriceGems [currHat];
		}
		
		if (currGlasses != -1 && !UserPrefs.catData [currCat].unlockedGlasses [currGlasses]) {
			requiredCoins += Constants.glassesPriceCoins [currGlasses];
			requiredGems += Constants.glassesPriceGems [currGlasses];
		}
		
		if (currShoes != -1 && !UserPrefs.catData [currCat].unlockedShoes [currShoes]) {
			requiredCoins += Constants.shoesPriceCoins [currShoes];
			requiredGems += Constants.shoesPriceGems [currShoes];
		}

        if (requiredCatCoins == 0 && requiredCoins == 0 && requiredCatGems == 0 && requiredGems == 0) {
            UserPrefs.Save();
            StartGamePlay();
        } else {
			Instantiate((GameObject) Resources.Load("uGUIMenus/BuyPopup"));
		}
	}

	void SetPlayActive() {
	}

	/// <summary>
	/// Routes the update to the handler on btn_Buy so the labels are computed with that object's
	/// cached references; this copy's btn_Buy field must already be set by its Start.
	/// </summary>
	void SetBuyActive() {
		btn_Buy.GetComponent<SelectionMenuHandler> ().UpdateBuyLabels ();
	}

	/// <summary>
	/// Takes the shortfall for each currency and asks for the first listed package whose coin and
	/// gem limits both cover it; a zero or negative shortfall counts as covered. For example, a
	/// shortfall of 2000 coins and -2 gems fails the first check and picks the second package. If
	/// no tier fits, no package is requested.
	/// </summary>
	void PurchasePackage(int requiredCoins, int requiredGems) {
		if (requiredCoins <= 1250 && requiredGems <= 0) {
			SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.policedog.simulator3d.1250coins");
		} else if (requiredCoins <= 2950 && requiredGems <= 8) {
			SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.policedog.simulator3d.2950coins");
		} else if (requiredCoins <= 6550 && requiredGems <= 0) {
			SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.policedog.simulator3d.6550coins");
		} else if (requiredCoins <= 0 && requiredGems <= 35) {
            SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.mermaid.gems35");
        } else if (requiredCoins <= 7500 && requiredGems <= 45) {
            SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.mermaid.coins7500gems45");
        }

		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
		UpdateCurrencyLabels ();
	}

	/// <summary>
	/// Adds up the price of every locked selected item, logging one design event for each, and
	/// remembers which items to unlock.
	/// </summary>
	void BuyHelper() {
		int requiredCoins = 0;
		int requiredGems = 0;
		
		currCat = UserPrefs.playerID;
		currHat = UserPrefs.catData[currCat].currHat;
		currGlasses = UserPrefs.catData[currCat].currGlasses;
		currShoes = UserPrefs.catData[currCat].currShoes;

		bool unlockCat = false;
		bool unlockHats = false;
		bool unlockGlasses = false;
		bool unlockShoes = false;

		if (!UserPrefs.catData [currCat].catUnlocked) {
			SingeltonBase<GAManager> .Instance.LogDesignEvent ("PlayerSelection:Purchase:Dog");
			requiredCoins += Constants.catPriceCoins [currCat];
			requiredGems += Constants.catPriceGems [currCat];
			unlockCat = true;
		}
        
		if (currHat != -1 && !UserPrefs.catData [currCat].unlockedHats [currHat]) {
			SingeltonBase<GAManager> .Instance.LogDesignEvent ("PlayerSelection:Purchase:Hat");
			requiredCoins += Constants.hatPriceCoins [currHat];
			requiredGems += Constants.hatPriceGems [currHat];
			unlockHats = true;
		}
		
		if (currGlasses != -1 && !UserPrefs.catData [currCat].unlockedGlasses [currGlasses]) {
			SingeltonBase<GAManager> .Instance.LogDesignEvent ("PlayerSelection:Purchase:Glasses");
			requiredCoins += Constants.glassesPriceCoins [currGlasses];
			requiredGems += Constants.glassesPriceGems [currGlasses];
			unlockGlasses = true;
		}
		
		if (currShoes != -1 && !UserPrefs.catData [currCat].unlockedShoes [currShoes]) {
			SingeltonBase<GAManager> .Instance.LogDesignEvent ("PlayerSelection:Purchase:Shoes");
			requiredCoins += Constants.shoesPriceCoins [currShoes];
			requiredGems += Constants.shoesPriceGems [currShoes];
			unlockShoes = true;
		}
		
		// Only the whole bundle can be bought: both currencies must cover the total, or nothing is
		// unlocked and the shortfall goes to PurchasePackage.
		if (requiredCoins <= UserPrefs.totalCoins && requiredGems <= UserPrefs.totalGems) {
			UserPrefs.totalCoins -= requiredCoins;
			UserPrefs.totalGems -= requiredGems;

			if(unlockCat) {
				UserPrefs.catData[currCat].catUnlocked = true;
			}
			if(unlockHats) {
				UserPrefs.catData[currCat].unlockedHats[currHat] = true;
			}
			if(unlockGlasses) {
				UserPrefs.catData[currCat].unlockedGlasses[currGlasses] = true;
			}
			if(unlockShoes) {
				UserPrefs.catData[currCat].unlockedShoes[currShoes] = true;
			}

			// Saving is skipped when the total was zero in both currencies, because then no
			// balance changed.
			if(requiredCoins > 0 || requiredGems > 0) {
				UserPrefs.Save ();
			}

			//Update currencies
			UpdateCurrencyLabels ();

			// The purchase effect is expected as a child named PurchaseEffect under the main
			// camera.
			Camera.main.transform.Find("PurchaseEffect").GetComponent<ParticleSystem>().Play();

            StartGamePlay();
		} else {
			PurchasePackage(requiredCoins - UserPrefs.totalCoins, requiredGems - UserPrefs.totalGems);
		}
	}

	/// <summary>
	/// Clears the saved hat, glasses and shoes of the current dog to -1. It does not change the
	/// fields of this copy; handlers reload those from UserPrefs.
	/// </summary>
	void Reset() {
		currCat = UserPrefs.playerID;

		UserPrefs.catData [UserPrefs.playerID].currHat = -1;
		UserPrefs.catData [UserPrefs.playerID].currGlasses = -1;
		UserPrefs.catData [UserPrefs.playerID].currShoes = -1;
		
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
	}

    /// <summary>
    /// Runs on each category toggle and sets the shared selection index and the arrow states for
    /// the newly chosen category. The locals here hide the fields, so no stored index changes. A
    /// toggle that is switching off does nothing, so the toggle that is switching on decides the
    /// state.
    /// </summary>
    public void onToggleClicked() {
        int currCat = UserPrefs.playerID;
        int currHat = UserPrefs.catData[currCat].currHat;
		int currGlasses = UserPrefs.catData[currCat].currGlasses;
		int currShoes = UserPrefs.catData[currCat].currShoes;
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
        if (this.name == "btn_Cat" && GetComponent<Toggle>().isOn) {
			Variables.currSelectionIndex = 0;

			// Arrows follow the position of the saved dog: next is hidden on the last dog and prev
			// on the first. With one dog, both are hidden.
			if (currCat == Variables.totalCats-1) {
				next.GetComponent<CanvasGroup>().alpha = 0.0f;
				next.GetComponent<CanvasGroup>().interactable = false;
				next.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

			if (currCat < Variables.totalCats-1) {
				next.GetComponent<CanvasGroup>().alpha = 1.0f;
				next.GetComponent<CanvasGroup>().interactable = true;
				next.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

			if (currCat == 0) {
				prev.GetComponent<CanvasGroup>().alpha = 0.0f;
				prev.GetComponent<CanvasGroup>().interactable = false;
				prev.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

			if (currCat > 0) {
				prev.GetComponent<CanvasGroup>().alpha = 1.0f;
				prev.GetComponent<CanvasGroup>().interactable = true;
                prev.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

		} else if (this.name == "btn_Hat" && GetComponent<Toggle>().isOn) {
			Variables.currSelectionIndex = 1;

			// For accessories, prev is hidden at -1 (none) and next at total-1. For example,
			// currHat -1 with totalHats 3 hides prev and shows next.
			if (currHat == Variables.totalHats-1) {
				next.GetComponent<CanvasGroup>().alpha = 0.0f;
				next.GetComponent<CanvasGroup>().interactable = false;
				next.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}
			
			if (currHat < Variables.totalHats-1) {
				next.GetComponent<CanvasGroup>().alpha = 1.0f;
				next.GetComponent<CanvasGroup>().interactable = true;
				next.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

			if (currHat == -1) {
				prev.GetComponent<CanvasGroup>().alpha = 0.0f;
				prev.GetComponent<CanvasGroup>().interactable = false;
				prev.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

			if (currHat > -1) {
				prev.GetComponent<CanvasGroup>().alpha = 1.0f;
				prev.GetComponent<CanvasGroup>().interactable = true;
                prev.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

		} else if (this.name == "btn_Glasses" && GetComponent<Toggle>().isOn) {
			Variables.currSelectionIndex = 2;

			if (currGlasses == Variables.totalGlasses-1) {
				next.GetComponent<CanvasGroup>().alpha = 0.0f;
				next.GetComponent<CanvasGroup>().interactable = false;
				next.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

			if (currGlasses < Variables.totalGlasses-1) {
				next.GetComponent<CanvasGroup>().alpha = 1.0f;
				next.GetComponent<CanvasGroup>().interactable = true;
				next.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}
			
			if (currGlasses == -1) {
				prev.GetComponent<CanvasGroup>().alpha = 0.0f;
				prev.GetComponent<CanvasGroup>().interactable = false;
				prev.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}
			
			if (currGlasses > -1) {
				prev.GetComponent<CanvasGroup>().alpha = 1.0f;
				prev.GetComponent<CanvasGroup>().interactable = true;
                prev.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

		} else if (this.name == "btn_Shoes" && GetComponent<Toggle>().isOn) {
			Variables.currSelectionIndex = 3;

			if (currShoes == Variables.totalShoes-1) {
                next.GetComponent<CanvasGroup>().alpha = 0.0f;
                next.GetComponent<CanvasGroup>().interactable = false;
				next.GetComponent<CanvasGroup>().blocksRaycasts = false;
            }

			if (currShoes < Variables.totalShoes-1) {
				next.GetComponent<CanvasGroup>().alpha = 1.0f;
				next.GetComponent<CanvasGroup>().interactable = true;
				next.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}

			if (currShoes == -1) {
				prev.GetComponent<CanvasGroup>().alpha = 0.0f;
				prev.GetComponent<CanvasGroup>().interactable = false;
				prev.GetComponent<CanvasGroup>().blocksRaycasts = false;
			}

			if (currShoes > -1) {
				prev.GetComponent<CanvasGroup>().alpha = 1.0f;
				prev.GetComponent<CanvasGroup>().interactable = true;
                prev.GetComponent<CanvasGroup>().blocksRaycasts = true;
			}
		}
	}

   
}
