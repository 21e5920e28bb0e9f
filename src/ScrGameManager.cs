/*
 * Runs a round. Update, only in the game section, calls CalculateScore, which adds earnScoreByTime
 * every timeScore seconds and lets ChekDifficulty step through the scoreDifficultyLevels
 * thresholds. A round ends through Wasted, or through Busted when ChekBusted sees the player slow
 * for bustedTime; both lead to GameOver, which counts the loss, tells the GUI and saves. Reward
 * methods unlock and select cars or add cash. Restart or StartGame resets the round state before
 * play, and ScrGameData.instance and ScrChracterManager.instance must already exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrGameManager : MonoBehaviour {
	public static ScrGameManager	instance;

	public List<int>	scoreDifficultyLevels = new List<int>();

	public float	bustedTime;
	public int		loseNum = 0;
	public int		monyToGetGift;
	public	int		getScoreWhenEnemyDie = 30;
	public int		getScoreWhenTreeDie = 5;
	public int		getMoneyAfterLogin = 100;
	public float	timeToGetFreeCash;
	public float	minDistanceToGetBusted = 1f;
	public float	minSpeedToGetBusted = 0.1f;

	public float	timeScore;
	public int		earnScoreByTime;
	public ScrGiftMachine	giftMachine;

	public int		earnMoneyByAds;
	public float	inGameAudioMaxPitch;
	public float	inGameAudioMinPitch;

	public int		minFreeCashGift;
	public int		maxFreeCashGift;
	public GameObject	giftBox;

	public int	getFreeGiftCarAfterDie;
	public GameObject freeGiftCar;

	public int	showAdsAfterDieNum;

	[Header("Audio")]
	public AudioClip coinAudioClip;

	[Header("Debug")]
	public float	bustedTimer;
	public float	timer;
	public float 	tempTimeScale;
	public int		earnedScore;
	public bool		isBusted;
	public bool		isWasted;
	public float	felonyRate;
	public int	currentDifficulty;
	public float	DifficultyFactor;
	public int	plusScore;
	public int	targetScoreIndex;
	public float	minHeight = 0;
	public List<int> ChangeDifficultyOnScoreTemp = new List<int>();
	public List<int> ShopItemLeft = new List<int>();
	public Object obj;
	public string whoBusting;

	public int	num;
	public int	GiftNum;

	public void	Initial () {
		instance = this;
	}

	
	void	Start () {	
	}

	/// <summary>
	/// Unlike StartGame, this also reselects the saved car, resets the gift machine and clears
	/// bustedTimer.
	/// </summary>
	public void Restart () {
		ScrChracterManager.instance.selectCar ((int)ScrGameData.instance.selectedCar.x, (int)ScrGameData.instance.selectedCar.y);
		// A fresh copy, so the configured scoreDifficultyLevels list is not shared.
		ChangeDifficultyOnScoreTemp = new List<int> ();
		ChangeDifficultyOnScoreTemp.AddRange (scoreDifficultyLevels);
		isWasted = false;
		isBusted = false;
		currentDifficulty = 0;
		targetScoreIndex = 0;
		earnedScore = 0;
		timer = 0;
		giftMachine.Reset ();
		whoBusting = string.Empty;
		bustedTimer = 0;
	}

	public	void	StartGame () {
		ChangeDifficultyOnScoreTemp = new List<int> ();
		ChangeDifficultyOnScoreTemp.AddRange (scoreDifficultyLevels);
		isWasted = false;
		isBusted = false;
		currentDifficulty = 0;
		targetScoreIndex = 0;
		earnedScore = 0;
		timer = 0;
		whoBusting = string.Empty;
	}

	/// <summary>
	/// The first call gives car index 7 for free. Later calls charge monyToGetGift and pick a
	/// random gift, then find its carsCategory index by matching data.name; GiftNum is left
	/// unchanged if no name matches.
	/// </summary>
	public void GetGiftCar () {
		if (!ScrGameData.instance.isGetFreeCar) {
			GiftNum = 7;
			ScrGameData.instance.isGetFreeCar = true;
		} else {
			num = Random.Range (0, ScrChracterManager.instance.carsCategoryGifts.Count);
			ScrGameData.instance.playerMoney -= monyToGetGift;
			for (int i = 0; i < ScrChracterManager.instance.carsCategory.Length; i++) {
				if (ScrChracterManager.instance.carsCategoryGifts [num].data.name == ScrChracterManager.instance.carsCategory [i].data.name) {
					GiftNum = i;
					break;
				}
			}
		}
		string sub = string.Empty;
		// An already unlocked car is still selected and saved, only labelled Try Again.
		if (ScrChracterManager.instance.carsCategory [GiftNum].data.isLock) {
			ScrChracterManager.instance.carsCategory [GiftNum].data.isLock = false;
			sub = "New Car";
		} else {
			sub = "Try Again";
		}
		ScrChracterManager.instance.selectCar (GiftNum, 0);
		ScrChracterManager.instance.SaveCharactersData ();
		giftMachine.StartRoller (ScrChracterManager.instance.carsCategory [GiftNum].data.type, sub);
		ScrGuiManager.instance.startRollerBtn.SetActive (false);
		// The gift button offers the next spin only if it can be paid.
		ScrGuiManager.instance.ChekGift ();
	}

	/// <summary>
	/// Same as the tail of GetGiftCar for a given index, with no charge and no gift-button check.
	/// </summary>
	public	void	GetCustomeGiftCar (int num) {
		string	sub = string.Empty;
		if (ScrChracterManager.instance.carsCategory [num].data.isLock) {
			ScrChracterManager.instance.carsCategory [num].data.isLock = false;
			sub = "New Car";
		} else {
			sub = "Try Again";
		}
		ScrChracterManager.instance.selectCar (num, 0);
		ScrChracterManager.instance.SaveCharactersData ();
		giftMachine.StartRoller (ScrChracterManager.instance.carsCategory [num].data.type, sub);
		ScrGuiManager.instance.startRollerBtn.SetActive (false);
	}

	public	void	GetFreeCash () {
		// The int overload excludes the maximum, so the cash ranges from minFreeCashGift to
		// maxFreeCashGift - 1.
		int freeCash = Random.Range (minFreeCashGift, maxFreeCashGift);
		ScrGuiManager.instance.freeCashGiftLbl.gameObject.SetActive (true);
		ScrGuiManager.instance.freeCashGiftLbl.text = freeCash.ToString ();
		ScrGuiManager.instance.AddMoney (freeCash);
		ScrGuiManager.instance.freeCashGiftBox.GetComponent<TweenScale> ().PlayReverse ();

		NativeBridge.instance.StartService (1, 0);
	}

	public	void	ChekFreeGiftCar () {
		// GameOver caps loseNum at showAdsAfterDieNum, so this offer needs getFreeGiftCarAfterDie
		// at or below that cap.
		if (ScrGameData.instance.loseNum >= getFreeGiftCarAfterDie) {
			if (!ScrGameData.instance.isGetFreeCar) {
				ScrGuiManager.instance.giftBtn.GetComponent<TweenScale> ().PlayForward ();
				ScrGuiManager.instance.cashToWinCarLbl.text = "Win a new car";
			}
		}
	}

	public	void	CalculateScore () {
		if (isBusted || isWasted) {
			return;
		}
		// Uses scaled time and drops the overshoot: with timeScore 1 and earnScoreByTime 10,
		// roughly every second of play adds 10.
		if (timer < timeScore) {
			timer +=  Time.deltaTime;
		} else {
			earnedScore += earnScoreByTime;
			// playerScore keeps the best round score.
			if (earnedScore > ScrGameData.instance.playerScore) {
				ScrGameData.instance.playerScore = earnedScore;
			}
			timer = 0;
		}
		ChekDifficulty ();
	}

	public void	ChekDifficulty () {
		// Steps at most once per frame, when the score passes the current threshold; the last
		// threshold never triggers. The factor and the level sent to the GUI and spawner use the
		// value before the increment. With 4 thresholds the first step gives factor 0 and level 0,
		// and currentDifficulty tops out at 3. An empty list makes the index throw.
		if (earnedScore > (scoreDifficultyLevels [targetScoreIndex]) && targetScoreIndex < (scoreDifficultyLevels.Count - 1)) {
			DifficultyFactor = (float)currentDifficulty / scoreDifficultyLevels.Count;
			ScrGuiManager.instance.ShowNewLevel (currentDifficulty);
			ScrAiSpawner.instance.difficulty (currentDifficulty);
			currentDifficulty++;
			targetScoreIndex++;
			currentDifficulty = Mathf.Clamp (currentDifficulty, 0, scoreDifficultyLevels.Count - 1);
			targetScoreIndex = Mathf.Clamp (targetScoreIndex, 0, scoreDifficultyLevels.Count - 1);
			gd_ScrBlockManager.instance.ChekCopRoadBlockForAllBlocks ();
		}
	}

	float lastPitch;

	public void InGameAudioGetHigherBit (float value) {
		lastPitch = value;
		ScrGuiManager.instance.GetComponent<AudioSource> ().pitch = value;
	}

	/// <summary>
	/// Undetectable cars are never busted. whoBusting locks onto the first agent to call, so other
	/// agents are ignored until Restart or StartGame clears it.
	/// </summary>
	public void	ChekBusted (string agent) {
		if (ScrChracterManager.instance.lastSelectedCar.model.GetComponent<ScrCarController> ().unDetactable) {
			return;
		}
		if (whoBusting == string.Empty || whoBusting == agent) {
			whoBusting = agent;
			// bustedTimer only grows while the car is at or below minSpeedToGetBusted. It is not
			// reset when the car speeds up, so slow spells add up. The isBusted and isWasted
			// checks stop a second GameOver.
			if (ScrChracterManager.instance.lastSelectedCar.model.GetComponent<ScrCarController>().speedFactor > minSpeedToGetBusted || isBusted || isWasted) {
				return;
			}
			if (bustedTimer < bustedTime) {
				bustedTimer +=  Time.deltaTime;
			} else {
				Busted ();
				bustedTimer = 0;
			}
		}
	}

	public	void	Busted () {
		isBusted = true;
		GameOver ();
	}

	public	void	Wasted () {
		isWasted = true;
		GameOver ();
	}

	public	void	PlayCoinAudio () {
		GetComponent<AudioSource> ().PlayOneShot (coinAudioClip);
	}

	int xx;
	public	void	GameOver () {
		
		// Once loseNum reaches the cap it stays there on each later loss, so the test in ShowAds
		// keeps holding.
		ScrGameData.instance.loseNum++;
		ScrGameData.instance.loseNum = Mathf.Clamp (ScrGameData.instance.loseNum, 0, showAdsAfterDieNum);
		ScrGuiManager.instance.GameOver (isBusted, isWasted);
		ScrSaveLoadManager.instance.SaveData (settingSectionsEnum.Gamedata);
	}

	public	void	ShowAds () {
		if (ScrGameData.instance.loseNum == showAdsAfterDieNum) {
			NativeBridge.instance.VungleShowAds();
		}
	}

	void	Update () {
		if (ScrGuiManager.instance.currentSection == SectionEnum.game) {
			CalculateScore ();
		}
	}

}
