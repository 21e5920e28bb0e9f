/*
 * Holds the player's profile, progress, settings and purchase flags on one component, reached
 * through a static instance that exists only after Initial runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrGameData : MonoBehaviour {

	public static ScrGameData instance;
	public int playerScore;
	public int playerTempScore;
	public string token = string.Empty;
	public string userId = string.Empty;
	public string userName = string.Empty;
	public string avatar = string.Empty;
	public string thumbnail = string.Empty;
	public int[] selectedChr;
	/// <summary>
	/// x is the car category index and y the second selectCar argument, as ScrGameManager.Restart
	/// passes them.
	/// </summary>
	public Vector2 selectedCar;
	public Color color;
	public int selectedRoad;
	public int playerLivesLeft;
	public float timeLeftToGetFreeCash;
	public bool isFirstTime = true;
	public bool getFreeTimeshift = true;
	public int timeshiftCount;
	public int playerMoney;
	/// <summary>
	/// ScrGameManager.GameOver keeps this between 0 and showAdsAfterDieNum.
	/// </summary>
	public int loseNum;
	public bool isGetFreeCar;
	public List<CarsData>	carsCategory = new List<CarsData>();
	public List<int>	ShopItemLeft = new List<int>();

	[Header("Game Setting")]
	public float	audioVolume;
	/// <summary>
	/// ScrGameSetting stores the chosen resolution index here.
	/// </summary>
	public int	qualityLevel;
	public int	antiAliasing;
	public bool	shortcutCreated;
	public bool	saveBattry;

	[Header("Shop Data")]
	public bool shield;
	public bool noAds;
	public bool premium01;
	public bool patternPack01;
	public bool carsPack01;
	
	public void Initial () {
		instance = this;
	}
}
