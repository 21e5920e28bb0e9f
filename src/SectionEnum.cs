/// <summary>
/// The game's screens. The first value is where a new scene starts: the menu.
/// </summary>
public enum SectionEnum
{
    menu,
    preGame,
    game,
    pauseMenu,
    gameoverMenu,
    garage,
    GiftPanel,
    CashGiftPanel,
    Setting,
    LeaderBoard,
}
