/*
 * Store screen. On start it logs the screen and fills three price labels with localized prices for
 * cp_1 to cp_3. BackBtn plays a click, hides this screen and its back button and re-enables the
 * camera object. PurchaseConsumable forwards the product ID to IntegrationManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppScreenUI : MonoBehaviour
{
    public GameObject backBtn;
    public GameObject cam;
    public Text[] pricetxt;

    void Start()
    {
        IntegrationManager.Instance.LogScreen("InAppScreenUI Screen");
        SetServerValues();
    }

    private void SetServerValues()
    {
        // An empty result keeps the label's existing text. pricetxt needs at least three entries.
        if (IntegrationManager.Instance.getLocalizePrice("cp_1") != string.Empty)
        {
            pricetxt[0].text = IntegrationManager.Instance.getLocalizePrice("cp_1");
        }

        if (IntegrationManager.Instance.getLocalizePrice("cp_2") != string.Empty)
        {
            pricetxt[1].text = IntegrationManager.Instance.getLocalizePrice("cp_2");
        }

        if (IntegrationManager.Instance.getLocalizePrice("cp_3") != string.Empty)
        {
            pricetxt[2].text = IntegrationManager.Instance.getLocalizePrice("cp_3");
        }
    }

    public void BackBtn()
    {
        if (Singleton<GameController>.Instance.soundController != null) Singleton<GameController>.Instance.soundController.ButtonClick();
        gameObject.SetActive(false);
        backBtn.SetActive(false);
        cam.SetActive(true);
    }

    public void PurchaseConsumable(string InAppID)
    {
        IntegrationManager.Instance.Purchase_Consumable(InAppID);
    }
}
