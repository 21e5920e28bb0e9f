using UnityEngine;

/// <summary>
/// The game's side of the device services: ads through Vungle and the free-cash countdown.
/// </summary>
public class NativeBridge : MonoBehaviour
{
    public static NativeBridge instance;

    public void Initial()
    {
        instance = this;
    }

    public void VungleShowAds()
    {
        if (Vungle.isAdvertAvailable())
            Vungle.playAd();
    }

    /// <summary>
    /// Starts the free-cash countdown from ScrGameManager.timeToGetFreeCash seconds.
    /// </summary>
    public void StartService(int service, int value)
    {
        ScrGameData.instance.timeLeftToGetFreeCash = ScrGameManager.instance.timeToGetFreeCash;
    }

    void Update()
    {
        // Counts real seconds and shows the whole seconds left; 0 offers the free cash.
        ScrGameData.instance.timeLeftToGetFreeCash = Mathf.Max(0, ScrGameData.instance.timeLeftToGetFreeCash - Time.unscaledDeltaTime);
        ScrGuiManager.instance.UpdateFreeCashTimer(Mathf.CeilToInt(ScrGameData.instance.timeLeftToGetFreeCash));
    }
}
