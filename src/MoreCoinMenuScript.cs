/*
 * Runs the coin store menu: paid coin packages, Facebook and Twitter share offers that each pay
 * out once, and a rewarded video offer. ShowMenu plays the panel's tween and keeps the buttons
 * inactive until TweenFinished plays their own tweens. It also drops share offers already used and
 * refreshes the coin count and the scroller. OnEnable, which runs when ShowMenu activates the
 * object, sets the free-offer title and the video button from Chartboost's rewarded video cache.
 * HideMenu restores the start position and resets every tween.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;

public class MoreCoinMenuScript : Menu
{
	UITweener MoreCoinsMenuTweener;

	bool isOpen;
	public	UITweener[] AllMenuButtons;

	Vector3 defaultPosition;
	public GameObject FacebookPackage;
	public GameObject TwitterPackage;
	
	public GameObject FreeOfferTitle;
	
	public GameObject VideoAdd;
	public UIDraggablePanel moreMenuScroll;
	public Vector3 moreMenuScrollDefaultPos;
	public UIGrid moreScrollUIGrid;
	public UILabel[] PackagesPriceLable;
	public ValueEditScript coinsCounter;
	
	string DebugInfo = " ";

	protected override void InitializeMenu ()
	{
		ID = "MoreCoinsMenu";
		if(MenuManager.Instance!=null)
		{   
			MenuManager.Instance.AddMenu(ID,this);
		}
		
		
		
		NGUITools.SetActive(gameObject,false);
		
		// The tweener and both start positions are captured after deactivation; HideMenu and
		// ReFreshScroller restore from them.
		MoreCoinsMenuTweener = gameObject.GetComponent<UITweener>();
		
		defaultPosition = gameObject.transform.position;
		
		moreMenuScrollDefaultPos = moreMenuScroll.transform.localPosition;
	}
	
	void Start () 
	{
		
		Chartboost.cacheRewardedVideo(CBLocation.Default);
	}


	public override void ShowMenu()
	{				
		// Toggle then Play(true) runs the panel tween forward; the buttons stay inactive until
		// TweenFinished starts their tweens.
		MoreCoinsMenuTweener.Toggle();
		isOpen = true;
		MoreCoinsMenuTweener.Play(isOpen);
		
		NGUITools.SetActive(gameObject,true);
		
		foreach(UITweener tempTweener in AllMenuButtons)
		{
			tempTweener.gameObject.SetActiveRecursively(false);
		}

		// The Twitter offer is dropped once tweeted, or when PluginsManager says tweeting is not
		// possible.
		if(DataManager.Instance.isTweetDone||!PluginsManager.CanTweent())
		{
			if(TwitterPackage != null)
			{
				TwitterPackage.SetActiveRecursively(false);			
			}
		}
		
		if(DataManager.Instance.isFacebookShared)
		{
			if(FacebookPackage != null)
			{
				// When Facebook is used up but Twitter is still shown, Twitter moves into
				// Facebook's slot so no gap is left.
				if(TwitterPackage.active)
				{
					TwitterPackage.transform.localPosition = FacebookPackage.transform.localPosition;
				}
				FacebookPackage.SetActiveRecursively(false);
			}
		}
		
		// This runs after OnEnable, which already set the title from the video cache. With both
		// share offers gone the title ends hidden, even when a video is cached.
		if(!FacebookPackage.active && !TwitterPackage.active)
		{
			FreeOfferTitle.SetActiveRecursively(false);
		}

	
		SetValues();
		
		ReFreshScroller();
		
		DataManager.Instance.Play_MenuOpenSound();
	}
	
	void OnEnable()
	{
		Debug.LogError("enable hai yr");
		// VideoAdd is switched 0.25 s later by VideoAddChecker; when no video is cached, a new one
		// is requested and the button is hidden.
		if(Chartboost.hasRewardedVideo(CBLocation.Default))
		{
			FreeOfferTitle.SetActive(true);
			StartCoroutine(VideoAddChecker(true));
		}
		else
		{
			FreeOfferTitle.SetActive(false);
			Chartboost.cacheRewardedVideo(CBLocation.Default);
			StartCoroutine(VideoAddChecker(false));
		}
	}
	
	IEnumerator VideoAddChecker(bool addStatus)
	{
		yield return new WaitForSeconds(0.25f);
		VideoAdd.SetActive(addStatus);
	}

	public void SetValues()
	{
		Debug.Log("DataManager.Instance.GetTotalCoins() = "+DataManager.Instance.GetTotalCoins());
		
		// The format adds thousands separators and keeps at least one digit: 12345 shows as 12,345
		// and 0 as 0.
		coinsCounter.SetValue(string.Format("{0:#,###0}", DataManager.Instance.GetTotalCoins()));
		
	}
	
	void ReFreshScroller ()
	{
		// Moves the scroll panel back to its captured start, then clips, scrolls to value 1 and
		// lays out the grid again.
		moreMenuScroll.transform.localPosition = moreMenuScrollDefaultPos;
			
		moreMenuScroll.repositionClipping = true;
		moreMenuScroll.SetValue(1);
			
		moreScrollUIGrid.repositionNow = true;
		moreScrollUIGrid.Reposition();
	}
	
	
	public override void HideMenu()
	{		
		gameObject.transform.position = defaultPosition;

		MoreCoinsMenuTweener.Reset();
		
		foreach(UITweener tempTweener in AllMenuButtons)
		{
			tempTweener.Reset();
		}
		
		NGUITools.SetActive(gameObject,false);
	}
	
	void TweenFinished()
	{
		
		// isOpen is set true in ShowMenu, so each finished panel tween activates and plays every
		// button tween.
		if(isOpen)
		{
			foreach(UITweener tempTweener in AllMenuButtons)
			{
				tempTweener.gameObject.SetActiveRecursively(true);
				tempTweener.enabled = true;
				
				tempTweener.Play(true);
			}
		}
		else
		{
		}
	}
	
	public override void DrawDebugGUI()
	{
	}

	void BackBtnClicked()
	{
		if(MenuManager.Instance != null){
			DebugInfo = "BackBtnClicked";
			DataManager.Instance.Play_ButtonClickSound();
			MenuManager.Instance.ShowPreviousMenu();
		}
		
	}
	
	void CoinsPackage1Clicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		// Each package button passes its own product identifier to DataManager's store purchase;
		// no coins are added in this handler.
		DataManager.Instance.StoreKitPackagePurchase("com.telvonix.5000");
		 Debug.LogError("Flurry: Apsalar:CoinPurchase1");
	}
	
	void CoinsPackage2Clicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		DataManager.Instance.StoreKitPackagePurchase("com.telvonix.15000");
		Debug.Log("Flurry: Apsalar:CoinPurchase2");
	}
	
	void CoinsPackage3Clicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		DataManager.Instance.StoreKitPackagePurchase("com.telvonix.50000");
		Debug.Log("Flurry: Apsalar:CoinPurchase3");
	}
	
	void CoinsPackage4Clicked()
	{
		DataManager.Instance.Play_ButtonClickSound();
		DataManager.Instance.StoreKitPackagePurchase("com.telvonix.200000");
		Debug.Log("Flurry: Apsalar:CoinPurchase4");
	}
	
	void FacebookPackageClicked()
	{
		// The rewarded video is shown first, on every click, before the share checks.
		Chartboost.showRewardedVideo(CBLocation.Default);
		

		// Pays once: the reward is passed negated to DecreaseCoins, so a reward of 500 goes in as
		// -500, and isFacebookShared blocks a second payout. If Twitter is already used the title
		// goes; otherwise Twitter takes Facebook's slot.
		if(!DataManager.Instance.isFacebookShared&&PluginsManager.isInternetConnected)
		{
			DataManager.Instance.Play_ButtonClickSound();	
			DataManager.Instance.OpenFacebookLike();
			DataManager.Instance.DecreaseCoins(- DataManager.Instance.coinsOnFBShare);
			DataManager.Instance.isFacebookShared = true;
			FacebookPackage.SetActiveRecursively(false);
			Debug.Log("Flurry: Apsalar:LikeOnFacebook");
			if(DataManager.Instance.isTweetDone)
			{
				FreeOfferTitle.SetActiveRecursively(false);
			}
			else
			{
				TwitterPackage.transform.localPosition = FacebookPackage.transform.localPosition;
			}
		}
		else if(!PluginsManager.isInternetConnected)
		{
			DataManager.Instance.ShowPopup(string.Empty,"Not Connected To Internet",null,null,PopUpType.Ok);
		}
		ReFreshScroller();
		moreScrollUIGrid.repositionNow = true;
		
		SetValues();
	}
	
	void TweetPackageClicked()
	{
		Debug.Log("isTweeter:"+DataManager.Instance.isTweetDone);
		// Only isTweetDone limits this to one payout, paid with the same negated amount as the
		// Facebook reward.
		if(!DataManager.Instance.isTweetDone)
		{
			DataManager.Instance.Play_ButtonClickSound();	
			DataManager.Instance.Tweet(true);
			DataManager.Instance.DecreaseCoins(- DataManager.Instance.coinsOnTweet);
			DataManager.Instance.isTweetDone = true;
			TwitterPackage.SetActiveRecursively(false);
			Debug.Log("Flurry: Apsalar:ShareTweet");
			if(DataManager.Instance.isFacebookShared)
			{
				FreeOfferTitle.SetActiveRecursively(false);
			}
		}
		
		ReFreshScroller();
		moreScrollUIGrid.repositionNow = true;
		SetValues();
		
		
	}
}
