/*
 * Runs the post-death screen. ShowMenu trims the menu history, plays the panel tween with its
 * buttons hidden, and fills in the run results through SetAllValues. When TweenFinished runs with
 * the menu open, it reveals and animates the buttons and may start ShowDeathAd, which alternates
 * between two ad providers using a PlayerPrefs key. The button handlers play the click sound and
 * then change MenuManager's state, open the leaderboard, share, or start a purchase. HideMenu
 * restores the position captured in InitializeMenu and resets every tweener, so the next ShowMenu
 * starts from the same pose.
 */
using UnityEngine;
using System;

public class RestartMenuScript : Menu
{
    #region Variable ...
    private UITweener RestartMenuTweener;
    private bool isOpen;
    public UITweener[] AllMenuButtons;
    public UITweener TwitterBtn;
    private Vector3 defaultPosition;
    public GameObject FreeGamesBtn;
    private string DebugInfo = " ";

    /// <summary>
    /// Counts ad attempts in the current ShowDeathAd sequence. TweenFinished resets it to 0, and
    /// ShowDeathAd stops once it reaches 2.
    /// </summary>
    private int DeathAdCounter;
    private bool recallDeathAd;
    /// <summary>
    /// Which provider to try next: 1 or 2, or 0 when no choice has been saved yet. It is persisted
    /// under the DeathAdToShow PlayerPrefs key.
    /// </summary>
    private int adToShow;

    public ValueEditScript deathDetail;
    public ValueEditScript thisRunScore;
    public ValueEditScript thisRunDistance;
    public ValueEditScript thisRunCoins;
    public ValueEditScript multiplyer;

    public GameObject ninjacelerateObject;

    public GameObject CanPurchaseObject;
    public UILabel CanPurchaseLable;
    private float PowerVal;
    /// <summary>
    /// Bounds of the coin band that SetAllValues computes for the latest run.
    /// </summary>
    private int coinAnalyicsMinValue;
    private int coinAnalyicsMaxValue;
    #endregion


    #region Initialization
    protected override void InitializeMenu()
    {
        ID = "RestartMenu";
        if (MenuManager.Instance != null)
        {
            MenuManager.Instance.AddMenu(ID, this);
        }

        NGUITools.SetActive(this.gameObject, false);
        RestartMenuTweener = this.gameObject.GetComponent<UITweener>();
        // Captured once while the panel is inactive, so HideMenu can put the panel back after the
        // tween has moved it.
        defaultPosition = this.gameObject.transform.position;
    }
    #endregion

    #region Menu Transition
    public override void ShowMenu()
    {
        // The top entry is discarded. The entry below it is pushed back unless it is the pause
        // menu, so later Back steps skip the pause screen. When the stack holds only one entry,
        // that entry itself is checked and pushed back.
        MenuStates poppedState = (MenuStates)MenuManager.Instance.menuStack.Pop();
        if (MenuManager.Instance.menuStack.Count > 0)
        {
            poppedState = (MenuStates)MenuManager.Instance.menuStack.Pop();
        }
        Debug.Log("cfvaufjvd" + poppedState);
        if (poppedState != MenuStates.PauseMenu)
        {
            MenuManager.Instance.menuStack.Push(poppedState);
        }

        DataManager.Instance.isGameWasResumed = false;
        NGUITools.SetActive(this.gameObject, true);
        RestartMenuTweener.Toggle();
        isOpen = true;
        RestartMenuTweener.Play(isOpen);
        // The buttons stay hidden until TweenFinished reveals them after the panel tween.
        foreach (UITweener btn in AllMenuButtons)
        {
            btn.gameObject.SetActiveRecursively(false);
        }
        DataManager.Instance.Play_MenuOpenSound();
        DataManager.Instance.canShowPauseMenu = true;
        // The share button is hidden when PluginsManager reports that sharing is unavailable.
        // TweenFinished applies the same test when it reveals the buttons.
        if (!PluginsManager.CanTweent() && TwitterBtn != null)
        {
            TwitterBtn.gameObject.SetActiveRecursively(false);
        }
        // Hidden once bought or while the package was not received, when the menu has the button.
        if ((DataManager.Instance.isNinjacelerateDone || !PluginsManager.ninjaceleratePackageHasBeenGet) && ninjacelerateObject != null)
        {
            ninjacelerateObject.SetActiveRecursively(false);
        }

        SetAllValues();
    }
    public override void HideMenu()
    {
        this.gameObject.transform.position = defaultPosition;
        RestartMenuTweener.Reset();
        foreach (UITweener btn in AllMenuButtons)
        {
            btn.Reset();
        }
        NGUITools.SetActive(this.gameObject, false);
    }
    #endregion

    #region Scores Transition
    private void SetAllValues()
    {
        // Runs of up to 100 coins, including 0, fall in the fixed band 0 to 100.
        if (DataManager.Instance.GetRecentRunCoins() <= 100)
        {
            coinAnalyicsMinValue = 0;
            coinAnalyicsMaxValue = 100;

        }
        else
        {
            // Otherwise the range is the leading digit's band of coins - 1: 4,567 coins gives
            // PowerVal 1000, so min 4001 and max 5000, and 200 gives 101 and 200.
            PowerVal = Mathf.Pow(10, ((DataManager.Instance.GetRecentRunCoins() - 1).ToString().Length - 1));
            // At 101 coins, the value 100 has three digits, so PowerVal is 100 and the band is 101
            // to 200. Subtracting one keeps 1000 coins in the band 901 to 1000 rather than 1001 to
            // 2000.
            coinAnalyicsMinValue = (int)((DataManager.Instance.GetRecentRunCoins() - 1) / PowerVal);
            coinAnalyicsMaxValue = coinAnalyicsMinValue + 1;
            coinAnalyicsMinValue = coinAnalyicsMinValue * (int)PowerVal;
            coinAnalyicsMaxValue = coinAnalyicsMaxValue * (int)PowerVal;
            coinAnalyicsMinValue = coinAnalyicsMinValue + 1;
        }

        // Only deathDetail is checked for null. The other labels, CanPurchaseLable and
        // CanPurchaseObject must be assigned in the scene.
        if(deathDetail != null)
        {
            deathDetail.SetValue(DataManager.Instance.GetDeathDetail());
        }
        
        // The #,###0 format groups thousands with the current culture's separator and always
        // prints at least one digit, so 0 shows as 0 and 12345 as 12,345.
        thisRunScore.SetValue(string.Format("{0:#,###0}", DataManager.Instance.GetRecentRunScore()));
        thisRunDistance.SetValue(string.Format("{0:#,###0}", DataManager.Instance.GetRecentRunDistance()) + "m");
        thisRunCoins.SetValue(string.Format("{0:#,###0}", DataManager.Instance.GetRecentRunCoins()));
        multiplyer.SetValue(string.Format("{0:#,###0}", DataManager.Instance.GetMultiplier()) + "x");
        // When the peer flag is set, the run score is passed to PluginsManager every time the menu
        // fills its values.
        if (PluginsManager.isNextPeerToRun)
        {
            PluginsManager.NextPeer_OnDeath(DataManager.Instance.GetRecentRunScore());
            Debug.Log("NEXT PEER ON DEATH CALLED!!!!!!!!!!!!!!!!!!");
        }
        // The purchasable-count badge shows only when something can be bought.
        CanPurchaseLable.text = DataManager.Instance.GetNumberOfStoreProductCanBePurchased().ToString();
        // The label text is compared as a string, so only an exact count of 0 hides the badge.
        CanPurchaseLable.gameObject.SetActiveRecursively(CanPurchaseLable.text != "0");
        CanPurchaseObject.gameObject.SetActiveRecursively(CanPurchaseLable.text != "0");
    }
    void UseStarPopupYesClicked()
    {
        MenuManager.Instance.currentMenuState = MenuStates.StoreMenu;
    }
    #endregion

    #region Tween Finished..
    private void TweenFinished()
    {
        if (isOpen)
        {
            foreach (UITweener btn in AllMenuButtons)
            {
                // The share button gets the same CanTweent check as in ShowMenu. Every other
                // button is revealed and played unconditionally.
                if (btn != TwitterBtn)
                {
                    btn.gameObject.SetActiveRecursively(true);
                    btn.enabled = true;
                    btn.Play(true);
                }
                else if (btn == TwitterBtn && PluginsManager.CanTweent())
                {
                    btn.gameObject.SetActiveRecursively(true);
                    btn.enabled = true;
                    btn.Play(true);
                }
            }
            // Visible only while PluginsManager reports the free-games link as cached.
            FreeGamesBtn.SetActiveRecursively(PluginsManager.revombIsCached);

            if (GameManager.Instance.HighScoreWasAchived)
            {                
                Debug.Log("HighScore Acheived");
            }
            if (!GameManager.Instance.ChartboostDeathPopupHasShowed)
            {
                Debug.Log("ChartboostDeathPopupHasShowed not showed");
            }
            // The ad sequence starts only after a new high score and only before the popup flag is
            // set. ShowDeathAd sets that flag on its first pass, so the sequence runs at most once
            // per game.
            if (!GameManager.Instance.ChartboostDeathPopupHasShowed && GameManager.Instance.HighScoreWasAchived)
            {
                DeathAdCounter = 0;
                ShowDeathAd();
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Tries the ad providers in turn and calls itself again while recallDeathAd is set. With no
    /// saved choice, a coin flip saves 1 or 2 and recurses without counting an attempt. Each real
    /// attempt requests a new cache, adds one to DeathAdCounter and saves the other provider.
    /// Example: 2 is saved but not cached, so the counter becomes 1, 1 is saved and it recurses.
    /// Provider 1 is not cached either, so the counter becomes 2, 2 is saved, and the next call
    /// stops at the cap.
    /// </summary>
    private void ShowDeathAd()
    {
        Debug.Log("ShowDeathAd Called");
        recallDeathAd = false;

        if (DeathAdCounter >= 2)
        {
            Debug.Log("ShowDeathAd:: DeathCounter = 2 not going to show ad");
            return;
        }

        adToShow = PlayerPrefs.GetInt("DeathAdToShow", 0);

        if (adToShow == 0)
        {
            Debug.Log("Going to show random DeathAd");
            // The integer Range(1, 100) yields 1 to 99, so 51 to 99 picks provider 2 and 1 to 50
            // picks provider 1.
            if (UnityEngine.Random.Range(1, 100) > 50)
            {
                adToShow = 2;
            }
            else
            {
                adToShow = 1;
            }
            recallDeathAd = true;
        }
        else if(adToShow == 2)
        {
            Debug.Log("ShowDeathAd::Playhaven Called");
            if (PluginsManager.PlayHaven_IsAdCached(true))
            {
                Debug.Log("ShowDeathAd::PlayHaven Cache::Going to show PlayHavenDeath Called");
                PluginsManager.PlayHaven_ShowAd(true);
            }
            else
            {
                Debug.Log("ShowDeathAd::PlayHaven not Cached::Going to show recallDeathAd true set");
                recallDeathAd = true;
            }
            // Caching is requested whether or not an ad was shown, so a later attempt can find one
            // ready.
            PluginsManager.PlayHaven_CacheAd(true);
            DeathAdCounter++;
            adToShow = 1;
        }
        else
        {
            Debug.Log("ShowDeathAd::Chartboost Called");
            if (PluginsManager.ChartboostDeathAdCached)
            {
                Debug.Log("ShowDeathAd::Chartboost Cache::Going to show ChartboostDeath Called");
                PluginsManager.chartboostWasShown = true;
                PluginsManager.Chartboost_ShowInterstitial("DeathHighScore");
            }
            else
            {
                Debug.Log("ShowDeathAd::Chartboost not Cached:: DeathAddrecall is set to true");
                recallDeathAd = true;
            }
            PluginsManager.Chartboost_CacheInterstitial("DeathHighScore");
            DeathAdCounter++;
            adToShow = 2;
        }
        // Set on every pass, including the coin-flip pass, so TweenFinished will not start the
        // sequence again during this game.
        GameManager.Instance.ChartboostDeathPopupHasShowed = true;
        // Saving the alternate provider means the next death starts with the provider not tried
        // first this time.
        PlayerPrefs.SetInt("DeathAdToShow", adToShow);

        if (recallDeathAd)
        {
            ShowDeathAd();
        }
    }
    #endregion

    #region DebugGui
    public override void DrawDebugGUI()
    {
    }
    #endregion

    #region Button Call...
    void MainMenuClicked()
    {
        if (MenuManager.Instance != null)
        {
            DebugInfo = "MainMenuClicked";
            DataManager.Instance.Play_ButtonClickSound();
            DataManager.Instance.OpenMainMenu();
        }
    }

    void RunAgainClicked()
    {
        if (MenuManager.Instance != null)
        {
            DebugInfo = "RunAgainClicked";
            DataManager.Instance.Play_ButtonClickSound();
            // Run again goes through the pre-game boost menu instead of starting the run directly.
            MenuManager.Instance.currentMenuState = MenuStates.PreGameBoostMenu;
        }
    }
    void GameCenterClicked()
    {   
        if (MenuManager.Instance != null)
        {
            DebugInfo = "GameCenterClicked";
            DataManager.Instance.Play_ButtonClickSound();
                        DataManager.Instance.OpenGameCenter();
                        Debug.Log("RestartMenuScript::GameCenterClicked");
                        // The score is posted before the leaderboard opens. Posting happens only
                        // if the user is already signed in.
                        PostScoreOnLeaderBoard();
                        ShowLeaderBoard();
        }
    }
    void PostScoreOnLeaderBoard()
    {
        // Reports recentRunScore under the given leaderboard id only when already signed in. The
        // result arrives later in the callback and is only logged.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(DataManager.Instance.recentRunScore, "com.runinafrika", delegate(bool success)
            {
                Debug.Log(success ? "Reported score successfully" : "Failed to report score");
            });

        }
    }
    void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
        // When the user is not signed in, authentication is requested first and the leaderboard
        // opens only on success. No score is posted on this path.
        Social.localUser.Authenticate(_success =>
            {
                if (_success)
                {
                    Social.ShowLeaderboardUI();

                }
                else
                {
                    Debug.Log("Failed to authenticate");
                }
            });
        }
    }
    void StoreClicked()
    {
        if (MenuManager.Instance != null)
        {
            Debug.Log("-------------fvn gv");
            DebugInfo = "StoreClicked";
            DataManager.Instance.Play_ButtonClickSound();
            MenuManager.Instance.currentMenuState = MenuStates.StoreMenu;
        }
    }

    void TweetClicked()
    {
        if (MenuManager.Instance != null)
        {
            DebugInfo = "TweetClicked";
            DataManager.Instance.Play_ButtonClickSound();
            DataManager.Instance.Tweet(false);
                        Debug.Log("RestartMenuScript::TweetClicked");
        }
    }

    void NinjacelerateClicked()
    {
        // The purchase request is skipped once isNinjacelerateDone is set. Unlike the other
        // handlers, this one plays no click sound.
        if(!DataManager.Instance.isNinjacelerateDone)
            DataManager.Instance.StoreKitPackagePurchase(GameManager.Instance.indexOfNinjacelerator);
    }
    void FreeGamesClicked()
    {
        DataManager.Instance.Play_ButtonClickSound();
        // The click sound plays even when nothing opens because the link is not cached.
        if (PluginsManager.revombIsCached)
        {
            PluginsManager.Revmob_ShowAddLink();
        }
    }
    #endregion
}
