/*
 * Runs the character selection menu, with each button carrying this script. Start caches the
 * shared labels, bar panels, lock and unlock canvas groups, and a ReferenceScript that supplies
 * sprites. That script is loaded from Resources if no object is tagged Referrer. SetStats shows or
 * hides the lock and unlock overlays for a character index and resets all twenty bar segments to
 * the disabled sprite. BtnOnClick moves the menu forward or back or leaves for the store, and Play
 * does nothing while the selected character is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelectionListener : MonoBehaviour
{
    GameObject moreGamesLabel;
    GameObject levelLabel;
    GameObject coinsLabel;

    GameObject[] lionsArray;

    PlayerSelectionCamera moveCamera;

    //Hint Texts
    GameObject wolfPrice;
    GameObject wolfName;
    GameObject wolfDesc;

    //Unlock Button and Texts.
    GameObject unlockBtn;
    CanvasGroup unlockCG;
    CanvasGroup lockCG;

    //Graphs wolf characteristics
    GameObject healthBarPanel;
    GameObject attackBarPanel;

    //Reference Script
    ReferenceScript references;
    static bool isDisable = false;

    void Start()
    {
        moveCamera = Camera.main.GetComponent<PlayerSelectionCamera>();

        // Every object using this script needs a Canvas component, because this line reads it
        // without a check.
        gameObject.GetComponent<Canvas>().worldCamera = Camera.main;
        // The unlock button hides itself at once. SetStats at the end of Start then decides
        // whether it shows again.
        if (gameObject.name.Equals("btn_Unlock"))
        {
            unlockCG = GetComponent<CanvasGroup>();

            unlockCG.alpha = 0;
            unlockCG.interactable = false;
            unlockCG.blocksRaycasts = false;
        }

        coinsLabel = GameObject.FindWithTag("lbl_CoinsSelectionMenu");
        coinsLabel.GetComponent<Text>().text = UserPrefs.totalCoins.ToString();

        attackBarPanel = GameObject.Find("AttackBarPanel");
        healthBarPanel = GameObject.Find("HealthBarPanel");

        unlockBtn = GameObject.Find("btn_Unlock");
        wolfPrice = GameObject.FindWithTag("lbl_WolfPrice");
        wolfName = GameObject.FindWithTag("WolfName");
        wolfDesc = GameObject.FindWithTag("lbl_WolfDescription");

        // The Referrer prefab is loaded from Resources only when no object with that tag exists.
        // Otherwise the existing one is reused for its sprites.
        if(GameObject.FindWithTag("Referrer") == null)
        {
            GameObject objNew = (GameObject)Instantiate(Resources.Load("Referrer"));
            references = objNew.GetComponent<ReferenceScript>();
        }
        else
        {
            references = GameObject.FindWithTag("Referrer").GetComponent<ReferenceScript>();
        }

        // Every instance caches the group of the object named btn_Unlock rather than its own. That
        // way SetStats drives the same overlay from whichever button calls it.
        unlockCG = unlockBtn.GetComponent<CanvasGroup>();
        lockCG = GameObject.FindWithTag("lock_SelectionMenu").GetComponent<CanvasGroup>();

        // Shows the correct overlays for the saved character as soon as the menu loads.
        SetStats(UserPrefs.playerID);
    }

    public void BtnOnClick()
    {
        Debug.Log(this);

        if (gameObject.name.Equals("btn_Play"))
        {
            // A locked character blocks Play silently, with no sound, event or menu change.
            if (!UserPrefs.playerUnlockArray[UserPrefs.playerID])
            {
                return;
            }
            SingeltonBase<GAManager>.Instance.LogDesignEvent("PlayerSelection:Play");
           
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.NONE);
            
            SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
        }
        else if (gameObject.name.Equals("btn_Back"))
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
            
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.NONE);

            SingeltonBase<MenuManager>.Instance.SwitchPreviousMenu();
        }
        else if (gameObject.name.Equals("btn_Store"))
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("PlayerSelection:Store");
            // Unity defers Destroy to the end of the frame. The rest of this branch therefore
            // still runs, even though this button is part of the destroyed menu.
            Destroy(GameObject.FindWithTag("PlayerSelectionMenu"));
            Resources.UnloadUnusedAssets();
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
        }
        else if (gameObject.name.Equals("btn_Unlock"))
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
        }
    }

    private void PurchasePackage(int requiredCoins)
    {

    }

    /// <summary>
    /// index must be a valid position in playerUnlockArray. An unlocked character gets both
    /// overlays hidden and ignoring input. A locked one gets both fully visible and clickable,
    /// which shows the lock icon and the unlock button together.
    /// </summary>
    public void SetStats(int index)
    {
        if (UserPrefs.playerUnlockArray[index])
        {
            unlockCG.alpha = 0;
            unlockCG.interactable = false;
            unlockCG.blocksRaycasts = false;

            lockCG.alpha = 0;
            lockCG.interactable = false;
            lockCG.blocksRaycasts = false;
        }
        else
        {
            unlockCG.alpha = 1;
            unlockCG.interactable = true;
            unlockCG.blocksRaycasts = true;

            lockCG.alpha = 1;
            lockCG.interactable = true;
            lockCG.blocksRaycasts = true;

         }

        // Children must be named with suffixes 1 through 10. If one is missing, Find returns null
        // and the .gameObject access throws. All segments are reset whatever index is passed.
        for (int i = 1; i <= 10; i++)
        {
            GameObject currentLabel = attackBarPanel.transform.Find("WolfAttackbar_" + i.ToString()).gameObject;
            currentLabel.GetComponent<Image>().sprite = references.GetSprite("disable");
        }

        for (int i = 1; i <= 10; i++)
        {
            GameObject currentLabel = healthBarPanel.transform.Find("WolfHealthbar_" + i.ToString()).gameObject;
            currentLabel.GetComponent<Image>().sprite = references.GetSprite("disable");
        }

    }

    void UpdateCoins()
    {
        // Uses the label cached in Start, so Start must have run first.
        coinsLabel.GetComponent<Text>().text = UserPrefs.totalCoins.ToString();
    }
}
