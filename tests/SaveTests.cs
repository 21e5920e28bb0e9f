/*
 * Checks that the first start of a minimal scene creates the save file, and that a value saved to
 * it is read back when the same scene is started again.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// Builds a scene with only the game data, the save manager and the initial-scripts object. The
    /// save manager points at the data object with the "sav" suffix, and "Initial" is named for
    /// both targets.
    /// </summary>
    static void StartSaveOnly()
    {
        Engine.Reset();
        Engine.Load(() =>
        {
            GameObject data = new GameObject("GameData");
            data.AddComponent<ScrGameData>();
            ScrSaveLoadManager save = new GameObject("SaveLoadManager").AddComponent<ScrSaveLoadManager>();
            save.gameData = data;
            save.fileSuffix = "sav";
            ScrInitialScripts init = new GameObject("InitialScripts").AddComponent<ScrInitialScripts>();
            init.initialFunction = "Initial";
            init.targets = new List<GameObject> { data, save.gameObject };
        });
    }

    [Fact]
    public void StartMakesTheSaveFileThenLoadsIt()
    {
        // Both starts below use this one folder, so the second start reads the file the first one
        // wrote.
        Engine.PersistentDataPath = Play.NewSaveFolder();
        StartSaveOnly();
        Assert.True(File.Exists(Path.Combine(Engine.PersistentDataPath, "GameData.sav")));
        ScrGameData.instance.playerMoney = 321;
        ScrSaveLoadManager.instance.SaveData(settingSectionsEnum.Gamedata);

        // The restart rebuilds every object, so 321 can only come back through the file SaveData
        // wrote.
        StartSaveOnly();
        Assert.Equal(321, ScrGameData.instance.playerMoney);
    }
}
