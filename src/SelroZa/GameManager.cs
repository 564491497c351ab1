/*
 * Acts as a singleton that survives scene loads: it links the sibling manager components on its
 * GameObject, loads saved progress and switches the game between its screen states. Awake must run
 * first, because it sets _theGamemanagerInstance, which LoadGameData and InAppPurchase use to
 * reach this object; it then records the first run, raises the session count and loads PlayerPrefs
 * into the fields. StartGame, PauseGame, ShowShop and MainScreen each switch the same set of
 * panels and set gameStarted, allowJump and, in some cases, Time.timeScale. Winning a level or
 * dying starts a coroutine that waits 2.5 seconds and then advances the shared interstitial
 * counter; ads are skipped while noads is 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.adjust.sdk;
using System;
using GameAnalyticsSDK;
using UnityEngine.SceneManagement;

namespace SelroZa
{
public class GameManager : MonoBehaviour
{

    #region GameVariables

    /// <summary>
    /// 1 once ads are removed by a store purchase or by spending stars, otherwise 0; LoadGameData
    /// reads it from the noads key.
    /// </summary>
    public int noads;

    public float updateFrequencyTimer;

    /// <summary>
    /// USD DOLLARCOINS MONEYS
    /// </summary>
    public float dollarCoins = 10f;

    /// <summary>
    /// STARS COINS
    /// </summary>
    public int premiumCoins = 0;
    public int ballPrice = 1000;

    /// <summary>
    /// Open game count
    /// </summary>
    public int sessionNumber = 0;

    /// <summary>
    /// jus counter - increase,only. ADD incentive number
    /// </summary>
    public int adsPlayed = 0;

    public string playerName;

    /// <summary>
    /// current player score
    /// </summary>
    public float playerScore;

    /// <summary>
    /// add value to score
    /// </summary>
    public float scorePointValue;

    /// <summary>
    /// number of player level - starts on 0
    /// </summary>
    public int playerLevel = 0;

    /// <summary>
    /// gamemanager player
    /// </summary>
    public static GameManager _theGamemanagerInstance = null;

    /// <summary>
    /// is this player allowed to jump
    /// </summary>
    public bool allowJump = false;

    /// <summary>
    /// is the game currently ongoing and goes subsequent to the variable levelcounter.
    /// </summary>
    public bool gameStarted = false;

    private SaveGameData _saveGameData;
    private LoadGameData _loadGameData;

    public AdsManager _adsMangaer;
    public AnalyticsManager _analyticsManager;
    public AudioManager _audioManager;
    public ButtonClicksManager _buttonClicksManager;
    public FacebookManager _facebookManager;
    public InAppPurchase _inAppPurchase;
    public FirebaseNotificationsManager _firebasenotificationsManager;
    public PopUpManager _popUpManager;
    public StatsManager _statsManager;
    public UIManager _uiManager;

    public DebugManager _debugManager;
    public SetupGameManager _setupGameManager;
    public GamePlayScoringSystem _gamePlayScoring;
    public AmazonToutnamentsStandard _amazonTournament;


    #endregion
    public Animator endlevelAnimation;

    public Text premiumCoinsCountText;

    public GameObject mainScreen;
    public GameObject tutorialButton;
    public GameObject sliderPowerUp;
    public GameObject clickButton;
    public GameObject feverModeGameCanvas;
    public GameObject pauseButton;
    public GameObject backgroundAnimations;
    public GameObject shopScreen;
    public GameObject noCoinsPanel;

    public GameObject buyCoins;
    public GameObject boughtCoins;

    public GameObject specialOfferPanel;

    public GameObject buttonBuyStars;
    public GameObject buttonEarnStars;

    public GameObject earnStars;
    public GameObject earnedStars;

    public GameObject noAdsButtonIOS;
    public GameObject noAdsButtonAndroid;

    public GameObject levelCounter;
    public GameObject premiumStarsCounter;
    public GameObject scoreProgress;

    /// <summary>
    /// tournament notificatiom - when tournament is active, saying you can earn something by gettign score points
    /// </summary>
    public GameObject tournamentNotification;
    public GameObject tournamentButtonPanel;
    public GameObject notificationsPanel;
    public GameObject tournamentUnabavilableButton;
    public GameObject leaderboardButton;
    public Canvas tournamentCanvas;

    /// <summary>
    /// Set by ActivateTournament and DeActivateTournament and re-read from PlayerPrefs by
    /// CheckTournament.
    /// </summary>
    public bool tournamentActive;
    public double tournamentEndDate ;
    public int tournamentScoreCount;
    public int previousTournamentScore;

    public int timeToShowAd = 4;
    public int timeToShowIntertistial = 2;

    /// <summary>
    /// Counts calls to timeToShowAdsCounter and runs from 0 to 16; wins and deaths both advance it.
    /// </summary>
    public int timeToShowAds = 0;
    /// <summary>
    /// Counts calls to timeToShowAdsCounterDeath; it returns to 0 after an ad is shown on the
    /// second call.
    /// </summary>
    public int timeToShowAdsDeath = 0;
    public int totalDeaths = 0;
    public delegate void UpdateUI();
    public event UpdateUI OnUpdateUI;
    public bool isPaused = false;

    public bool changedBall;

    private void Awake()
    {
        GameAnalytics.Initialize();


        // A later copy, such as one in a newly loaded scene, destroys itself and returns before
        // loading data, so saved data is loaded only into the first instance.
        if (_theGamemanagerInstance == null)
        {
            _theGamemanagerInstance = this;
        }
        else if (_theGamemanagerInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        // set script references
        _debugManager = GetComponent<DebugManager>();
        // Every manager must sit on this same GameObject; if one is missing, GetComponent leaves
        // its field null.
        _saveGameData = GetComponent<SaveGameData>();
        _loadGameData = GetComponent<LoadGameData>();
        _setupGameManager = GetComponent<SetupGameManager>();
        _audioManager = GetComponent<AudioManager>();
        _gamePlayScoring = GetComponent<GamePlayScoringSystem>();
        _amazonTournament = GetComponent<AmazonToutnamentsStandard>();
        _adsMangaer = GetComponent<AdsManager>();
        _facebookManager = GetComponent<FacebookManager>();
        _statsManager = GetComponent<StatsManager>();
        _firebasenotificationsManager = GetComponent<FirebaseNotificationsManager>();

        //if game has opend for the first time in app lifetime, save it now:
        if (PlayerPrefs.GetInt("sessionNumber") == 0)
        {
            _saveGameData.SaveGameFirstTime();
        }
        //increase session count. do it after first save
        _saveGameData.IncreaseSessionCount();

        // Overwrites inspector defaults such as dollarCoins and noads with the stored values, so
        // the noads check below uses the saved flag.
        _loadGameData.LoadGame();

        gameStarted = false;
        timeToShowAds = 0;
        timeToShowAdsDeath = 0;
        if (noads == 1)
        {
            noAdsButtonAndroid.SetActive(false);
        } else
        {
            noAdsButtonAndroid.SetActive(true);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        float dollaraspaid=dollarCoins;
       dollaraspaid = dollaraspaid + 1;
       
        dollarCoins = dollaraspaid;
        feverModeGameCanvas.SetActive(false);

        premiumCoinsCountText.text = premiumCoins.ToString();

        previousTournamentScore = 0;
        PlayerPrefs.SetInt("notifications",1);
    }

    #region Notification

    public void NotificationPanel()
    {
       tournamentCanvas.enabled = false;
       notificationsPanel.SetActive(true);
    }
    public void ShowNotificationPopUp()
    {
        _firebasenotificationsManager.enabled = true;
    }

    #endregion

    #region TournamentManagement

    public void ActivateTournament()
    {
        tournamentActive = true;

        PlayerPrefs.SetInt("tournamentActive", 1);
    }
    public void DeActivateTournament()
    {
        // Uses Unix epoch seconds. Subtracting 1000 places the end date about 17 minutes in the
        // past.
        DateTime start = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        double time =  (System.DateTime.UtcNow - start).TotalSeconds;
        tournamentEndDate = time-1000;
        tournamentActive = false;
        PlayerPrefs.SetInt("tournamentActive", 0);
    }

    #endregion
    #region AdContorl
    public void timeToShowAdsCounter()
    {
        // The first call ever only sets firstad; no ad is considered and the counter does not
        // advance.
        if (PlayerPrefs.GetInt("firstad") == 0)
        {  
            PlayerPrefs.SetInt("firstad", 1);
            Debug.Log("prvi put palim app");
        }
        else
        {
            Debug.Log("e vec sam se igrao sad me smaraj sa reklamam");


            // Of the 17 counter values from 0 to 16, these six allow an interstitial.
            if(timeToShowAds==2 || timeToShowAds==4 || timeToShowAds == 7 || timeToShowAds == 10 || timeToShowAds == 13 || timeToShowAds == 16)
            {
                if (_theGamemanagerInstance.noads == 0)
                {
                    // If no interstitial is ready, a load is requested and this slot passes
                    // without an ad; the slot is not retried.
                    if (IronSource.Agent.isInterstitialReady())
                    {
                        PauseGame();
                        // At playerLevel 6 the game still pauses, but no interstitial is shown.
                        if (playerLevel != 6)
                        {
                            _adsMangaer.ShowIntertistial();
                        }                        
                    }
                    else
                    {
                        IronSource.Agent.loadInterstitial();
                    }
                }
            }
            timeToShowAds++;
            // Wraps the counter to 0, so the same pattern of six ad slots repeats every 17 calls.
            if (timeToShowAds == 17)
            {
                timeToShowAds = 0;
            }


        }
    }

    public void timeToShowAdsCounterDeath()
    {
        timeToShowAdsDeath++;
        // The counter is checked after incrementing, so the ad branch is reached on the second
        // call after a reset.
        if (timeToShowAdsDeath == 2)
        {
            if (_theGamemanagerInstance.noads == 0)
            {
                PauseGame();

                _adsMangaer.ShowIntertistial();

                timeToShowAdsDeath = 0;
            }
        }
    }

    #endregion

    #region Tournament MGMT
    public void CheckTournament()
    {
        // A missing key reads as 0, which counts as inactive.
        tournamentActive = PlayerPrefs.GetInt("tournamentActive") == 1;
    }
    #endregion



    // Update is called once per frame
    void Update()
    {
        // Unity maps the Android back button to Escape. On Android the app is sent to the
        // background through moveTaskToBack; other platforms quit.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android)
            {

                AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call<bool>("moveTaskToBack", true);

            }
            else
            {
                Application.Quit();
            }



        }






    }

    public void ValuesChanged()
    {
        // Raising an event with no subscribers would throw, so the call is guarded.
        if(OnUpdateUI != null)
        {
            OnUpdateUI();
        }
        else
        {
        }

    }
    public void CompleteLevel()
    {
        _setupGameManager.clickButton.SetActive(false);
        allowJump = false;
        // The level is increased before the progression event and before WaitEnd calls SaveGame
        // 0.2 seconds later.
        playerLevel = playerLevel + 1;
        _audioManager.PlayWIn();
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "game", playerLevel);
        // StartCoroutine with a string finds the method by name, so renaming WaitEnd or
        // WaitToShowAds breaks these calls silently.
        StartCoroutine("WaitEnd");
        Handheld.Vibrate();
        feverModeGameCanvas.SetActive(false);
        StartCoroutine("WaitToShowAds");
        // Leaderboard submission runs only while the stats component is enabled. Any exception
        // from it is swallowed, so level completion still finishes.
        if (_statsManager.enabled == true) { 
        try
        {
            _statsManager.SubmitScoreToLeaderBoard();
        }
        catch
        {

        }
        }

        #region Tournament
        if (tournamentActive)
        {
            // The tournament count is written to PlayerPrefs at once, not left until the next
            // save.
            tournamentScoreCount++;
            PlayerPrefs.SetInt("tournamentScoreCount",tournamentScoreCount);
            GetComponent<AmazonToutnamentsStandard>().SubmitMatchScore();

        }
        #endregion



    }

    #region Times

    /// <summary>
    /// WaitForSeconds counts scaled time, so while Time.timeScale is 0 these waits do not run down.
    /// </summary>
    IEnumerator WaitToShowPanel()
    {
        yield return new WaitForSeconds(2.5f);
        NotificationPanel();
    }

        IEnumerator WaitToShowAds()
    {
        yield return new WaitForSeconds(2.5f);
        timeToShowAdsCounter();

    }
    IEnumerator WaitToShowAdsDeath()
    {
        yield return new WaitForSeconds(2.5f);
        timeToShowAdsCounterDeath();

    }

    /// <summary>
    /// Saves first, then lets SetupGameNow rebuild the level before the win particles and win
    /// animation start.
    /// </summary>
    IEnumerator WaitEnd() {
        yield return new WaitForSeconds(0.2f);
        _saveGameData.SaveGame();



        _setupGameManager.SetupGameNow();

        _setupGameManager.winParticles.SetActive(true);

        _setupGameManager.levelCanvasAnimator.SetTrigger("win");
        

    }

    #endregion
    /// <summary>
    /// Deaths also go through WaitToShowAds, so wins and deaths share the same 17-step ad counter.
    /// </summary>
    public void RebootLevelAfterDeath()
    {
        _setupGameManager.clickButton.SetActive(false);

        allowJump = false;
        _setupGameManager.levelCanvasAnimator.SetTrigger("end");
        _setupGameManager.SetupGameNow();
        

        // Unlike CompleteLevel, this event carries no level number.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "game");

        StartCoroutine("WaitToShowAds");
    }

    private void OnApplicationQuit()
    {
        // The save runs outside the try, so it happens before the tournament submit is attempted.
        _saveGameData.SaveGame();
        try
        {
            // If the component is missing, GetComponent returns null; the resulting exception is
            // swallowed together with any failure from the submit.
            GetComponent<AmazonToutnamentsStandard>().SubmitMatchScore();
            previousTournamentScore = 0;
        }
        catch { 
        
        }
        
    }
    #region ButtonActions
    public void EntereingKosTriger()
    {
        endlevelAnimation.SetTrigger("endfocus");
    }


    public void SetupTournamentNotification()
    {
        if (tournamentActive)
        {
            tournamentNotification.SetActive(true);
        } else
        {
            tournamentNotification.SetActive(false);
        }
      }

    /// <summary>
    /// Also resumes after a pause: Time.timeScale returns to 1, and if the ball was changed while
    /// paused the player object is rebuilt once.
    /// </summary>
    public void StartGame()
    {
        mainScreen.SetActive(false);
        tutorialButton.SetActive(false);
        sliderPowerUp.SetActive(true);
        levelCounter.SetActive(true);
        scoreProgress.SetActive(true);
        premiumStarsCounter.SetActive(true);
        clickButton.SetActive(true);
        gameStarted = true;
        pauseButton.SetActive(true);
        backgroundAnimations.SetActive(true);
        SetupTournamentNotification();
        tournamentButtonPanel.SetActive(false);
        if (!tournamentActive)
        {
            tournamentUnabavilableButton.SetActive(false);
        }

        #region Ads
        // Hidden during play whatever noads holds; PauseGame and MainScreen show it again based on
        // noads.
        noAdsButtonAndroid.SetActive(false);
        #endregion


        backgroundAnimations.GetComponent<Animator>().enabled = true;
        allowJump = true;
        Time.timeScale = 1;

        if(isPaused && changedBall)
        {
            _setupGameManager.ReplaceInstantiatePlayer();
            changedBall = false;
        }
      

        isPaused = false;
    }

    public void GetTournamentInfoVerification()
    {
        _amazonTournament.StartCoroutine("GetTournaments");
    }


    #region PausinggMethods
    /// <summary>
    /// Works as a toggle on gameStarted. While playing it freezes time and shows the menu;
    /// otherwise it brings back the play HUD and sets timeScale to 1.
    /// </summary>
    public void PauseGame()
    {
        if (gameStarted)
        {
            isPaused = true;

            Time.timeScale = 0;
            mainScreen.SetActive(true);
            tutorialButton.SetActive(true);
            sliderPowerUp.SetActive(false);
            scoreProgress.SetActive(false);
            premiumStarsCounter.SetActive(false);
            levelCounter.SetActive(false);
            clickButton.SetActive(false);
            gameStarted = false;
            pauseButton.SetActive(false);
            allowJump = false;
            backgroundAnimations.SetActive(true);
            tournamentNotification.SetActive(false);

            if (!tournamentActive)
            {
                tournamentUnabavilableButton.SetActive(true);
            }else
            {
                tournamentUnabavilableButton.SetActive(false);
            }




            if(noads == 1)
            {
                noAdsButtonAndroid.SetActive(false);
            } else
            {
                noAdsButtonAndroid.SetActive(true);
            }

            tournamentButtonPanel.SetActive(true);

        } else
        {
            mainScreen.SetActive(false);
            tutorialButton.SetActive(false);
            sliderPowerUp.SetActive(true);
            scoreProgress.SetActive(true);
            levelCounter.SetActive(true);
            premiumStarsCounter.SetActive(true);
            clickButton.SetActive(true);
            gameStarted = true;
            pauseButton.SetActive(true);
            allowJump = true;
            Time.timeScale = 1;
            backgroundAnimations.GetComponent<Animator>().enabled = true;
            isPaused = false;

            if (noads == 1)
            {
                noAdsButtonAndroid.SetActive(false);
            }
            else
            {
                noAdsButtonAndroid.SetActive(true);
            }


        }
    }
    /// <summary>
    /// Sets gameStarted to false but leaves Time.timeScale and allowJump unchanged. It also removes
    /// the banner, which MainScreen shows again.
    /// </summary>
    public void ShowShop()
    {
        mainScreen.SetActive(false);
        tutorialButton.SetActive(false);
        sliderPowerUp.SetActive(false);
        levelCounter.SetActive(false);
        scoreProgress.SetActive(true);
        premiumStarsCounter.SetActive(true);
        clickButton.SetActive(true);
        gameStarted = false;
        pauseButton.SetActive(false);
        shopScreen.SetActive(true);
        backgroundAnimations.SetActive(false);
        tournamentUnabavilableButton.SetActive(false);
        noAdsButtonAndroid.SetActive(false);
        buttonBuyStars.SetActive(false);
        buttonEarnStars.SetActive(true);
        _adsMangaer.DestroyBanner();
        tournamentButtonPanel.SetActive(false);
        backgroundAnimations.GetComponent<Animator>().enabled = false;


    }
    /// <summary>
    /// Returns to the menu from the shop or from play and shows the banner again through
    /// Showagainbaner.
    /// </summary>
    public void MainScreen()
    {
        shopScreen.SetActive(false);

        mainScreen.SetActive(true);
        tutorialButton.SetActive(true);
        sliderPowerUp.SetActive(false);
        levelCounter.SetActive(false);
        scoreProgress.SetActive(false);
        premiumStarsCounter.SetActive(false);
        clickButton.SetActive(false);
        gameStarted = false;
        pauseButton.SetActive(false);
        allowJump = false;
        backgroundAnimations.SetActive(false);
        backgroundAnimations.GetComponent<Animator>().enabled = false;
        tournamentNotification.SetActive(false);
        _adsMangaer.Showagainbaner();
        tournamentButtonPanel.SetActive(true);

        if (tournamentActive)
        {
            tournamentUnabavilableButton.SetActive(false);
        }

        if (noads == 1)
        {
            noAdsButtonAndroid.SetActive(false);
        }
        else
        {
            noAdsButtonAndroid.SetActive(true);
        }
    }
    #endregion
    public void StopGame()
    {
        allowJump = false;
        gameStarted = false;
    }
    public void ResumeGame()
    {
        allowJump = true;
        gameStarted = true;
    }

    public void EarnStars()
    {
        earnStars.SetActive(false);
        earnedStars.SetActive(true);
    }
    public void EarnedStars()
    {
        earnStars.SetActive(false);
        earnedStars.SetActive(true);
    }
    public void NoAdsAndroid()
    {
       
        // The check and the deduction both use 10000, so buying never leaves a negative balance;
        // for example, 12000 stars leave 2000.
        if (premiumCoins >= 10000)
        {
            PlayerPrefs.SetInt("noads", 1);
            GameAnalytics.NewBusinessEvent("ADS",3,"noads","noads", "StarsShop");
            Debug.Log("noads bought via stars");
            noads = 1;
            noAdsButtonAndroid.SetActive(false);
           
            RemovePremiumCoins(10000);


        }
        else {
            // With too few stars, the shop opens with the earn-stars panel shown.
            ShowShop();
            earnStars.SetActive(true);
        }
    }


    public void BoughtCoins()
    {
        buyCoins.SetActive(false);
        boughtCoins.SetActive(true);
    }

    #endregion

    #region Coins

    /// <summary>
    /// Writes the new balance to PlayerPrefs at once and refreshes the counter text;
    /// RemovePremiumCoins does the same.
    /// </summary>
    public void AddPremiumCoins(int coins)
    {

        premiumCoins = premiumCoins + coins;
        PlayerPrefs.SetInt("premiumCoins", premiumCoins);
        premiumCoinsCountText.text = premiumCoins.ToString();
    }
    public void RemovePremiumCoins(int coins)
    {

        premiumCoins = premiumCoins -  coins;
        PlayerPrefs.SetInt("premiumCoins", premiumCoins);
        premiumCoinsCountText.text = premiumCoins.ToString();
    }

    /// <summary>
    /// With ballPrice 1000 and 1500 coins, 500 coins remain, the ball is marked owned under
    /// gameBallsBought plus its ID, and it is selected under gameBalls. With too few coins nothing
    /// happens.
    /// </summary>
    public void BuyNewBall(int ballID)
    {
        if (premiumCoins >= ballPrice)
        {
            RemovePremiumCoins(ballPrice);
            PlayerPrefs.SetInt("gameBallsBought"+ballID, 1);
            PlayerPrefs.SetInt("gameBalls", ballID);
            _setupGameManager.InstantiatePlayer();
        }
    }
    #endregion

    #region Special Offers

    /// <summary>
    /// Opens the shop, then shows the offer panel on top of it.
    /// </summary>
    public void ShowSpecialOffer()
    {
        ShowShop();
        specialOfferPanel.SetActive(true);
    }


    #endregion
}
}
