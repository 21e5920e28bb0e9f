/*
 * Holds the current game section and a static instance that is set only when Initial is called, so
 * other code must call Initial before it uses instance.
 */
using UnityEngine;
//GirlsDead GameManager Script
public class gd_ScrGuiManager : MonoBehaviour
{
    public static gd_ScrGuiManager instance;
    public SectionEnum currentSection;
    //methods
    public void Initial()
    {
        instance = this;
    }
    void Start()
    {
    }
    public void Switch(SectionEnum to)
    {
        currentSection = to;
        // Records the new section; the menu and game cases take no further action.
        switch (to)
        {
            case SectionEnum.menu:
                { break; }
            case SectionEnum.game:
                { break; }
        }
    }
    //menu button
    public void QuitGame()
    {

        // Saves the game data before the application quits.
        ScrSaveLoadManager.instance.SaveData(settingSectionsEnum.Gamedata);
        Application.Quit();
    }
    void Update()
    {
    }
}
