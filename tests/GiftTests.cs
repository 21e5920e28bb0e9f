/*
 * Checks the gift machine and free cash. The gift button appears once enough losses are recorded,
 * and the first roll is free and awards car 7. Later rolls cost 500 money and award a car flagged
 * as a gift. Free cash is counted into the money before a countdown in whole minutes starts.
 */
using UnityEngine;
using Xunit;

public class GiftTests
{
    static ScrGiftMachine Machine { get { return Play.Find("GiftMachine").GetComponent<ScrGiftMachine>(); } }

    [Fact]
    public void TheFirstGiftIsCarSevenForFreeAndIsShown()
    {
        Play.Start();
        Transform giftBtn = Play.Find("GiftBtn").transform;
        // The button starts hidden at zero scale. With loseNum at 2, one more bust and a return to
        // the menu bring it to full scale.
        Assert.Equal(Vector3.zero, giftBtn.lossyScale);
        ScrGameData.instance.loseNum = 2;
        Play.RunGame(2);
        ScrGameManager.instance.Busted();
        Play.WaitForGameOverPanel();
        Play.Click("GameOverMenuBtn", 90);
        Assert.Equal(Vector3.one, giftBtn.lossyScale);
        Play.Click("GiftBtn", 20);
        Assert.Equal("Free", Play.Text("RollerBtnLbl"));
        // The free roll unlocks car 7, Phantom, makes it the player's car and sets isGetFreeCar.
        // The roller turns at once, but the gift box opens only after the 200-frame wait.
        Play.Click("StartRollerBtn", 30);
        Assert.False(ScrChracterManager.instance.carsCategory[7].data.isLock);
        Assert.True(ScrGameData.instance.isGetFreeCar);
        Assert.Equal("Phantom", Play.Car().name);
        Assert.NotEqual(Quaternion.identity, Machine.roller.localRotation);
        Assert.False(Machine.giftBox.activeSelf);
        Engine.Frames(200);
        Assert.True(Machine.giftBox.activeSelf);
        // A legendary win is labelled in legendaryColor. Collecting it shows New Car and the car's
        // opened model, and hides the collect button.
        Assert.Equal("Legendary", Play.Text("EarnedGiftLbl"));
        Assert.Equal(Machine.legendaryColor, Machine.earnedGiftLbl.color);
        Play.Click("GetGiftBtn", 30);
        Assert.Equal("New Car", Play.Text("GiftStatusLbl"));
        Assert.True(Play.Find("GiftNameLbl").activeSelf);
        Assert.True(Play.Find("PhantomOpen(Clone)").activeSelf);
        Assert.False(Play.Find("GetGiftBtn").activeSelf);
    }

    [Fact]
    public void LaterGiftsCostMoneyAndComeFromTheGiftCars()
    {
        Play.Start();
        // Once the free car is taken a roll costs 500, so 900 money drops to 400. After going
        // back, the gift button is scaled to zero.
        ScrGameData.instance.isGetFreeCar = true;
        ScrGameData.instance.playerMoney = 900;
        ScrGuiManager.instance.ChekGift();
        Play.Click("GiftBtn", 70);
        Assert.Equal("500", Play.Text("RollerBtnLbl"));
        Play.Click("StartRollerBtn");
        Assert.Equal(400, ScrGameData.instance.playerMoney);
        Play.Click("GiftBackBtn", 90);
        Assert.Equal(Vector3.zero, Play.Find("GiftBtn").transform.localScale);
        int won = ScrGameManager.instance.GiftNum;
        Assert.True(ScrChracterManager.instance.carsCategory[won].data.asGift);
        Assert.False(ScrChracterManager.instance.carsCategory[won].data.isLock);
        // Awarding the already unlocked car again reports Try Again. Reset hides the machine and
        // brings back the first roller name.
        ScrGameManager.instance.GetCustomeGiftCar(won);
        Assert.Equal("Try Again", Play.Text("GiftStatusLbl"));
        Machine.Reset();
        Assert.False(Machine.gameObject.activeSelf);
        Assert.Equal("Common", Play.Text("RollerName1"));
    }

    [Fact]
    public void FreeCashIsCountedIntoTheMoneyThenTheCountdownRuns()
    {
        Play.Start();
        // With 120 seconds to wait, the countdown reads 00:02 right after collecting, because it
        // shows hours and minutes.
        ScrGameManager.instance.timeToGetFreeCash = 120;
        Play.Click("FreeCashBtn", 20);
        Assert.True(Play.Find("FreeCashGiftBox").activeSelf);
        Play.Click("FreeCashGiftBox", 2);
        int cash = int.Parse(Play.Text("FreeCashGiftLbl"));
        Assert.InRange(cash, 50, 199);
        Assert.Equal("Free cash in 00:02", Play.Text("TimeLeftToGetFreeCashLbl"));
        // The wait allows three frames per unit of cash plus 30 for the count to reach both the
        // money and MoneyLbl.
        Engine.Frames(cash * 3 + 30);
        Assert.Equal(cash, ScrGameData.instance.playerMoney);
        Assert.Equal(cash.ToString(), Play.Text("MoneyLbl"));
        Play.Click("CashBackBtn", 60);
        Assert.Equal(Vector3.zero, Play.Find("FreeCashBtn").transform.localScale);
        Assert.True(Play.Find("TimeLeftToGetFreeCashLbl").activeInHierarchy);
        // After the wait of 120 times 60 frames, the label offers free cash again.
        Engine.Frames(120 * 60);
        Assert.Equal("Get Free Cash!", Play.Text("TimeLeftToGetFreeCashLbl"));
    }

    [Fact]
    public void TheCountdownLabelShowsWholeMinutes()
    {
        Play.Start();
        ScrGuiManager gui = ScrGuiManager.instance;
        // 3725 seconds is 1 hour 2 minutes 5 seconds and reads 01:02. 30 seconds reads 00:01, not
        // 00:00, and 0 offers free cash.
        gui.UpdateFreeCashTimer(3725);
        Assert.Equal("Free cash in 01:02", Play.Text("TimeLeftToGetFreeCashLbl"));
        gui.UpdateFreeCashTimer(30);
        Assert.Equal("Free cash in 00:01", Play.Text("TimeLeftToGetFreeCashLbl"));
        gui.UpdateFreeCashTimer(0);
        Assert.Equal("Get Free Cash!", Play.Text("TimeLeftToGetFreeCashLbl"));
    }
}
