/*
 * Central UI hub for the scene. Other scripts reach it through the static instance. Switch moves
 * between sections such as menu, game, garage and the gift panels, and on the way resets the
 * gameplay managers, the music and the time scale. Game over and money payouts run as
 * self-repeating Invoke loops. Each frame, Update refreshes the score and money labels and polls
 * Escape, which replays the OnClick of the back target recorded by ChekButtonWithBackOrderList.
 * The remaining methods show, hide or fill NGUI widgets for the shop, garage, leaderboard,
 * settings and gifts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrGuiManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by Initial, so it is null until that has run.
    /// </summary>
    public static ScrGuiManager instance;
    /// <summary>
    /// Section last passed to Switch, except that a pause toggle stores game or pauseMenu depending
    /// on the resulting state; ChekBackBtnInSetting reads it.
    /// </summary>
    public SectionEnum currentSection;
    WordSpliter wp = new WordSpliter();
    [Header("Back Order Set")]
    public List<BackOrder> backOrderList = new List<BackOrder>();
    /// <summary>
    /// History of back targets that never holds the same object twice in a row; Escape removes its
    /// last entry.
    /// </summary>
    public List<GameObject> oldBackOrderList = new List<GameObject>();   
    //Menu UI
    [Header("Menu UI")]
    public UIPlayTween mainMenuForward;
    public UIPlayTween mainMenuReverse;
    public UIPlayTween InGameUiForward;
    public UIPlayTween InGameUiReverse;
    public UIPlayTween restartPanelForward;
    public UIPlayTween restartPanelReverse;
    public UILabel loginGiftMoneyLbl;
    public GameObject loginGiftLbl;

    //In Game UI
    [Header("In Game UI")]
    public UIPlayTween noticePanelForward;
    public UIPlayTween noticePanelReserve;
    /// <summary>
    /// Seconds between each one-unit transfer in UpdateMoney.
    /// </summary>
    public float updateEranedMoneyRate;
    public GameObject[] adsBtns;
    public UILabel playerScoreLbl;
    public UILabel playerTopScoreLbl;
    public UILabel moneyLbl;
    public GameObject pauseBtn;
    //Gmae Over
    public UIPlayTween gameoverMenuForward;
    public UIPlayTween gameoverMenuReverse;
    public UILabel gameOverLbl;
    public Material fixColorMat;
    /// <summary>
    /// Real (unscaled) seconds the game over slow-down lasts before the results panel appears.
    /// </summary>
    public float ShowGameOverTime;
    /// <summary>
    /// Accumulates unscaled time inside ShowGameOverPanel and is reset to 0 when the panel shows.
    /// </summary>
    public float ShowGameOverTimer = 0;
    /// <summary>
    /// Lower bound for Time.timeScale during the game over slow-down.
    /// </summary>
    public float minTimeScaleOnGameOver;
    [Header("Debug")]
    public int earnedMoney = 0;
    public float updateEranedMoneyTimer = 0;
    private Color tempColor;
    public int number;
    /// <summary>
    /// One indicator per level, indexed by ShowNewLevel; entering the menu and reaching game over
    /// hide all of them.
    /// </summary>
    public GameObject[] felonyRates;
   
   
   
    //Gift
    [Header("Gift Panel")]
    public GameObject giftMachine;
    public GameObject giftBtn;
    public GameObject getGiftBtn;
    public GameObject getFreeCashBtn;
    public UILabel cashToWinCarLbl;
    public GameObject startRollerBtn;
    public UILabel RollerBtnLbl;
    public UILabel freeCashGiftLbl;
    public GameObject freeCashGiftBox;
    public UILabel timeLeftToGetFreeCash;

    //Audio
    [Header("Audio Setting")]
    public AudioClip menuAudioClip;
    public float menuAudioVolume;
    public AudioClip gameAudioClip;
    public float gameAudioVolume;

    //Garage UI
    [Header("Garage UI")]
    public UITexture garageBg;
    public ColoredBg[] coloredBgs;
    public UILabel garageCarNameLbl;
    public UILabel garageCarTypeLbl;
    public UILabel garageCarDescriptionLbl;
    public UILabel openItemsLbl;
    public GameObject buyBtn;
    public UILabel priceLbl;   
    public GameObject restartBtn;    
    public UIGrid garageGrid;

    //Leaderboard
    [Header("LeaderBoard Panel")]
    public ScrLeaderboardManager leaboardManager;
    public GameObject leaderBoardBtn;
    public UIPlayTween leaderBoardForward;
    public UIPlayTween leaderBoardReverse;
    public GameObject leaderBoardItemPrefab;
    public ScrLeaderBoardPrefab userLeaderBoardPrefabs;
    public ScrLeaderBoardPrefab[] LeaderBoardPrefabs;
    public Transform mainScrollList;
    public GameObject connectionPanel;
    public UIButton leaderboardBackbtn;
    public List<string> userNames;
    public List<string> userIds;
    public UILabel userIdLbl;

    //Profile
    [Header("Profile")]
    public GameObject loginBtn;
    public GameObject profileBtn;
    public GameObject profileBackBtn;
    public UIPlayTween profileForward;
    public UIPlayTween profileReverse;
    public UILabel idLbl;
    public UILabel userNameLbl;
    public GameObject connectionInfo;
    public GameObject submitButton;

    //Setting
    [Header("Setting")]  
    public GameObject backToIngameMenuBtn;
    public GameObject backToMenuBtn;
    public GameObject audioIconOn;
    public GameObject audioIconOff;
    public GameObject battrySaverIconOn;
    public GameObject battrySaverIconOff;
    public GameObject restorePurchasesIconOn;
    public GameObject restorePurchasesIconOnOff;

    //Shop
    [Header("Shop")]
    public GameObject shopBtn;
    public ScrShopItemUI premium01;
    public ScrShopItemUI noAds;
    public ScrShopItemUI timeshift15;
    public ScrShopItemUI timeshift30;
    public ScrShopItemUI shield;
    public ScrShopItemUI allCars;
    public ScrShopItemUI allPatterns;

    //Camera Manager
    [Header("Camera Manager")]
    public GameObject inGameCamera;
    public GameObject garageCamera;
    /// <summary>
    /// Object that receives OnClick when Escape is pressed; while null, Escape only shortens the
    /// history.
    /// </summary>
    public GameObject currentBackOrder;
    /// <summary>
    /// Called from Awake; being public, it can also be reached by a SendMessage such as the one
    /// ScrInitialScripts sends.
    /// </summary>
    public void Initial()
    {
        instance = this;
    }
   
    void Awake()
    {
        Initial();
    }
    
    void Start()
    {
        // A new scene starts in the menu, offering the gift when the loaded save allows it.
        Switch(SectionEnum.menu);
        ChekGift();
    }

    /// <summary>
    /// Sets currentSection first, then runs the entry work of the target section; gameoverMenu,
    /// Setting and any other value only record the section.
    /// </summary>
    public void Switch(SectionEnum to)
    {
        currentSection = to;
        switch (to)
        {
            // Returning to the menu resets the run: score label, music, time scale, blocks, game
            // manager, AI, camera and the selected car. It also hides the garage camera, the gift
            // panels and the felony indicators.
            case SectionEnum.menu:
                playerScoreLbl.text = "0";
                playerScoreLbl.GetComponent<UIPlayTween>().Play(false);
                playerTopScoreLbl.text = ScrGameData.instance.playerScore.ToString();
                GetComponent<AudioSource>().clip = menuAudioClip;
                GetComponent<AudioSource>().volume = menuAudioVolume;
                // Stop before Play restarts the menu clip from its beginning even if it was
                // already playing; the volume ends at 1 after Play.
                GetComponent<AudioSource>().Stop();
                GetComponent<AudioSource>().Play();
                GetComponent<AudioSource>().volume = 1;
                Time.timeScale = 1;
                gd_ScrBlockManager.instance.ClearCreatedBlocks();
                gd_ScrBlockManager.instance.Restart();                           
                ScrGameManager.instance.Restart();
                ScrAiSpawner.instance.ClearAi();
                ScrAiSpawner.instance.Reset();
                ScrCameraController.instance.Restart();
                // The selected car may have no model yet, so Reset is only called when one is
                // assigned.
                if (ScrChracterManager.instance.lastSelectedCar.model)
                {
                    ScrChracterManager.instance.lastSelectedCar.model.GetComponent<ScrCarController>().Reset();
                }
                garageCamera.SetActive(false);
                giftMachine.SetActive(false);
                freeCashGiftBox.SetActive(false);
                foreach (var ofr in felonyRates)
                {
                    ofr.SetActive(false);
                }

                //Leaderboard
                leaboardManager.leaderboardClient.CancelAllRequests();
              
                break;

            case SectionEnum.preGame:        
                ScrGameManager.instance.StartGame();
                break;
            // Ads are shown before the run starts, then the in-game HUD tweens in and the main
            // menu tweens out.
            case SectionEnum.game:
                ScrGameManager.instance.ShowAds();               
                ScrGameManager.instance.StartGame();
                InGameUiForward.Play(true);
                mainMenuReverse.Play(true);
                break;
            // Shop data is checked and recalculated before the grid repositions. The garage camera
            // is then placed on the last selected car, which must have a model here.
            case SectionEnum.garage:
                ScrChracterManager.instance.ChekGarageShopData();
                garageCamera.SetActive(true);
                ScrChracterManager.instance.CalculateItemsShop();
                garageGrid.Reposition();
                garageCamera.GetComponent<ScrGarageCamera>().SetPosition(ScrChracterManager.instance.lastSelectedCar.model.localPosition);
                ScrChracterManager.instance.lastSelectedCar.model.GetComponent<UIPlayTween>().Play(true);
                break;
            case SectionEnum.GiftPanel:
                startRollerBtn.SetActive(true);
                giftMachine.SetActive(true);                
                getGiftBtn.SetActive(true);
                // Once the free car has been taken, the roller costs monyToGetGift; until then it
                // is labelled Free.
                if (ScrGameData.instance.isGetFreeCar)
                {
                    RollerBtnLbl.text = ScrGameManager.instance.monyToGetGift.ToString();
                }
                else
                {
                    RollerBtnLbl.text = "Free";
                }
                break;
            case SectionEnum.CashGiftPanel:
                freeCashGiftBox.SetActive(true);
                freeCashGiftBox.GetComponent<TweenScale>().PlayForward();
                freeCashGiftLbl.gameObject.SetActive(false);
              
                break;
            // Works as a toggle. A running game (timeScale above 0) is frozen and recorded as
            // pauseMenu; a frozen one resumes at scale 1 and is recorded as game, overriding the
            // value set at the top.
            case SectionEnum.pauseMenu:
                if (Time.timeScale > 0)
                {
                    Time.timeScale = 0;
                    currentSection = SectionEnum.pauseMenu;
                }
                else
                {
                    Time.timeScale = 1;
                    currentSection = SectionEnum.game;
                }
                break;
            case SectionEnum.gameoverMenu:           
                break;
            case SectionEnum.Setting:
            
                break;
            default:
              
                break;
        }
    }

    //Game
    public void StartGame()
    {
        Switch(SectionEnum.game);
    }

    //End GameScene
    public void GameOver(bool isBusted,bool isWasted)
    {
        // Pause is hidden and the notice panel shown at once, while the results panel comes later
        // from ShowGameOverPanel. If both flags are true, Wasted is shown because it is written
        // last; if neither is, the label keeps its previous text.
        pauseBtn.SetActive(false);
        noticePanelForward.Play(true);     
        if (isBusted)
        {
            gameOverLbl.text = "Busted";
        }
            
        if (isWasted)
        {
            gameOverLbl.text = "Wasted";
        }
        ShowGameOverPanel();
    }

    /// <summary>
    /// Self-repeating loop. Each call lowers Time.timeScale by the latest unscaled frame delta and
    /// clamps it between minTimeScaleOnGameOver and 1. For example, scale 1 with a 0.02 delta
    /// becomes 0.98. Once ShowGameOverTimer reaches ShowGameOverTime, the call restores normal
    /// speed, fills and reveals the results panel, and stops the loop.
    /// </summary>
    public void ShowGameOverPanel()
    {
        // The next call is scheduled before the check, so the final branch must call CancelInvoke
        // to end the loop it has just extended.
        Invoke("ShowGameOverPanel",Time.deltaTime);
        if(ShowGameOverTimer<ShowGameOverTime)
        {
            ShowGameOverTimer += Time.unscaledDeltaTime;
            Time.timeScale -= Time.unscaledDeltaTime;
            Time.timeScale = Mathf.Clamp(Time.timeScale, minTimeScaleOnGameOver, 1);
        }
        else
        {
            ShowGameOverTimer = 0;
            Time.timeScale = 1;
            gameoverMenuForward.Play(true);
            noticePanelForward.Play(false);
            playerScoreLbl.text = ScrGameManager.instance.earnedScore.ToString();
            playerScoreLbl.GetComponent<UIPlayTween>().Play(true);
            playerTopScoreLbl.text = "Top : " + ScrGameData.instance.playerScore.ToString();          
            // Lose count and money are read again so the gift button matches the state after this
            // run.
            ChekGift();
            // Music is halved while the results panel is up.
            GetComponent<AudioSource>().volume = .5f;
            pauseBtn.SetActive(true);
            ChekAdsButton();
            foreach (var ofr in felonyRates)
            {
                ofr.SetActive(false);
            }
            CancelInvoke("ShowGameOverPanel");
        } 
    }
    
    /// <summary>
    /// The gift button pops in when the player can afford monyToGetGift, or has lost at least
    /// getFreeGiftCarAfterDie times without having taken the free car. Otherwise it shrinks and the
    /// label shows the shortfall; for example, price 500 with 320 money reads "180 Cash To go".
    /// </summary>
    public void ChekGift()
    {       
        if (ScrGameData.instance.playerMoney >= ScrGameManager.instance.monyToGetGift || (ScrGameData.instance.loseNum >= ScrGameManager.instance.getFreeGiftCarAfterDie && ScrGameData.instance.isGetFreeCar == false))
        {
            giftBtn.GetComponent<TweenScale>().PlayForward();
            cashToWinCarLbl.text = "Win a new car";
        }
        else
        {
            giftBtn.GetComponent<TweenScale>().PlayReverse();
            cashToWinCarLbl.text = (ScrGameManager.instance.monyToGetGift - ScrGameData.instance.playerMoney).ToString() + " Cash To go";
        }
    }

    public void UpdateLabels()
    {
        playerScoreLbl.text = ScrGameManager.instance.earnedScore.ToString();
        playerTopScoreLbl.text ="Top : "+ ScrGameData.instance.playerScore.ToString();
        moneyLbl.text = ScrGameData.instance.playerMoney.ToString();
    }

    /// <summary>
    /// time is the number of seconds left, shown as hours:minutes. Any remainder of 60 seconds or
    /// less shows one minute. Examples: 3725 gives 01:02, 45 and 60 give 00:01, and 0 switches to
    /// the claim text and pops the button in.
    /// </summary>
    public void UpdateFreeCashTimer(int time)
    {
       
        int hours = time / 3600;
        int minutes = 0;
        if(time>60)
            minutes= (time%3600)/60;
        else if(time==0)
        {
            minutes = 0;
        }else
        {
            minutes = 1;
        }
        string hoursTxt = hours.ToString("00");
        string minutesTxt = minutes.ToString("00");
        
        if (time>0)
        {
            timeLeftToGetFreeCash.text = "Free cash in "+hoursTxt+":"+minutesTxt;
            getFreeCashBtn.GetComponent<TweenScale>().PlayReverse();
        }       
        else
        {
            timeLeftToGetFreeCash.text = "Get Free Cash!";
            getFreeCashBtn.GetComponent<TweenScale>().PlayForward();
        }
    }

    //new money update
    public void AddMoney(int money)
    {
        // Replaces any amount UpdateMoney is still paying out instead of adding to it; this method
        // does not start UpdateMoney itself.
        earnedMoney = money;       
    }

    /// <summary>
    /// Self-repeating loop on scaled time. Every updateEranedMoneyRate seconds, one unit moves from
    /// earnedMoney to playerMoney. When earnedMoney is 0 or below, the loop stops, the gift button
    /// is rechecked and game data is saved. If earnedMoney is already 0, the first call saves at
    /// once.
    /// </summary>
    public void UpdateMoney()
    {
        // The next call is scheduled first, so the CancelInvoke below is what ends the loop.
        Invoke("UpdateMoney", Time.deltaTime);
        if (updateEranedMoneyTimer<updateEranedMoneyRate)
        {
            updateEranedMoneyTimer += Time.deltaTime;
        }
        else
        {
            updateEranedMoneyTimer = 0;
            ScrGameData.instance.playerMoney+=1;
            earnedMoney-=1;
        }
        if(earnedMoney<=0)
        {
            CancelInvoke("UpdateMoney");
            ChekGift();
            ScrSaveLoadManager.instance.SaveData(settingSectionsEnum.Gamedata);
        }       
    }

    /// <summary>
    /// level indexes felonyRates directly and must be within its length; all indicators are hidden
    /// before the chosen one fades in.
    /// </summary>
    public void ShowNewLevel(int level)
    {
        foreach (var ofr in felonyRates)
        {
            ofr.SetActive(false);
        }
        felonyRates[level].SetActive(true);
        felonyRates[level].GetComponent<TweenAlpha>().PlayForward();
    }
    /// <summary>
    /// Audio counts as off only when the global listener volume is exactly 0, the value
    /// ScrInitialScripts sets in Awake.
    /// </summary>
    public void ChekAudioIcons()
    {
        if(AudioListener.volume==0)
        {
            audioIconOff.SetActive(true);
            audioIconOn.SetActive(false);
        }
        else
        {
            audioIconOff.SetActive(false);
            audioIconOn.SetActive(true);
        }
    }
    /// <summary>
    /// Only the icons follow ScrGameData.saveBattry here; the flag itself is not changed. The On
    /// icon shows while saveBattry is false.
    /// </summary>
    public void BattrySaver()
    {
        if(!ScrGameData.instance.saveBattry)
        {
            battrySaverIconOn.SetActive(true);
            battrySaverIconOff.SetActive(false);
        }else
        {
            battrySaverIconOn.SetActive(false);
            battrySaverIconOff.SetActive(true);
        }       
    }
    public void RestorePurchases(bool flag)
    {
        if (flag)
            restorePurchasesIconOn.SetActive(true);
        else
            restorePurchasesIconOn.SetActive(false);
    }
    /// <summary>
    /// Settings opened from the menu get the back-to-menu button; from any other section, for
    /// example while paused, they get the back-to-game one.
    /// </summary>
    public void ChekBackBtnInSetting()
    {
        if(currentSection==SectionEnum.menu)
        {
            backToMenuBtn.SetActive(true);
            backToIngameMenuBtn.SetActive(false);
        }
        else
        {
            backToMenuBtn.SetActive(false);
            backToIngameMenuBtn.SetActive(true);
        }
    }
    //Garage
    public void GarageBuyOrSelectItem(bool buy,string price,string itemId)
    {
        // For an item not yet owned, the buy button replaces restart and carries itemId for
        // ScrBuyItemOrder. A dollar sign is appended to the price, so "250" reads "250$".
        if(buy)
        {
            buyBtn.SetActive(true);
            restartBtn.SetActive(false);
            buyBtn.GetComponent<ScrBuyItemOrder>().itemId = itemId;
            priceLbl.text = price + "$";
        }
        else
        {
            buyBtn.SetActive(false);
            restartBtn.SetActive(true);
        }
    }

    //Login Button
    public void ChekLoginBtn(bool activate)
    {
        
        // Disabling turns off the collider as well as the visual state, so the button neither
        // looks clickable nor receives clicks.
        if (!activate)
        {
            loginBtn.GetComponent<BoxCollider2D>().enabled = false;
            loginBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);

        }
        else
        {
            loginBtn.GetComponent<BoxCollider2D>().enabled = true;
            loginBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);

        }
    }

    //Ads Button

    public void ChekAdsButton()
    {
        // Every ad button follows Vungle's ad availability at the moment of the call;
        // ShowGameOverPanel calls this again at each game over.
        if(Vungle.isAdvertAvailable())
        {

            foreach (var btn in adsBtns)
            {
                btn.GetComponent<BoxCollider2D>().enabled = true;
                btn.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);           
            }
        }
        else
        {
            foreach (var btn in adsBtns)
            {
                btn.GetComponent<BoxCollider2D>().enabled = false;
                btn.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);            
            }
        }
    }

    //logingift
    public void ShowLoginMoneyGift(string money)
    {
        loginGiftMoneyLbl.text = money;
        loginGiftLbl.GetComponent<TweenAlpha>().PlayForward();
    }
    #region Leaderboard
    //Leaderboard
    public void CreateMainLeaderBoardList(UserInfo allUsersInfo,UserInfo userInfo)
    {
        // The leaderboard place is used directly as the slot index, so it must lie within
        // LeaderBoardPrefabs. The row whose id matches the current user gets the selected colour,
        // and every other row the default.
        int id = allUsersInfo.placeInLeaderboard;
        LeaderBoardPrefabs[id].SetLeaderBoardPrefabData((allUsersInfo.nickName), (allUsersInfo.score.ToString()), id);
        if (allUsersInfo.id == userInfo.id)
        {
            LeaderBoardPrefabs[id].bgColor.color = LeaderBoardPrefabs[id].bgSelectedColor;
        }else
        {
            LeaderBoardPrefabs[id].bgColor.color = LeaderBoardPrefabs[id].bgDefaultColor;
        }
    }

    /// <summary>
    /// Resets every slot to placeholder text, passing the name through wp.SplitTheWord as the other
    /// overload does.
    /// </summary>
    public void ClearUnuseLeaderboardParts()
    {

        for (int i = 0; i < LeaderBoardPrefabs.Length; i++)
        {
           string name = "Unregistered";
            LeaderBoardPrefabs[i].nameLbl.text = wp.SplitTheWord(name, 2);
            LeaderBoardPrefabs[i].scoreLbl.text = "---";
            LeaderBoardPrefabs[i].placeLbl.text = "--";
        }
    }

    /// <summary>
    /// Only slots with an index above maxLen are reset; slot maxLen and those below keep their
    /// data. For example, maxLen 4 clears slots 5 onward.
    /// </summary>
    public void ClearUnuseLeaderboardParts(int maxLen)
    {

        for (int i = 0; i < LeaderBoardPrefabs.Length; i++)
        {
            if (i > maxLen)
            {
                string name = "ثبت نشده";
                LeaderBoardPrefabs[i].nameLbl.text = wp.SplitTheWord(name, 2);
                LeaderBoardPrefabs[i].scoreLbl.text = "---";
                LeaderBoardPrefabs[i].placeLbl.text = "--";
            }
        }
    }
    /// <summary>
    /// Fills the separate row for the current user; places of 20 or less get the selected
    /// background colour.
    /// </summary>
    public void CreateUserBoard(UserInfo userInfo)
    {       
        userLeaderBoardPrefabs.nameLbl.text = userInfo.nickName;
        userLeaderBoardPrefabs.scoreLbl.text = userInfo.score.ToString();

        if (userInfo.placeInLeaderboard<=20)
        {
            userLeaderBoardPrefabs.bgColor.color = userLeaderBoardPrefabs.bgSelectedColor;
        }
        else
        {
            userLeaderBoardPrefabs.bgColor.color = userLeaderBoardPrefabs.bgDefaultColor;
        }
        userLeaderBoardPrefabs.placeLbl.text = (userInfo.placeInLeaderboard > 1) ? userInfo.placeInLeaderboard.ToString(): userInfo.placeInLeaderboard.ToString();
    }
    #endregion
    //Garage
    public void setGarageCarName(string name,string type,string description)
    {
        // The background tween restarts toward the colour of the first ColoredBg whose name equals
        // type. With no match, the background keeps its colour and only the labels change.
        garageCarNameLbl.text = name;
        garageCarTypeLbl.text = type;
        garageCarDescriptionLbl.text = description;
        foreach (var coloredBg in coloredBgs)
        {
            if(coloredBg.name==type)
            {
                garageBg.GetComponent<TweenColor>().to = coloredBg.color;
                garageBg.GetComponent<TweenColor>().ResetToBeginning();
                garageBg.GetComponent<TweenColor>().PlayForward();
                return;
            }
        }
        return;
    }

    /// <summary>
    /// Shows progress as open/from, for example 3/12.
    /// </summary>
    public void SetGarageOpenedItems(int open,int from)
    {
        openItemsLbl.text = open.ToString()+"/"+from.ToString();
    }

    //Shop Panel
    public void UpdateShopItems()
    {
        // Each item shows its market price and how many the player owns.
        ScrShopItemUI[] items = { premium01, noAds, timeshift15, timeshift30, shield, allCars, allPatterns };
        // Must stay in the same order as items, since each index pairs a UI row with its store id.
        // Find returns null for an id missing from StoreInfo.Goods, and the cast needs a market
        // purchase type, so either case throws here.
        string[] itemIds = { "premium01", "noAds", "timeshift15", "timeshift30", "shield", "carsPack01", "patternPack01" };
        for (int i = 0; i < items.Length; i++)
        {
            Soomla.Store.VirtualGood good = Soomla.Store.StoreInfo.Goods.Find(g => g.ItemId == itemIds[i]);
            items[i].priceLbl.text = ((Soomla.Store.PurchaseWithMarket)good.PurchaseType).MarketItem.Price.ToString();
            items[i].itemCountLbl.text = Soomla.Store.StoreInventory.GetItemBalance(itemIds[i]).ToString();
        }
    }
    //Quite game
    public void QuitGame()
    {
        Application.Quit();
    }
    /// <summary>
    /// Receives the button just pressed. Every backOrderList entry whose inputKey matches sets
    /// currentBackOrder, so with duplicates the last entry wins. A target is pushed onto the
    /// history only if it differs from the last entry: pressing A, B, B leaves [A, B].
    /// </summary>
    public void ChekButtonWithBackOrderList(GameObject button)
    {
        foreach (var item in backOrderList)
        {
            if(button==item.inputKey)
            {                
                if(item.backOrder)
                {
                    
                    // An empty history takes the target directly; the next check then sees it as
                    // the last entry and skips a second add.
                    if (oldBackOrderList.Count==0)
                    {
                        oldBackOrderList.Add(item.backOrder);                       
                    }
                    if (oldBackOrderList.Count>0&&oldBackOrderList[oldBackOrderList.Count-1]!=item.backOrder)
                    {                       
                        oldBackOrderList.Add(item.backOrder);                   
                    }
                    currentBackOrder = item.backOrder;
                }else
                {
                    currentBackOrder = null;
                }               
            }
        }
    }

    /// <summary>
    /// On Escape, the last history entry is removed, then OnClick is sent to currentBackOrder if
    /// one is set. currentBackOrder is not moved back to the previous history entry here.
    /// </summary>
    public void BackOrderAction()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(oldBackOrderList.Count>0)
            {
                oldBackOrderList.RemoveAt(oldBackOrderList.Count - 1);
            }
            
            if (currentBackOrder)
            {
                currentBackOrder.SendMessage("OnClick");
            }
        }
    }
    /// <summary>
    /// Any other text written into the score or money label lasts only until the next frame,
    /// because both are rewritten here from ScrGameManager and ScrGameData.
    /// </summary>
    void Update()
    {
        playerScoreLbl.text = ScrGameManager.instance.earnedScore.ToString();
        moneyLbl.text = ScrGameData.instance.playerMoney.ToString();
        BackOrderAction();
    }
}
