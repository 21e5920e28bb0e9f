using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example's scene as the player would: start, frames, clicks, keys.
/// </summary>
public static class Play
{
    public static string NewSaveFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "cartests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>
    /// Starts the game on the save folder given (a new one when null) and runs its first frames.
    /// </summary>
    public static string Start(string dir = null)
    {
        dir = dir ?? NewSaveFolder();
        Engine.PersistentDataPath = dir;
        Engine.Quiet = true;
        Scene.Build();
        Engine.Frames(2);
        return dir;
    }

    public static GameObject Find(string name)
    {
        GameObject go = Engine.Find(name);
        Assert.True(go, "no object " + name);
        return go;
    }

    public static void Click(string button, int frames = 1)
    {
        Find(button).SendMessage("OnClick");
        Engine.Frames(frames);
    }

    public static void Key(KeyCode key, int frames = 1)
    {
        Engine.KeyDown(key);
        Engine.Frames(1);
        Engine.KeyUp(key);
        Engine.Frames(frames);
    }

    public static string Text(string label)
    {
        return Find(label).GetComponent<UILabel>().text;
    }

    public static ScrCarController Car()
    {
        return ScrChracterManager.instance.lastSelectedCar.model.GetComponent<ScrCarController>();
    }

    /// <summary>
    /// Drives the player's car head-on into a building's wall, until the wall stops it.
    /// </summary>
    public static ScrCarController HitWall()
    {
        ScrCarController car = Car();
        car.transform.position = new Vector3(0, 0, 19);
        car.transform.rotation = Quaternion.Euler(0, 90, 0);
        for (int i = 0; i < 200 && !car.blockedByWall; i++) Engine.Frame();
        return car;
    }

    public static void WaitForGameOverPanel()
    {
        for (int i = 0; i < 400 && !Find("GameOverMenu").activeSelf; i++) Engine.Frame();
        Engine.Frames(20);
    }

    public static void RunGame(int frames = 1)
    {
        ScrGuiManager.instance.Switch(SectionEnum.game);
        Engine.Frames(frames);
    }
}
