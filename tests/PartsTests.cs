/*
 * Exercises smaller scene parts one at a time. It covers the gd_ quit, scene-load and device
 * buttons, the side road streaming sections end to end with traffic waves, and the wave point
 * choice. It also covers counters, scroll bars and label tweens, audio and camera helpers,
 * ScrTransformConstrain's modes, and the ScoreText keys with the physics ball. EndToEnd is the
 * shared check that consecutive road sections meet.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PartsTests
{
    [Fact]
    public void QuitLoadSceneDeviceAndConnection()
    {
        string dir = Play.Start();
        // The money set here must appear in GameData.sav once quit is requested, so quitting saves
        // first.
        ScrGameData.instance.playerMoney = 42;
        Play.Click("GdQuitBtn");
        Assert.True(Engine.QuitRequested);
        Assert.Contains("\"playerMoney\":42", File.ReadAllText(Path.Combine(dir, "GameData.sav")));
        gd_ScrGuiManager.instance.Switch(SectionEnum.game);
        Assert.Equal(SectionEnum.game, gd_ScrGuiManager.instance.currentSection);
        // GoToSceneBtn loads level 1, OtherAppsBtn makes a device plugin call, and IsConnect
        // reports no connection here.
        Play.Click("GoToSceneBtn");
        Assert.Equal(1, Engine.LoadedLevel);
        Play.Click("OtherAppsBtn");
        Assert.Contains(Engine.DeviceCalls, c => c.Contains("ShowOtherApps.CallStatic OpenOtherAppsPage(market://search?q=pub:Developer, com.android.vending"));
        Assert.False(ScrWebTools.IsConnect());
    }

    [Fact]
    public void TheSideRoadStreamsSectionsEndToEndWithWaves()
    {
        Play.Start();
        ScrBlockManager road = ScrBlockManager.instance;
        // Starting road 1 records it as selectedRoad. After 240 frames there are maxBlockInOnView
        // + 1 sections, joined end to end.
        road.StartBlockManager(1);
        Play.RunGame(240);
        Assert.Equal(road.maxBlockInOnView + 1, road.createdBlocks.Count);
        Assert.Equal(1, ScrGameData.instance.selectedRoad);
        EndToEnd(road);
        // Road 1 plays the DesertAmbience clip.
        Assert.True(road.GetComponent<AudioSource>().isPlaying);
        Assert.Equal("DesertAmbience", road.GetComponent<AudioSource>().clip.name);
        ScrBlockController section = road.createdBlocks[0].GetComponent<ScrBlockController>();
        // The first section carries three traffic cars and moves at the current setting's speed,
        // ending Speed units further along x after 60 frames.
        Assert.Equal(3, section.GetComponentsInChildren<ScrTrafficCar>().Length);
        Assert.Equal(ScrLevelManager.instance.currentSetting.speed, section.Speed);
        Vector3 at = section.transform.position;
        Engine.Frames(60);
        Assert.Equal(at.x + section.Speed, section.transform.position.x, 2);
        // 120 frames later that section is destroyed and replaced. The count is unchanged, and the
        // new last section starts at its predecessor's endPoint.
        Engine.Frames(120);
        Assert.False(section);
        Assert.Equal(road.maxBlockInOnView + 1, road.createdBlocks.Count);
        Transform last = road.createdBlocks[road.createdBlocks.Count - 1];
        Assert.True(Vector3.Distance(road.createdBlocks[road.createdBlocks.Count - 2].GetComponent<ScrBlockController>().endPoint.position, last.position) < 0.01f);
        // Changedifficulty(2) selects Wave2. Within 60 frames every laid section moves at the
        // manager's speed, and the chain stays joined.
        ScrLevelManager.instance.Changedifficulty(2);
        Assert.Equal("Wave2", ScrLevelManager.instance.currentSetting.title);
        Engine.Frames(60);
        foreach (Transform laid in road.createdBlocks)
            Assert.Equal(road.speed, laid.GetComponent<ScrBlockController>().Speed);
        EndToEnd(road);
    }

    static void EndToEnd(ScrBlockManager road)
    {
        // Each section must start within 0.01 of the endPoint of the section before it. A list of
        // one or no sections passes without a check.
        for (int i = 1; i < road.createdBlocks.Count; i++)
            Assert.True(Vector3.Distance(road.createdBlocks[i - 1].GetComponent<ScrBlockController>().endPoint.position, road.createdBlocks[i].position) < 0.01f);
    }

    [Fact]
    public void AWaveTakesOnePointFromEachRowInShuffledOrder()
    {
        Play.Start();
        // Difficulty 2 is set before the section is instantiated, so the new section is built
        // under that wave.
        ScrLevelManager.instance.Changedifficulty(2);
        Transform section = Object.Instantiate(ScrBlockManager.instance.blocksCategory[0].blocks[0]);
        ScrWaveController wave = section.GetComponent<ScrWaveController>();
        Assert.Equal(7, wave.selectedPoints.Count);
        // Point k must come from row x[k % 3], so the shuffled row order repeats every three
        // points. For example, point 4 comes from row x[1], and seven points give seven traffic
        // cars.
        for (int k = 0; k < wave.selectedPoints.Count; k++)
        {
            int row = wave.x[k % 3];
            Assert.Contains(wave.selectedPoints[k], wave.trafficRownPoints[row].rowPoints);
        }
        Assert.Equal(7, section.GetComponentsInChildren<ScrTrafficCar>().Length);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CountersScrollersAndLabelTweens()
    {
        Play.Start();
        Engine.Frames(70);
        // After 70 frames exactly one GUI label is drawn, and it reads 60.
        Assert.Equal("60", Engine.GuiLabels.Single());
        Play.Click("SettingBtn", 180);
        // Opening the settings starts the credits scroll bar, which reaches 1 within 600 frames.
        Assert.True(Play.Find("Credits").GetComponent<UIScrollBar>().value > 0);
        Engine.Frames(600);
        Assert.Equal(1f, Play.Find("Credits").GetComponent<UIScrollBar>().value);
        Transform money = Play.Find("MoneyLbl").transform;
        // Each change of money pops the label above 1.1 scale within 10 frames and back to one 20
        // frames later. The loop runs it twice to check that the tween restarts.
        for (int pop = 1; pop <= 2; pop++)
        {
            ScrGameData.instance.playerMoney = pop;
            Engine.Frames(10);
            Assert.True(money.localScale.x > 1.1f);
            Engine.Frames(20);
            Assert.Equal(Vector3.one, money.localScale);
        }
        GameObject bar = Play.Find("LoadingBar");
        Play.Find("LeaderBoardPanel").SetActive(true);
        Play.Find("ConnectionPanel").SetActive(true);
        // With the connection panel shown, the loading bar fill is near half after 30 frames.
        // After 45 more its turn is -1 and invert is off.
        Engine.Frames(30);
        Assert.InRange(bar.GetComponent<UITexture>().fillAmount, 0.4f, 0.6f);
        Engine.Frames(45);
        Assert.Equal(-1, bar.GetComponent<ScrLoadingBar>().turn);
        Assert.False(bar.GetComponent<UITexture>().invert);
    }

    [Fact]
    public void SoundRotationDestroyFlareCubemapViewportAndDepth()
    {
        Play.Start();
        ScrPlayAudio sound = Play.Find("GameOverSound").GetComponent<ScrPlayAudio>();
        // Play has no effect before the game over menu tween has run. After that, the component
        // stays enabled for a while, then disables itself having played one one-shot.
        sound.Play();
        Assert.False(sound.isPlaying);
        ScrGuiManager.instance.gameoverMenuForward.Play(true);
        Engine.Frames(20);
        sound.Play();
        Engine.Frames(20);
        Assert.True(sound.enabled);
        Engine.Frames(20);
        Assert.False(sound.enabled);
        Assert.Equal(1, sound.GetComponent<AudioSource>().oneShotCount);
        Assert.NotEqual(Quaternion.identity, Play.Find("CoinIcon").transform.rotation);
        // The debris object is destroyed once the game section runs a frame.
        GameObject debris = Play.Find("Debris");
        Play.RunGame(1);
        Assert.False(debris);
        Transform flare = Play.Find("Flare").transform;
        // The flare faces the main camera within one degree. The viewport camera's orthographic
        // size equals its rect height.
        Assert.True(Vector3.Angle(flare.forward, Camera.main.transform.position - flare.position) < 1);
        Assert.True(Play.Find("ReflectionProbe").GetComponent<Camera>().renderToCubemapCount > 0);
        Camera port = Play.Find("ViewportCamera").GetComponent<Camera>();
        Assert.True(port.rect.width > 0 && port.rect.height > 0);
        Assert.Equal(port.rect.height, port.orthographicSize, 3);
        Assert.Equal(DepthTextureMode.Depth, Camera.main.depthTextureMode);
    }

    [Fact]
    public void TransformConstrainModes()
    {
        Play.Start();
        ScrTransformConstrain spot = Play.Find("Spotlight").GetComponent<ScrTransformConstrain>();
        // By default the object aims at its target after one frame.
        Engine.Frames(1);
        Assert.True(Vector3.Angle(spot.transform.forward, spot.target.position - spot.transform.position) < 1);
        spot.lookAtRotation = false;
        // In localRotation mode the object copies the target's local rotation exactly.
        spot.localRotation = true;
        spot.target.localRotation = Quaternion.Euler(0, 30, 0);
        Engine.Frames(1);
        Assert.Equal(spot.target.localRotation, spot.transform.localRotation);
        spot.localRotation = false;
        // LerpRotation turns from identity to within 30 degrees of the target in 30 frames.
        spot.LerpRotation = true;
        spot.transform.rotation = Quaternion.identity;
        Engine.Frames(30);
        Assert.True(Vector3.Angle(spot.transform.forward, spot.target.position - spot.transform.position) < 30);
        spot.useRotationCurve = true;
        Engine.Frames(2);
        Transform target = spot.target;
        // With the rotation curve on, a parent turned 90 degrees must not spoil the world aim,
        // which stays within one degree.
        spot.transform.parent = new GameObject("SpotMount").transform;
        spot.transform.parent.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Frames(2);
        Assert.True(Vector3.Angle(spot.transform.forward, target.position - spot.transform.position) < 1);
        spot.target = null;
        // With no target and retunToZeroOnNoTarget set, the local rotation returns to identity.
        spot.retunToZeroOnNoTarget = true;
        Engine.Frames(2);
        Assert.True(Quaternion.Angle(Quaternion.identity, spot.transform.localRotation) < 1);
        spot.target = target;
        // followTarget holds the object exactly minDistance from the target. LerpPositoin then
        // brings it from (0, 10, 0) to within 5 units in 30 frames.
        spot.positionConstrain = spot.followTarget = true;
        Engine.Frames(1);
        Assert.Equal(spot.minDistance, Vector3.Distance(spot.transform.position, spot.target.position), 3);
        spot.followTarget = false;
        spot.LerpPositoin = true;
        spot.transform.position = new Vector3(0, 10, 0);
        Engine.Frames(30);
        Assert.True(Vector3.Distance(spot.transform.position, spot.target.position) < 5);
    }

    [Fact]
    public void ScoreTextDecodesAndEncodesAndTheBallIsPushed()
    {
        Play.Start();
        teset score = Play.Find("ScoreText").GetComponent<teset>();
        // C and S are pressed one after the other, and the three fields then hold the values
        // asserted below.
        Play.Key(KeyCode.C);
        Play.Key(KeyCode.S);
        Assert.Equal("Player", score.UserName);
        Assert.Equal("CarChase", score.GameName);
        Assert.Equal("1234", score.Score);
        Rigidbody ball = Play.Find("PhysicsBall").GetComponent<Rigidbody>();
        // Holding the left arrow for 30 frames gives the ball positive z velocity. The key is then
        // released.
        Engine.KeyDown(KeyCode.LeftArrow);
        Engine.Frames(30);
        Assert.True(ball.velocity.z > 0);
        Engine.KeyUp(KeyCode.LeftArrow);
    }
}
