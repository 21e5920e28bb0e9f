/// <summary>
/// The kinds of store item that ScrIAPController.BuyItem searches.
/// </summary>
public enum ProductType
{
    VirtualCurrency,
    VirtualCurrencyPack,
    SingleUseVG,
    SingleUsePackVG,
    LifetimeVG,
    UpgradeVG,
}
