/*
 * Runs the store screen. ShowMenu plays the panel tween with its buttons hidden, resets the scroll
 * panel, and fills every item through SetAllValue from DataManager's utility, power-up and
 * character data. Each purchase handler asks DataManager to buy one item and then calls
 * SetAllValue again, so the labels show the new counts and coin total. TweenFinished reveals and
 * plays the buttons and resets the scroll panel a second time. HideMenu restores the position
 * captured in InitializeMenu and resets every tweener.
 */
using UnityEngine;

public class StoreMenuScript : Menu
{
    #region Variable
    private UITweener StoreMenuTweener;
    private bool isOpen;
    public UITweener[] AllMenuButtons;
    private Vector3 defaultPosition;
    private string DebugInfo = " ";

    public ValueEditScript TotalCoins;
    public UIDraggablePanel scrollMenu;
    /// <summary>
    /// Local position of the scroll panel at startup. ResetPositions restores it each time the
    /// store opens.
    /// </summary>
    Vector3 scrollDefaultPos;

    public MultipleDataHandlerScript Resurrection;
    public MultipleDataHandlerScript Boost;
    public MultipleDataHandlerScript MegaBoost;
    public MultipleDataHandlerScript MegaCoinObject;
    public MultipleDataHandlerScript Magnet;
    public MultipleDataHandlerScript InvisibilityObject;
    public MultipleDataHandlerScript BoostValue;
    public MultipleDataHandlerScript CoinValue;
    /// <summary>
    /// AllCharacter, AllCharacterPurchaseAmount and PlayerCharacters share indexes: entry i is
    /// character (PlayerCharacters)i and its price. AllCharacterPurchaseAmount therefore needs at
    /// least as many entries as AllCharacter.
    /// </summary>
    public MultipleDataHandlerScript[] AllCharacter;
    public int[] AllCharacterPurchaseAmount;
    /// <summary>
    /// Progress-bar fill per upgrade level, indexed by a power-up's purchaseCount. It needs an
    /// entry for every count a power-up can reach, starting from 0.
    /// </summary>
    public float[] progressBarPoints;
    /// <summary>
    /// Paired by index with coinRequiredMarker. The marker loop reads one label per marker, so
    /// there must be at least as many labels as markers.
    /// </summary>
    public UILabel[] coinRequiredLable;
    public GameObject[] coinRequiredMarker;
    #endregion

    #region Initialization
    protected override void InitializeMenu()
    {
        ID = "StoreMenu";
        if(MenuManager.Instance != null)
        {
            MenuManager.Instance.AddMenu(ID,this);
        }

        NGUITools.SetActive(this.gameObject,false);
        StoreMenuTweener = this.gameObject.GetComponent<UITweener>();
        defaultPosition = this.gameObject.transform.position;
        // Taken at startup, before any dragging, as the position that ResetPositions returns to.
        scrollDefaultPos = scrollMenu.transform.localPosition;
    }
    #endregion

     #region Menu Transition
    public override void ShowMenu()
    {
        StoreMenuTweener.Toggle();
        isOpen = true;
        StoreMenuTweener.Play(isOpen);
        NGUITools.SetActive(this.gameObject,true);
        foreach (UITweener btn in AllMenuButtons)
        {
            btn.gameObject.SetActiveRecursively(false);
        }
        // The scroll panel is reset before the values are filled, and again in TweenFinished.
        ResetPositions();
        SetAllValue();
        DataManager.Instance.Play_MenuOpenSound();
    }

    public override void HideMenu()
    {
        this.gameObject.transform.position = defaultPosition;
        StoreMenuTweener.Reset();
        foreach (UITweener btn in AllMenuButtons)
        {
            btn.Reset();
        }
        NGUITools.SetActive(this.gameObject,false);
    }

    void ResetPositions()
    {
        scrollMenu.transform.localPosition = scrollDefaultPos;
        // After moving the panel back, this turns on repositionClipping and sets the panel value
        // to 1, so every visit starts from the same scroll state.
        scrollMenu.repositionClipping = true;
        scrollMenu.SetValue(1);
    }
    #endregion

    #region SetAllValuse
    private void SetAllValue()
    {
        TotalCoins.SetValue(string.Format("{0:#,###0}", DataManager.Instance.GetTotalCoins()));
        // Utilities show purchasedCount and purchaseAmount directly. Power-ups below show a bar
        // fill looked up in progressBarPoints plus a description chosen by the same count.
        Resurrection.SetValue(DataManager.Instance.GetUtilityData(UtilitiesTypes.SmokeAndMirrors).purchasedCount, DataManager.Instance.GetUtilityData(UtilitiesTypes.SmokeAndMirrors).purchaseAmount);
        Boost.SetValue(DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaDash).purchasedCount, DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaDash).purchaseAmount);
        MegaBoost.SetValue(DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaSprint).purchasedCount, DataManager.Instance.GetUtilityData(UtilitiesTypes.NinjaSprint).purchaseAmount);
        MegaCoinObject.SetValue(progressBarPoints[DataManager.Instance.GetPowerUpData(PowerUpTypes.MegaCoin).purchaseCount], DataManager.Instance.GetPowerUpData(PowerUpTypes.MegaCoin).purchaseAmout);
        MegaCoinObject.SetItemDescription(DataManager.Instance.GetPowerUpData(PowerUpTypes.MegaCoin).purchaseCount);
        Magnet.SetValue(progressBarPoints[DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinMagnet).purchaseCount], DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinMagnet).purchaseAmout);
        Magnet.SetItemDescription(DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinMagnet).purchaseCount);
        InvisibilityObject.SetValue(progressBarPoints[DataManager.Instance.GetPowerUpData(PowerUpTypes.Invisibility).purchaseCount], DataManager.Instance.GetPowerUpData(PowerUpTypes.Invisibility).purchaseAmout);
        InvisibilityObject.SetItemDescription(DataManager.Instance.GetPowerUpData(PowerUpTypes.Invisibility).purchaseCount);
        BoostValue.SetValue(progressBarPoints[DataManager.Instance.GetPowerUpData(PowerUpTypes.TurboRun).purchaseCount], DataManager.Instance.GetPowerUpData(PowerUpTypes.TurboRun).purchaseAmout);
        BoostValue.SetItemDescription(DataManager.Instance.GetPowerUpData(PowerUpTypes.TurboRun).purchaseCount);
        CoinValue.SetValue(progressBarPoints[DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinsValue).purchaseCount], DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinsValue).purchaseAmout);
        CoinValue.SetItemDescription(DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinsValue).purchaseCount);

        // An owned character shows Active with no price. An unowned one shows its price from
        // AllCharacterPurchaseAmount.
        for (int i = 0; i < AllCharacter.Length; i++)
        {
            if (DataManager.Instance.GetCharactersStatus((PlayerCharacters)i))
            {
                AllCharacter[i].SetValue("", "Active");
            }
            else
            {
                AllCharacter[i].SetValue(AllCharacterPurchaseAmount[i].ToString(), "Inactive");

            }
        }
        // Runs after the loop, so the selected character's Active label is overwritten with
        // Currently Active.
        AllCharacter[(int)DataManager.Instance.currentCharacter].SetValue("", "Currently Active");

        for (int i = 0; i < coinRequiredMarker.Length; i++)
        {
            // Places each marker to the left of its label, estimating the text width as the
            // character count times 0.55 of the label's x scale. A 3-character label at x 100 with
            // scale 20 puts the marker at x 67.
            coinRequiredMarker[i].transform.localPosition = new Vector3(coinRequiredLable[i].gameObject.transform.localPosition.x - (coinRequiredLable[i].text.Length * (coinRequiredLable[i].gameObject.transform.localScale.x * 0.55F)), coinRequiredMarker[i].transform.localPosition.y, coinRequiredMarker[i].transform.localPosition.z);
            // No marker is shown when the label reads 0 or FULL. Any other text shows it.
            if (coinRequiredLable[i].text == "0" || coinRequiredLable[i].text == "FULL")
            {
                coinRequiredMarker[i].SetActiveRecursively(false);
            }
            else
            {
                coinRequiredMarker[i].SetActiveRecursively(true);
            }
        }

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
          ResetPositions();
        }else{
            
        }

    }
    #endregion

    #region DebugGui
    public override void DrawDebugGUI()
    {
    }
    #endregion

    #region Button Call...
    void BackBtnClicked()
    {
        Debug.Log("Back Button");
        if (MenuManager.Instance != null)
        {
            Debug.Log("Back Button12");
            DebugInfo = "BackBtnClicked";
            DataManager.Instance.Play_ButtonClickSound();
            MenuManager.Instance.ShowPreviousMenu();
        }
    }
    void GetMoreCoinsClicked()
    {
        if (MenuManager.Instance != null)
        {
            DataManager.Instance.Play_ButtonClickSound();
            // Does nothing when there is no MenuManager. Otherwise it switches the state to
            // MoreCoins.
            MenuManager.Instance.currentMenuState = MenuStates.MoreCoins;
        }
    }

    void ResurrectionClicked()
    {
        DataManager.Instance.Play_ButtonClickSound();
        // The click sound comes before or after the purchase depending on the handler. Every
        // purchase handler ends with SetAllValue to redraw the counts and coins.
        DataManager.Instance.PurchaseUtility(UtilitiesTypes.SmokeAndMirrors);
        SetAllValue();
    }
    void BoostClicked()
    {
        DataManager.Instance.PurchaseUtility(UtilitiesTypes.NinjaDash);
        DataManager.Instance.Play_ButtonClickSound();
        SetAllValue();
    }

    void MegaBoostClicked()
    {
        DataManager.Instance.Play_ButtonClickSound();
        DataManager.Instance.PurchaseUtility(UtilitiesTypes.NinjaSprint);
        SetAllValue();
    }

    void MegaCoinClicked()
    {
        DataManager.Instance.PurchasePowerUp(PowerUpTypes.MegaCoin);
        DataManager.Instance.Play_ButtonClickSound();
        SetAllValue();
        if (DataManager.Instance.GetPowerUpData(PowerUpTypes.MegaCoin).purchaseCount >= DataManager.Instance.maxPowerUp)
        {
        }
    }

    void MagnetClicked()
    {    
        DataManager.Instance.Play_ButtonClickSound();
        DataManager.Instance.PurchasePowerUp(PowerUpTypes.CoinMagnet);
        SetAllValue();
        if (DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinMagnet).purchaseCount >= DataManager.Instance.maxPowerUp)
        {
        }
    }
    void InvisiblityClicked()
    {
        DataManager.Instance.PurchasePowerUp(PowerUpTypes.Invisibility);
        DataManager.Instance.Play_ButtonClickSound();
        SetAllValue();
        if (DataManager.Instance.GetPowerUpData(PowerUpTypes.Invisibility).purchaseCount >= DataManager.Instance.maxPowerUp)
        {
        }
    }

    void BoostPowerClicked()
    {
        DataManager.Instance.Play_ButtonClickSound();

        DataManager.Instance.PurchasePowerUp(PowerUpTypes.TurboRun);

        SetAllValue();
        if (DataManager.Instance.GetPowerUpData(PowerUpTypes.TurboRun).purchaseCount >= DataManager.Instance.maxPowerUp)
        {
        }
    }

    void CoinValueClicked()
    {
        DataManager.Instance.Play_ButtonClickSound();

        DataManager.Instance.PurchasePowerUp(PowerUpTypes.CoinsValue);

        SetAllValue();
        if (DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinsValue).purchaseCount >= DataManager.Instance.maxPowerUp)
        {
        }
    }

    /// <summary>
    /// index is the character's PlayerCharacters value, and it also selects the price from
    /// AllCharacterPurchaseAmount.
    /// </summary>
    void CharacterClicked(int index)
    {
        // Character 3 runs 1.5 times faster, as PlayerController.Start sets it; every other
        // character uses the normal speed.
        if (index == (int)PlayerCharacters.Character3)
        {
            PlayerController.instance.SpeedMultiplier = 1.5f;
        }
        else
        {
            PlayerController.instance.SpeedMultiplier = 1f;
        }
        // The index is saved under CurrentChar before PurchaseCharactersStatus runs,
        // unconditionally, and the speed multiplier is already set by this point.
        PlayerPrefs.SetInt("CurrentChar", index);
        Debug.LogError(index + " :index");
        DataManager.Instance.Play_ButtonClickSound();
        DataManager.Instance.PurchaseCharactersStatus((PlayerCharacters)index, AllCharacterPurchaseAmount[index]);

        // Redraws the character labels, so the Currently Active marker follows DataManager's
        // currentCharacter after the call.
        SetAllValue();
    }
    #endregion
}
