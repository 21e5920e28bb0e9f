/*
 * Holds a shop item's price and item count labels for other code to fill.
 */
using UnityEngine;

public class ScrShopItemUI : MonoBehaviour
{
    public UILabel priceLbl;
    public UILabel itemCountLbl;
}
