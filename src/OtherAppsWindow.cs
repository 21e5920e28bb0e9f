/*
 * Opens a page listing other apps by calling a static method on an Android Java plugin class,
 * passing a developer URI, a market package and the current Unity activity.
 */
using UnityEngine;

public class OtherAppsWindow : MonoBehaviour {

	public string developerURI;
	public string marketPackage;


	public void OpenOtherAppsPage (string devUri, string marketPack) {
		using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		using (AndroidJavaClass javaClass = new AndroidJavaClass("com.Dalneto.UtilityPlugin.ShowOtherApps"))
			javaClass.CallStatic("OpenOtherAppsPage", new object[]{devUri, marketPack, currentActivity});
	}

	/// <summary>
	/// Uses the values set in the inspector, so it can be hooked to a button that passes no
	/// arguments.
	/// </summary>
	public void OpenTestOtherAppsPage() {
		OpenOtherAppsPage(developerURI, marketPackage);
	}
}
