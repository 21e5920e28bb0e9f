/*
 * Plays runs of the chase game through ScrGameManager. The tests cover score growing with time and
 * raising difficulty and felony stars, and cops spawning, chasing and busting a slow player. They
 * also cover damage wasting the car, the game over with slow motion, sound and save, the loss cap
 * for ads, and pause, resume and return to the menu. Several tests first stop the car against a
 * wall with StopAtWall, because a bust needs a slow, detectable car.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>
    /// The getter reads the singleton on each access, so it follows the latest Play.Start.
    /// </summary>
    static ScrGameManager Gm { get { return ScrGameManager.instance; } }

    /// <summary>
    /// Stops the car against a building's wall, where it is slow.
    /// </summary>
    static ScrCarController StopAtWall()
    {
        // After HitWall reports the block, two more frames are run with the car held at the wall.
        ScrCarController car = Play.HitWall();
        Engine.Frames(2);
        return car;
    }

    [Fact]
    public void ScoreGrowsWithTimeAndRaisesTheFelonyLevel()
    {
        Play.Start();
        Play.Click("PlayBtn", 61);
        Assert.Equal(SectionEnum.game, ScrGuiManager.instance.currentSection);
        // 61 frames after Play, the score is between 10 and 20 and matches playerScore and
        // PlayerScoreLbl.
        Assert.InRange(Gm.earnedScore, 10, 20);
        Assert.Equal(Gm.earnedScore, ScrGameData.instance.playerScore);
        Assert.Equal(Gm.earnedScore.ToString(), Play.Text("PlayerScoreLbl"));
        // Score 301 passes the threshold for difficulty 2. The spawner's rate is then 1, one index
        // lower, and only the second felony star shows.
        Gm.earnedScore = 301;
        Engine.Frames(2);
        Assert.Equal(2, Gm.currentDifficulty);
        Assert.Equal(1, ScrAiSpawner.instance.difficultyRate);
        Assert.True(Play.Find("FelonyStar2").activeSelf);
        Assert.False(Play.Find("FelonyStar1").activeSelf);
    }

    [Fact]
    public void DifficultyStopsAtTheLastThreshold()
    {
        Play.Start();
        Play.RunGame(1);
        // A score past every threshold stops at the last index, with the spawner one index lower
        // and no error logged.
        Gm.earnedScore = 100000;
        Engine.Frames(10);
        Assert.Equal(Gm.scoreDifficultyLevels.Count - 1, Gm.currentDifficulty);
        Assert.Equal(Gm.scoreDifficultyLevels.Count - 2, ScrAiSpawner.instance.difficultyRate);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CopsSpawnInTheBandChaseAndBustASlowPlayer()
    {
        Play.Start();
        Play.RunGame(1);
        ScrCarController car = StopAtWall();
        // The first block's generator must be 15 to 40 units from the stopped car. Two frames
        // later exactly one cop exists, and it targets the car.
        ScrAiGenerator generator = gd_ScrBlockManager.instance.createdBlocks[0].block.GetComponentInChildren<ScrAiGenerator>();
        Assert.InRange(Vector3.Distance(car.transform.position, generator.transform.position), 15, 40);
        Engine.Frames(2);
        GameObject cop = Assert.Single(ScrAiSpawner.instance.createdAiList);
        Assert.Equal(car.transform, cop.GetComponent<ScrAiController>().target);
        float far = Vector3.Distance(cop.transform.position, car.transform.position);
        Engine.Frames(60);
        // Within 60 frames the cop closes more than 5 units while driving forward. It then busts
        // the stopped player within 600 frames, and the score stays frozen afterwards.
        Assert.True(Vector3.Distance(cop.transform.position, car.transform.position) < far - 5);
        Assert.True(cop.GetComponent<ScrCarController>().forward);
        for (int i = 0; i < 600 && !Gm.isBusted; i++) Engine.Frame();
        Assert.True(Gm.isBusted);
        Assert.Equal("CopCar", Gm.whoBusting);
        int score = Gm.earnedScore;
        Engine.Frames(60);
        Assert.Equal(score, Gm.earnedScore);
    }

    [Fact]
    public void TheFirstCopToReportOwnsTheBustedTimer()
    {
        Play.Start();
        Play.RunGame(1);
        StopAtWall();
        // The first cop to report starts the timer. A second cop, a fast car with speedFactor 1,
        // or an undetectable car leaves the timer unchanged.
        Gm.ChekBusted("cop1");
        float t = Gm.bustedTimer;
        Assert.True(t > 0);
        Gm.ChekBusted("cop2");
        Assert.Equal(t, Gm.bustedTimer);
        Play.Car().speedFactor = 1;
        Gm.ChekBusted("cop1");
        Assert.Equal(t, Gm.bustedTimer);
        Play.Car().unDetactable = true;
        Play.Car().speedFactor = 0;
        Gm.ChekBusted("cop1");
        Assert.Equal(t, Gm.bustedTimer);
    }

    [Fact]
    public void EachCopTypeSpawnsUpToItsCapAtOrBelowTheDifficulty()
    {
        Play.Start();
        Play.RunGame(1);
        // Five spawns leave type 0 at three and type 1 at none. After difficulty(2), one more
        // spawn makes one type 2 cop, the fifth in the list, and it is a helicopter.
        for (int i = 0; i < 5; i++) ScrAiSpawner.instance.Spawn(new Vector3(0, 0, 50));
        Assert.Equal(3, ScrAiSpawner.instance.aiList[0].createdNum);
        Assert.Equal(0, ScrAiSpawner.instance.aiList[1].createdNum);
        ScrAiSpawner.instance.difficulty(2);
        ScrAiSpawner.instance.Spawn(new Vector3(0, 0, 50));
        Assert.Equal(1, ScrAiSpawner.instance.aiList[2].createdNum);
        Assert.Equal(5, ScrAiSpawner.instance.createdAiList.Count);
        Assert.True(ScrAiSpawner.instance.createdAiList[4].GetComponent<ScrHelicopterController>());
    }

    [Fact]
    public void AWastedCopScoresAndIsRemoved()
    {
        Play.Start();
        Play.RunGame(1);
        ScrAiSpawner.instance.Spawn(new Vector3(0, 0, 30));
        GameObject cop = ScrAiSpawner.instance.createdAiList[0];
        Engine.Frames(1);
        // 100 damage wastes the cop and adds getScoreWhenEnemyDie to the score. Two frames later
        // the type's count is back to 0, and within 320 more frames the object is gone.
        cop.SendMessage("ApplyDamage", 100f);
        Assert.Equal(Gm.getScoreWhenEnemyDie, Gm.earnedScore);
        Engine.Frames(2);
        Assert.Equal(0, ScrAiSpawner.instance.aiList[0].createdNum);
        Engine.Frames(320);
        Assert.False(cop);
    }

    [Fact]
    public void DamageWastesThePlayersCar()
    {
        Play.Start();
        Play.RunGame(1);
        ScrCarController car = Play.Car();
        // 60 damage leaves 40 health and shows only the first damage particle.
        car.SendMessage("ApplyDamage", 60f);
        Assert.Equal(40, car.health);
        Assert.True(car.particleController.particlesStruct[0].particle.gameObject.activeSelf);
        Assert.False(car.particleController.particlesStruct[1].particle.gameObject.activeSelf);
        Gm.ChekBusted("cop1");
        // Another 60 damage wastes the car even though a bust timer is running, so the game over
        // reads Wasted.
        car.SendMessage("ApplyDamage", 60f);
        Assert.True(car.isWasted);
        Assert.True(Gm.isWasted);
        Play.WaitForGameOverPanel();
        Assert.Equal("Wasted", Play.Text("GameOverLbl"));
        // Play again restores 100 health and clears the wasted flag and the bust timer. The score
        // restarts, at most 10 after two frames.
        Play.Click("PlayAgainBtn", 2);
        Assert.Equal(100, car.health);
        Assert.False(Gm.isWasted);
        Assert.Equal(0f, Gm.bustedTimer);
        Assert.InRange(Gm.earnedScore, 0, 10);
    }

    [Fact]
    public void GameOverSlowsTimeThenShowsThePanelAndSaves()
    {
        string dir = Play.Start();
        Play.Click("PlayBtn", 70);
        // A bust and fatal damage come together. After 60 frames time runs at 0.2 to 0.6 and the
        // game over menu is still hidden.
        Gm.Busted();
        Play.Car().SendMessage("ApplyDamage", 100f);
        Engine.Frames(60);
        Assert.InRange(Time.timeScale, 0.2f, 0.6f);
        Assert.False(Play.Find("GameOverMenu").activeSelf);
        // Once the panel is fully faded in, the sound fires once between 25 and 35 frames later,
        // by which time timeScale is back to 1.
        FadeIn();
        AudioSource sound = Play.Find("GameOverSound").GetComponent<AudioSource>();
        Engine.Frames(25);
        Assert.True(!sound || sound.oneShotCount == 0);
        Engine.Frames(10);
        Assert.Equal(1, Play.Find("GameOverSound").GetComponent<AudioSource>().oneShotCount);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Busted", Play.Text("GameOverLbl"));
        // The top score and the 500 cash still to go are shown, the felony stars are off, and
        // loseNum 1 is in the save.
        Assert.Equal("Top : " + ScrGameData.instance.playerScore, Play.Text("PlayerTopScoreLbl"));
        Assert.Equal("500 Cash To go", Play.Text("CashToWinCarLbl"));
        Assert.False(Play.Find("FelonyStar1").activeSelf);
        Assert.Contains("\"loseNum\":1", File.ReadAllText(Path.Combine(dir, "GameData.sav")));
        // Left through the pause menu, the sound still waits its delay at the next game over.
        Play.Key(KeyCode.Escape, 20);
        Play.Click("PauseMenuBtn", 20);
        Play.RunGame(1);
        Gm.Wasted();
        FadeIn();
        Engine.Frames(25);
        Assert.Equal(1, Play.Find("GameOverSound").GetComponent<AudioSource>().oneShotCount);
    }

    static void FadeIn()
    {
        // Steps at most 400 frames until the game over panel's alpha reaches 1.
        for (int i = 0; i < 400 && Play.Find("GameOverMenu").GetComponent<UIPanel>().alpha < 1; i++) Engine.Frame();
    }

    [Fact]
    public void LossesAreClampedAndTheAdIsAskedAtTheCap()
    {
        Play.Start();
        // Five busts in a row raise loseNum only to showAdsAfterDieNum. At that cap WatchAdBtn is
        // disabled.
        for (int i = 0; i < 5; i++)
        {
            Play.RunGame(1);
            Gm.Busted();
        }
        Assert.Equal(Gm.showAdsAfterDieNum, ScrGameData.instance.loseNum);
        Play.WaitForGameOverPanel();
        Assert.Equal(UIButtonColor.State.Disabled, Play.Find("WatchAdBtn").GetComponent<UIButton>().state);
        // Play again from the game over returns to the game section with no error logged.
        Play.Click("PlayAgainBtn", 2);
        Assert.Equal(SectionEnum.game, ScrGuiManager.instance.currentSection);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PauseResumesAndTheMenuResetsTheRun()
    {
        Play.Start();
        // 400 frames into a run at least one felony star shows. A cop is spawned 20 units ahead so
        // that the reset can be checked.
        Play.Click("PlayBtn", 400);
        Assert.Contains(ScrGuiManager.instance.felonyRates, f => f.activeSelf);
        ScrAiSpawner.instance.Spawn(Play.Car().transform.position + new Vector3(0, 0, 20));
        // Pause stops time and enters pauseMenu, and Resume restores both.
        Play.Click("PauseBtn", 2);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(SectionEnum.pauseMenu, ScrGuiManager.instance.currentSection);
        Play.Click("ResumeBtn", 2);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(SectionEnum.game, ScrGuiManager.instance.currentSection);
        // A second PauseBtn press resumes, and Escape toggles the pause the same way.
        Play.Click("PauseBtn", 20);
        Play.Click("PauseBtn", 20);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Find("PauseMenu").activeSelf);
        Play.Key(KeyCode.Escape, 20);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Find("PauseMenu").activeSelf);
        Play.Key(KeyCode.Escape, 20);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Find("PauseMenu").activeSelf);
        Play.Click("PauseBtn", 20);
        GameObject cop = ScrAiSpawner.instance.createdAiList[0];
        // Going to the menu restores timeScale, destroys the cop and empties the spawner list. It
        // leaves one block at the origin, puts the car at the origin and the view at minFov, and
        // hides every felony star.
        Play.Click("PauseMenuBtn", 20);
        Assert.Equal(SectionEnum.menu, ScrGuiManager.instance.currentSection);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(cop);
        Assert.Empty(ScrAiSpawner.instance.createdAiList);
        GameObject block = Assert.Single(gd_ScrBlockManager.instance.createdBlocks).block;
        Assert.Equal(Vector3.zero, block.transform.position);
        Assert.Equal(Vector3.zero, Play.Car().transform.position);
        Assert.Equal(ScrCameraController.instance.minFov, ScrCameraController.instance.cam.fieldOfView);
        Assert.True(Play.Find("MainMenu").activeSelf);
        Assert.False(Play.Find("InGameUI").activeSelf);
        Assert.DoesNotContain(ScrGuiManager.instance.felonyRates, f => f.activeSelf);
        // A new run starts from a score of zero.
        Play.Click("PlayBtn", 2);
        Assert.Equal(0, Gm.earnedScore);
    }
}
