/*
 * Drives the whole game through the Play and Engine helpers and checks its state after a fresh
 * start, after changing settings, after saving progress and after pressing Escape. Tests of
 * persistence start once and change things. They then call Play.Start again with the folder the
 * first start returned and compare the restored values.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameStartsInTheMenuWithTheCarAndTheFirstBlock()
    {
        // A fresh start must already have written GameData.sav and be in the menu with the car
        // named Falcon as the camera target. There must be exactly one created block, active and
        // at the origin.
        string dir = Play.Start();
        Assert.True(File.Exists(Path.Combine(dir, "GameData.sav")));
        Assert.Equal(SectionEnum.menu, ScrGuiManager.instance.currentSection);
        Assert.True(Play.Find("MainMenu").activeSelf);
        ScrCarController car = Play.Car();
        Assert.Equal("Falcon", car.name);
        Assert.True(car.gameObject.activeInHierarchy);
        Assert.Equal(car.transform, ScrCameraController.instance.target);
        Assert.Single(gd_ScrBlockManager.instance.createdBlocks);
        GameObject block = gd_ScrBlockManager.instance.createdBlocks[0].block;
        Assert.True(block.activeSelf);
        Assert.Equal(Vector3.zero, block.transform.position);
        Assert.Equal(UIButtonColor.State.Normal, Play.Find("LoginBtn").GetComponent<UIButton>().state);
        // Default settings are full volume with the on icon, a screen that never sleeps and a
        // width of 1280, with no errors logged during start.
        Assert.Equal(1f, AudioListener.volume);
        Assert.True(Play.Find("AudioIconOn").activeSelf);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(1280, Screen.width);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SettingsApplyAndAreSaved()
    {
        string dir = Play.Start();
        Play.Click("SettingBtn", 20);
        // Settings was opened from the menu, so its back-to-menu button shows and the
        // back-to-pause button stays hidden.
        Assert.True(Play.Find("SettingBackToMenuBtn").activeSelf);
        Assert.False(Play.Find("SettingBackToPauseBtn").activeSelf);
        Play.Find("VolumeSlider").GetComponent<UISlider>().value = 0f;
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Play.Find("AudioIconOff").activeSelf);
        Assert.False(Play.Find("AudioIconOn").activeSelf);
        Play.Click("BattrySaverOnBtn");
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
        Assert.True(Play.Find("BattrySaverIconOff").activeSelf);
        Play.Click("AABtn");
        Assert.Equal(8, QualitySettings.antiAliasing);
        Play.Find("ResolutionSlider").GetComponent<UISlider>().value = 0f;
        // With the resolution slider at 0 the width reads 213, and the second resolution button
        // returns it to 1280.
        Assert.Equal(213, Screen.width);
        Play.Click("ResolutionBtn2");
        Assert.Equal(1280, Screen.width);
        Play.Click("RestorePurchasesBtn");
        Assert.True(Play.Find("RestorePurchasesIconOn").activeSelf);

        // Restarting in the same folder must restore the volume, sleep mode, width and
        // anti-aliasing set above, with quality level reading 0.
        Play.Start(dir);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
        Assert.Equal(0, ScrGameData.instance.qualityLevel);
        Assert.Equal(213, Screen.width);
        Assert.Equal(8, QualitySettings.antiAliasing);
    }

    [Fact]
    public void WhatTheGameSavesComesBackAtTheNextStart()
    {
        string dir = Play.Start();
        ScrGameData.instance.playerMoney = 777;
        ScrGameData.instance.playerScore = 1234;
        ScrGameData.instance.loseNum = 2;
        // Opening "car_3" and painting it red must survive a restart. Index 3 of carsCategory
        // comes back unlocked and red, index 4 stays locked, and the active car is Hornet.
        ScrChracterManager.instance.OpenCar("car_3");
        Play.Click("GarageBtn", 20);
        Play.Click("PaintRedBtn");

        Play.Start(dir);
        Assert.Equal(777, ScrGameData.instance.playerMoney);
        Assert.Equal(2, ScrGameData.instance.loseNum);
        Assert.Equal("1234", Play.Text("PlayerTopScoreLbl"));
        // The gift button's scale is only checked after 60 frames have run.
        Engine.Frames(60);
        Assert.Equal(Vector3.one, Play.Find("GiftBtn").transform.lossyScale);
        Assert.False(ScrChracterManager.instance.carsCategory[3].data.isLock);
        Assert.True(ScrChracterManager.instance.carsCategory[4].data.isLock);
        Assert.Equal("Hornet", Play.Car().name);
        Assert.Equal(Color.red, ScrChracterManager.instance.carsCategory[3].model.GetComponent<ScrCarController>().bodyMat.color);
    }

    [Fact]
    public void EscapeClicksTheBackButtonOfTheLastButtonPressed()
    {
        Play.Start();
        Play.Click("SettingBtn", 20);
        Assert.True(Play.Find("SettingPanel").activeSelf);
        // Escape after clicking SettingBtn must close the settings panel and show the main menu
        // again.
        Play.Key(KeyCode.Escape, 20);
        Assert.False(Play.Find("SettingPanel").activeSelf);
        Assert.True(Play.Find("MainMenu").activeSelf);
    }
}
