/*
 * Manages display, sound, sleep and anti-aliasing settings, saving each change into ScrGameData
 * and through ScrSaveLoadManager. Initial derives three resolutions from the current screen size
 * and moves the resolution slider to the saved index, whose onChange handler
 * SetResolutionUseUiSlider applies it. Start then reapplies the saved volume, battery and
 * anti-aliasing settings. ScrGameData.instance must exist before Initial runs.
 */
using UnityEngine;

public class ScrGameSetting : MonoBehaviour {
	
	public Ratio[]	ratio;
	public Resolutions[]	selectedResolutions;
	public Resolutions[]	deviceResolutions;
	int	height;
	int	width;
	public bool	isUsingAA;
	public UISlider	resolutionSlider;
	int currentResolution;
	int lastResolutionSliderValue = 1;
	int tempLastResolutionSliderValue = 1;
	
	[System.Serializable]
	public struct	Ratio {
		public string	name;
		public Resolutions[]	resolutions;
	}
	
	[System.Serializable]
	public struct	Resolutions {
		public Vector2	resolution;
		public bool	fullScreen;
	}
	
	public void	Initial () {
		height = Screen.height;
		width = Screen.width;
		GetResolutions ();
	}

	void Start () {
		SetDefaultSetting ();
	}
	
	public	void	GetResolutions () {
		// Entries go from small to large with integer division: 1920x1080 gives 320x180, 960x540
		// and 1920x1080.
		deviceResolutions = new Resolutions[3];
		deviceResolutions[2].resolution.x = width;
		deviceResolutions[2].resolution.y = height;

		deviceResolutions[1].resolution.x = (int)deviceResolutions[2].resolution.x / 2;
		deviceResolutions[1].resolution.y = (int)deviceResolutions[2].resolution.y / 2;

		deviceResolutions[0].resolution.x = (int)deviceResolutions[1].resolution.x / 3;
		deviceResolutions[0].resolution.y = (int)deviceResolutions[1].resolution.y / 3;

		selectedResolutions = deviceResolutions;
		// The screen's own size, the last entry, is the one in use.
		currentResolution = lastResolutionSliderValue = tempLastResolutionSliderValue = selectedResolutions.Length - 1;
		// Converts the index to a slider fraction: a saved index 1 gives 0.5.
		float	level = (float)ScrGameData.instance.qualityLevel / (selectedResolutions.Length - 1);
		// The slider's onChange applies the saved size.
		resolutionSlider.value = level;
	}

	public	void	ActiveAAByUi () {
		isUsingAA = !isUsingAA;
		// Any value other than 8 becomes 8; isUsingAA flips on its own without reading the
		// setting.
		if (QualitySettings.antiAliasing == 8) {
			QualitySettings.antiAliasing = 0;
		} else {
			QualitySettings.antiAliasing = 8;
		}
		ScrGameData.instance.antiAliasing = QualitySettings.antiAliasing;
		ScrSaveLoadManager.instance.SaveData (settingSectionsEnum.Gamedata);
	}

	public	void	LoadDefaultAA () {
		QualitySettings.antiAliasing = ScrGameData.instance.antiAliasing;
	}

	/// <summary>
	/// SetResolutionUseUiSlider skips any slider value equal to this snapshot.
	/// </summary>
	public void GetLastResolutionSliderValue () {
		tempLastResolutionSliderValue = lastResolutionSliderValue;
	}

	public void SetResolutionUseUiSlider () {
		// The resolution slider calls this from its onChange: its value picks one of the sizes.
		lastResolutionSliderValue = Mathf.RoundToInt (UISlider.current.value * (selectedResolutions.Length - 1));
		if (selectedResolutions.Length > 0 && tempLastResolutionSliderValue != lastResolutionSliderValue && lastResolutionSliderValue != currentResolution) {
			// Always full screen; the entry's fullScreen field is not read.
			Screen.SetResolution ((int)selectedResolutions [lastResolutionSliderValue].resolution.x, (int)selectedResolutions [lastResolutionSliderValue].resolution.y, true);
			tempLastResolutionSliderValue = lastResolutionSliderValue;

			currentResolution = lastResolutionSliderValue;
			ScrGameData.instance.qualityLevel = currentResolution;
			ScrSaveLoadManager.instance.SaveData (settingSectionsEnum.Gamedata);
		}
	}

	/// <summary>
	/// num must be a valid index; this neither saves the choice nor updates currentResolution.
	/// </summary>
	public void SetResolution (int num) {	
		Screen.SetResolution ((int)selectedResolutions [num].resolution.x, (int)selectedResolutions [num].resolution.y, true);
	}
		
	public void SoundsControle (float input) {
		AudioListener.volume = input;
		ScrGameData.instance.audioVolume = input;
		ScrSaveLoadManager.instance.SaveData (settingSectionsEnum.Gamedata);
		ScrGuiManager.instance.ChekAudioIcons ();
	}

	/// <summary>
	/// true lets the system sleep timeout apply; false keeps the screen awake.
	/// </summary>
	public void	BattrySaver (bool flag) {
		if (flag) {
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		} else {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		ScrGameData.instance.saveBattry = flag;
		ScrSaveLoadManager.instance.SaveData (settingSectionsEnum.Gamedata);
		ScrGuiManager.instance.BattrySaver ();
	}

	public void RestorePurchases () {
		ChekGarageShopData ();
	}

	/// <summary>
	/// Unlocks each car whose Soomla item balance is above zero, passing the item id to OpenCar.
	/// </summary>
	public void ChekGarageShopData () {
		foreach (Soomla.Store.VirtualGood goods in Soomla.Store.StoreInfo.Goods) {
			if (Soomla.Store.StoreInventory.GetItemBalance (goods.ItemId) > 0) {
				ScrChracterManager.instance.OpenCar (goods.ItemId);
			}
		}
	}

	/// <summary>
	/// SoundsControle and BattrySaver each save, so loading the defaults also writes the data back
	/// twice.
	/// </summary>
	public void	SetDefaultSetting () {
		SoundsControle (ScrGameData.instance.audioVolume);
		BattrySaver (ScrGameData.instance.saveBattry);
		LoadDefaultAA ();
	}
}
