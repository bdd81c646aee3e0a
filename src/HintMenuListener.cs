/*
 * The buy and cancel buttons of the buy-more-hints popup share this script, and BtnOnClick
 * branches on the name of the object it sits on. A buy trades 2 gems for 3 hints, saves, refreshes
 * the hint and gem labels and destroys the popup. With too few gems it asks GameManager to start a
 * store purchase instead. Start must run before a buy succeeds, because it caches the hint label.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintMenuListener : MonoBehaviour
{
    private GameObject hintCounter;
    // Use this for initialization
    void Start()
    {
        // The buy branch uses this cached label without a null check, so an object with this tag
        // must exist when Start runs.
        hintCounter = GameObject.FindWithTag("lbl_HintCount");
    }

    public void BtnOnClick()
    {
        //Buy Price
        if (gameObject.name.Equals("btn_Buy"))
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);

            // With 5 gems a buy leaves 3 gems and adds 3 hints. With 1 gem nothing is deducted and
            // the store purchase runs instead.
            if (UserPrefs.totalGems >= 2)
            {
                UserPrefs.totalGems -= 2;
                UserPrefs.hints += 3;
                // The trade is saved before the labels change and the popup closes.
                UserPrefs.Save();

                //Update Labels of current gems and hints in hint and selection menu.
                hintCounter.GetComponent<Text>().text = UserPrefs.hints.ToString();
                GameObject.FindWithTag("lbl_GemsHUD").GetComponent<Text>().text = UserPrefs.totalGems.ToString();

                Close();
            }
            else
            {
                SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.policedog.simulator3d.6550coins");
            }

		}
        else if (gameObject.name.Equals("btn_Cancel"))
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);

            Close();
        }
    }

    /// <summary>
    /// Picks a store package from the required amount by taking the first branch whose bound holds,
    /// in order. For example, 20 passes neither the 0 nor the 8 bound and matches the 35 branch.
    /// Any amount above 45 requests nothing.
    /// </summary>
    private void PurchasePackage(int requiredCoins)
    {
        if (requiredCoins <= 0)
        {
            SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.policedog.simulator3d.1250coins");
        }
        else if (requiredCoins <= 8)
        {
            SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.policedog.simulator3d.2950coins");
        }
        else if (requiredCoins <= 0)
        {
            SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.policedog.simulator3d.6550coins");
        }
        else if (requiredCoins <= 35)
        {
            SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.mermaid.gems35");
        }
        else if (requiredCoins <= 45)
        {
            SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.mermaid.coins7500gems45");
        }
        else if (requiredCoins <= 0)
        {
            SingeltonBase<GameManager>.Instance.PurchasePackage("com.brilaro.policedog.simulator3d.vgp6550coins");
        }
    }

    private void Close()
    {
        // Destroys the whole popup, found by its tag, rather than just this button.
        Destroy(GameObject.FindWithTag("BuyMoreHint"));
        // Frees assets that nothing references any more once the popup is gone.
        Resources.UnloadUnusedAssets();
    }
}
