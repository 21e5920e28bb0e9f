/*
 * Saves and loads two object trees, game data and settings, through LevelSerializer under the
 * app's persistent data folder. Each file is named after its GameObject plus fileSuffix; for
 * example, an object named Save with suffix dat gives Save.dat. Initial must run before other code
 * uses instance to save.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class ScrSaveLoadManager : MonoBehaviour
{
    public static ScrSaveLoadManager instance;

    [Header("Developer")]
    public GameObject gameData;
    public GameObject gameData_v2;
    public GameObject gameSetting;
    public string fileSuffix;

    [Header("Debug")]
    public bool isLoded = false;
    public bool isFirstLoad = false;
    public bool isSaved = false;

    public void Initial()
    {
        instance = this;
        // Save and load calls pass only the file name, while the existence check joins that name
        // with this path.
        LevelSerializer.pathFile = Application.persistentDataPath + "/";
        // When no game data file exists, the current state is written, so later loads find a file.
        if (File.Exists(LevelSerializer.pathFile + "/"+ gameData.name +"." + fileSuffix))
        {
            LoadData(settingSectionsEnum.Gamedata);
        }
        else
        {
            SaveData(settingSectionsEnum.Gamedata);
        }
        isFirstLoad = false;
    }

    public void SaveData(settingSectionsEnum section)
    {
        if (section == settingSectionsEnum.GameSetting)
        {
            LevelSerializer.SaveObjectTreeToFile(gameSetting.name + "." + fileSuffix, gameSetting);
        }

        if (section == settingSectionsEnum.Gamedata)
        {
            LevelSerializer.SaveObjectTreeToFile(gameData.name + "." + fileSuffix, gameData);
        }
    }

    public void LoadData(settingSectionsEnum section)
    {
        if (section == settingSectionsEnum.GameSetting)
        {
            LevelSerializer.LoadObjectTreeFromFile(gameSetting.name + "." + fileSuffix, null);
        }
        
        if (section == settingSectionsEnum.Gamedata)
        {
            LevelSerializer.LoadObjectTreeFromFile(gameData.name + "." + fileSuffix, null);
        }
    }

    /// <summary>
    /// Writes game data first, then settings.
    /// </summary>
    public void SaveOverAll()
    {
        SaveData(settingSectionsEnum.Gamedata);
        SaveData(settingSectionsEnum.GameSetting);
    }

    void Update()
    {
    }
}
