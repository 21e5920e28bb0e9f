/*
 * Walks the garage menu through Play's click helpers. The tests cover browsing the car list with
 * wrap-around, locked cars offering a price and store item, and unlocked cars taking paint and
 * camo. They also cover confirming a car, drag-spinning it, the camera picking the car it reaches,
 * stat sliders easing, and store purchases unlocking cars. Several tests read GameData.sav in the
 * folder returned by Play.Start, to check that a change was written to disk.
 */
using System.IO;
using Soomla.Store;
using UnityEngine;
using Xunit;

public class GarageTests
{
    /// <summary>
    /// The getter reads the singleton on each access, so it follows the scene built by the latest
    /// Play.Start.
    /// </summary>
    static ScrChracterManager Chr { get { return ScrChracterManager.instance; } }

    [Fact]
    public void TheGarageBrowsesSelectsPaintsAndConfirms()
    {
        string dir = Play.Start();
        Play.Click("GarageBtn", 30);
        // At first one of eight cars is open, so the counter reads 1/8. The eighth model sits at x
        // 35 in the garage row.
        Assert.Equal("1/8", Play.Text("OpenItemsLbl"));
        Assert.True(Play.Find("GarageCamera").activeSelf);
        Assert.Equal(new Vector3(35, 0, 0), Chr.carsCategory[7].model.localPosition);
        // Car 1 is locked: the buy button shows with price 1$ and item id car_1, and painting
        // leaves its stored paint white.
        Play.Click("NextCarBtn");
        Assert.Equal("Bison", Play.Text("GarageCarNameLbl"));
        Assert.True(Play.Find("BuyBtn").activeSelf);
        Assert.Equal("1$", Play.Text("PriceLbl"));
        Assert.Equal("car_1", Play.Find("BuyBtn").GetComponent<ScrBuyItemOrder>().itemId);
        Play.Click("PaintRedBtn");
        Assert.Equal(Color.white, Chr.carsCategory[1].data.paint);
        // Unlocking car 2 in its data and moving to it shows the select button and records (2, 0)
        // as selected. Painting then changes the body material and the saved JSON.
        Chr.carsCategory[2].data.isLock = false;
        Play.Click("NextCarBtn");
        Assert.True(Play.Find("SelectCarBtn").activeSelf);
        Assert.Equal(new Vector2(2, 0), ScrGameData.instance.selectedCar);
        Play.Click("PaintRedBtn");
        Assert.Equal(Color.red, Chr.carsCategory[2].model.GetComponent<ScrCarController>().bodyMat.color);
        Assert.Contains("\"paint\":{\"r\":1,\"g\":0", File.ReadAllText(Path.Combine(dir, "GameData.sav")));
        // Applying a camo resets the car's paint to white.
        Play.Click("Camo1Btn");
        Assert.Equal("Camo1", Chr.carsCategory[2].data.camo.name);
        Assert.Equal(Color.white, Chr.carsCategory[2].data.paint);
        // Selecting hands the chosen model to the player and the camera and returns to the menu
        // section.
        Play.Click("SelectCarBtn", 30);
        Assert.Equal("Viper", Play.Car().name);
        Assert.True(Play.Car().enabled);
        Assert.Equal(Play.Car().transform, ScrCameraController.instance.target);
        Assert.Equal(SectionEnum.menu, ScrGuiManager.instance.currentSection);
    }

    [Fact]
    public void BrowsingWrapsAndTheCurrentCarIsFound()
    {
        Play.Start();
        Play.Click("GarageBtn", 2);
        // Starting from the first car, previous wraps to the last car (Phantom) and next wraps
        // back to Falcon.
        Play.Click("PrevCarBtn");
        Assert.Equal("Phantom", Play.Text("GarageCarNameLbl"));
        Play.Click("NextCarBtn");
        Assert.Equal("Falcon", Play.Text("GarageCarNameLbl"));
        // Recording car 5 as current and then showing the current car is expected to leave
        // modelNum at 0.
        Chr.UpdateCurrentCarInGarage(5);
        Chr.ShowCurrentCarInGarage();
        Assert.Equal(0, Chr.modelNum);
        Play.Click("NextCarBtn", 2);
        Assert.Equal(Chr.carsCategory[1].model.localPosition.x, Play.Find("GarageCamera").transform.position.x);
        // Leaving and reopening the garage shows Falcon with its select button again.
        Play.Click("GarageBackBtn", 30);
        Play.Click("GarageBtn", 30);
        Assert.Equal("Falcon", Play.Text("GarageCarNameLbl"));
        Assert.True(Play.Find("SelectCarBtn").activeSelf);
    }

    [Fact]
    public void DragSpinsTheCarTheCameraPicksTheCarItReachesAndStatsEase()
    {
        Play.Start();
        Play.Click("GarageBtn", 2);
        GameObject cam = Play.Find("GarageCamera");
        // Moving the garage camera to x 10 makes the manager pick model 2, Viper, within two
        // frames.
        cam.transform.position = new Vector3(10, 2, -6);
        Engine.Frames(2);
        Assert.Equal(2, Chr.modelNum);
        Assert.Equal("Viper", Play.Text("GarageCarNameLbl"));
        Transform viper = Chr.currentCar;
        Quaternion before = viper.localRotation;
        // A horizontal drag on the spin area turns the current car only. The garage grid keeps the
        // identity rotation.
        Chr.spincar.SendMessage("OnDrag", new Vector2(40, 0));
        Assert.NotEqual(before, viper.localRotation);
        Assert.Equal(Quaternion.identity, Play.Find("GarageGrid").transform.localRotation);
        ScrSlideChangeValueSmooth stat = Play.Find("SpeedStat").GetComponent<ScrSlideChangeValueSmooth>();
        // The slider eases toward 50 of 100, which is 0.5, and must reach it to three decimals
        // within 90 frames.
        stat.ShowSelectedChrDetails(50, 100);
        Engine.Frames(90);
        Assert.Equal(0.5f, stat.slider.value, 3);
    }

    [Fact]
    public void TheStoreAnswersUnpaidUnlessATestPaysAndRestoresOwnedCars()
    {
        string dir = Play.Start();
        Play.Click("GarageBtn", 2);
        Play.Click("NextCarBtn");
        // With test purchases off, buying leaves car 1 locked and reports a cancelled purchase. An
        // unknown item id gives a Couldn't find message.
        Play.Click("BuyBtn");
        Assert.True(Chr.carsCategory[1].data.isLock);
        Assert.Equal("car_1 purchase cancelled", ScrIAPController.message);
        Play.Find("IAP").GetComponent<ScrIAPController>().BuyItem("car_99", ProductType.LifetimeVG);
        Assert.Contains("Couldn't find", ScrIAPController.message);

        SoomlaStore.testPurchasesSucceed = true;
        Play.Click("BuyBtn");
        Assert.False(Chr.carsCategory[1].data.isLock);
        Assert.True(ScrIAPController.success);
        Assert.Equal("2/8", Play.Text("OpenItemsLbl"));
        // The save text is split to keep the part between Bison and car_1, so the isLock check
        // applies to that car's entry only.
        Assert.Contains("\"isLock\":false", File.ReadAllText(Path.Combine(dir, "GameData.sav")).Split("car_1")[0].Split("Bison")[1]);

        // Giving car_5 in the inventory and restoring purchases unlocks car 5.
        StoreInventory.GiveItem("car_5", 1);
        Play.Find("GameSetting").GetComponent<ScrGameSetting>().RestorePurchases();
        Assert.False(Chr.carsCategory[5].data.isLock);
        StoreInventory.GiveItem("shield", 2);
        Play.Click("ShopBtn", 30);
        // Opening the shop refreshes the inventory once and shows the premium price, its zero
        // count and the two shields given.
        Assert.Equal(1, SoomlaStore.InventoryRefreshes);
        Assert.Equal("4.99", Play.Text("premium01PriceLbl"));
        Assert.Equal("0", Play.Text("premium01CountLbl"));
        Assert.Equal("2", Play.Text("shieldCountLbl"));
        Play.Click("ShopBackBtn", 30);
        Assert.False(Play.Find("ShopPanel").activeSelf);
        // IAP_END stops the billing service and clears the success flag.
        ScrIAPController.IAP_END();
        Assert.False(SoomlaStore.IabServiceStarted);
        Assert.False(ScrIAPController.success);
    }
}
