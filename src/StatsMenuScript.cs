/*
 * Displays lifetime statistics. ShowMenu marks the menu active, fills every label through
 * SetAllValues, then plays the panel tween with its buttons hidden until TweenFinished reveals
 * them. While the menu is active, DrawDebugGUI draws immediate-mode controls that change the coin
 * balance or send and fetch requests, then refreshes the labels. BackBtnClicked returns to the
 * previous menu and logs an analytics event. HideMenu clears the active flag, restores the
 * position captured in InitializeMenu and resets every tweener.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsMenuScript : Menu
{
    #region Variable ...
    private UITweener StatsMenuTweener;
    private bool isOpen;
    public UITweener[] AllMenuButtons;
    private Vector3 defaultPosition;
    private string DebugInfo = " ";

    public ValueEditScript remainingCoins;
    public ValueEditScript multiplayer;
    public ValueEditScript highestScore;
    public ValueEditScript longestRun;
    public ValueEditScript mostCoins;
    public ValueEditScript totalGames;
    public ValueEditScript totalDistance;
    public ValueEditScript totalCoins;
    public ValueEditScript totalScore;
    public UILabel FlurryID;
    /// <summary>
    /// Text of the debug coin field. It is kept between frames because GUI.TextField returns the
    /// edited string on each call.
    /// </summary>
    public string coinsValue = "0";
    #endregion


    #region Initialization
    protected override void InitializeMenu()
    {
        ID = "StatsMenu";
        if(MenuManager.Instance != null)
        {
            MenuManager.Instance.AddMenu(ID,this);
        }

        NGUITools.SetActive(this.gameObject,false);
        StatsMenuTweener = this.gameObject.GetComponent<UITweener>();
        defaultPosition = this.gameObject.transform.position;
    }
    #endregion

    #region Menu Transition
    public override void ShowMenu()
    {
        // isActive gates DrawDebugGUI. It is set here and cleared in HideMenu.
        isActive = true;
        // Values are filled before the tween starts, so the labels are already correct as the
        // panel animates in.
        SetAllValues();
        StatsMenuTweener.Toggle();
        isOpen = true;
        StatsMenuTweener.Play(isOpen);
        NGUITools.SetActive(this.gameObject,true);
        foreach (UITweener btn in AllMenuButtons)
        {
            btn.gameObject.SetActiveRecursively(false);
        }
        DataManager.Instance.Play_MenuOpenSound();
    }
    public override void HideMenu()
    {
        isActive = false;
        this.gameObject.transform.position = defaultPosition;
        StatsMenuTweener.Reset();
        foreach (UITweener btn in AllMenuButtons)
        {
            btn.Reset();
        }
        NGUITools.SetActive(this.gameObject,false);
    }
    #endregion

    #region Scores
    public void SetAllValues()
    {
        remainingCoins.SetValue(string.Format("{0:#,###0}", DataManager.Instance.GetRemainingCoins()));
        multiplayer.SetValue("Multiplier : "+ DataManager.Instance.GetMultiplier().ToString() + "x");
        highestScore.SetValue(string.Format("{0:#,###0}", DataManager.Instance.GetSingleRunHighestScore()));
        longestRun.SetValue(string.Format("{0:#,###0}", DataManager.Instance.GetSingleRunLongestDistance())+"m");
        mostCoins.SetValue(string.Format("{0:#,###0}", DataManager.Instance.GetSingleRunMostCoin()));
        totalGames.SetValue(string.Format("{0:#,###0}", DataManager.Instance.totalGamesPlayed));
        totalDistance.SetValue(string.Format("{0:#,###0}", DataManager.Instance.GetTotalDistance())+ "m");
        totalCoins.SetValue(string.Format("{0:#,###0}", DataManager.Instance.GetTotalCoins()));
        totalScore.SetValue(string.Format("{0:#,###0}", StatsManager.Instance.TotalScores));
        // Long totals shrink the label: each character past 13 takes 2 off the base scale of 30. A
        // 17-character value such as 1,234,567,890,123 gets scale 22.
        int length = string.Format("{0:#,###0}", StatsManager.Instance.TotalScores).Length;
        if(length > 13)
        {
            totalScore.gameObject.transform.localScale = new Vector3(30 - (length - 13) *2, 30 - (length - 13) * 2, 1);
        }
        FlurryID.text = " ";
    }
    #endregion

    #region Tween Finished..
    private void TweenFinished()
    {
        if(isOpen)
        {
          foreach (UITweener btn in AllMenuButtons)
          {
              btn.gameObject.SetActiveRecursively(true);
              btn.enabled = true;
              btn.Play(true); 
          }
        }else{
        }
    }
    #endregion
    #region DebugGui
    public override void DrawDebugGUI()
    {
        // Controls are laid out around the screen's vertical middle, with the coin buttons at the
        // left and right edges and the request buttons at three-quarter height.
        if (isActive)
        {   
            GUI.Label(new Rect(0, Screen.height / 2 - 80, 100, 20), "Coin Value:");
            coinsValue = GUI.TextField(new Rect(0, Screen.height / 2 - 60, 50, 30), coinsValue);

            if (GUI.Button(new Rect(0, Screen.height / 2 - 25, 100, 50), "Inc Coins"))
            {
                // Inc Coins passes the negated amount to DecreaseCoins, so entering 50 adds 50.
                // Only a positive entry also counts toward CoinsPurchased. int.Parse throws on
                // text that is not a whole number, such as an empty field.
                DataManager.Instance.DecreaseCoins(-int.Parse(coinsValue));
                if (int.Parse(coinsValue) > 0)
                {
                    AchievementManager.Instance.CoinsPurchased += int.Parse(coinsValue);

                }

                SetAllValues();
            }

            if (GUI.Button(new Rect(Screen.width - 100, Screen.height / 2 - 25, 100, 50), "Dec Coins"))
            {
                // Dec Coins passes the entered amount unchanged, so a negative entry here adds
                // coins without touching CoinsPurchased.
                DataManager.Instance.DecreaseCoins(int.Parse(coinsValue));
                SetAllValues();
            }

            if (GUI.Button(new Rect(0, Screen.height * 0.75f - 25, 100, 50), "Send Request"))
            {
                // The request carries a single GiftKey entry with value 1.
                Dictionary<string, string> requestData = new Dictionary<string, string>();
                requestData.Add("GiftKey", "1");
                PluginsManager.SendFBRequests("NinjaRevinja", "Come Play This Awesome Game!", requestData);
            }
            if (GUI.Button(new Rect(Screen.width - 100, Screen.height * 0.75f - 25, 100, 50), "Get Request"))
            {
                PluginsManager.GetFBRequests();
            }
        }
    }
    #endregion

    #region Button Call...
    void BackBtnClicked()
    {
        if(MenuManager.Instance != null)
        {
            DebugInfo = "BackBtnClicked";
            DataManager.Instance.Play_ButtonClickSound();
            MenuManager.Instance.ShowPreviousMenu();
        }
        // The event is logged even when MenuManager is absent and no navigation happened.
        PluginsManager.Flurry_LogEvent("StatsMenu_Back");
        Debug.Log("Flurry: Apsalar:StatsMenu_Back");
    }
   #endregion
}
