using UnityEngine;

/// <summary>
/// The garage's buy button: ScrGuiManager sets the item, and a click buys it.
/// </summary>
public class ScrBuyItemOrder : MonoBehaviour
{
    public string itemId;
    public ScrIAPController iapController;

    void OnClick()
    {
        iapController.BuyItem(itemId, ProductType.LifetimeVG);
    }
}
