/*
 * Keeps one persistent scene object that wires a game to several ad networks, Google Analytics,
 * in-app billing, Android local notifications, social sharing and game services, and exposes
 * public methods for UI buttons to call. Awake keeps the first instance across scene loads, and
 * Start then sets up AdMob, Unity Ads, Heyzap, billing, Chartboost and game services in that
 * order. A PlayerPrefs string "RemoveAds" equal to "true" is the shared flag that suppresses
 * banners, interstitials and skippable videos; the purchase handler sets it. Rewarded-video and
 * purchase results arrive through callbacks that add to PlayerPrefs totals and, when NeedPopup is
 * set, spawn PopUp prefabs under CanvasObj. Purchase methods subscribe the result handler just
 * before buying, and the handler unsubscribes itself when the result arrives.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Heyzap;
using SA.Analytics.Google;
using SA.Common.Models;
using SA.Common.Pattern;
using ChartboostSDK;

/// <summary>
/// Most popups here follow the same steps: instantiate PopUpObj, rename it, parent it to CanvasObj
/// with worldPositionStays false so it keeps its prefab layout inside the canvas, then fill its
/// title, message, button text and action string.
/// </summary>
public class IntegrationManager : MonoBehaviour 
{
	/// <summary>
	/// Gates almost every popup, and in OnPurchaseFlowFinishedAction it also gates the call to
	/// OnPurchaseSuccessfull, which grants purchased cash.
	/// </summary>
	public bool NeedPopup;
	public GameObject CanvasObj;
	public GameObject PopUpObj;

	[System.Serializable]// These are available for editing in the inspector
	public class myPlatform
	{
		public typeOfPlatform PlatformType;
		[Space(10)]
		[Tooltip("Please enter the Banner ads ID ~AldeVia")]
		public string AdmobBannerID=String.Empty;
		[Space(10)]
		[Tooltip("Please enter the Admob interstitial ads ID ~AldeVia")]
		public string AdmobInterstetialID=String.Empty;
		[Space(10)]
		[Tooltip("Please enter the Admob rewarded video ads ID ~AldeVia")]
		public string AdmobRewardedVideoID=String.Empty;

		public enum typeOfPlatform
		{
			Google,
			Windows,
			IOS
		}
		public string getBannerID()
		{
			return AdmobBannerID;
		}
		public string getInterstitialID()
		{
			return AdmobInterstetialID;
		}
		public string getRewardedID()
		{
			return AdmobRewardedVideoID; 
		}
	}
	[HeaderAttribute ("	***Google Ads Settings***")]
	public myPlatform[] Settings;
	/// <summary>
	/// Holds the id returned by CreateAdBanner; ShowBanner treats 0 as "no banner yet", so calls
	/// made before StartAdmob do nothing.
	/// </summary>
	private int banner;
	[Tooltip("Please enter the Unity ID according to your plateform ~AldeVia")]
	public string UnityAds_AndroidID=string.Empty;
	public string UnityAds_iOSID=string.Empty;
	/// <summary>
	/// Placement passed to IsReady and Show for rewarded videos; the skippable video uses the
	/// default placement instead.
	/// </summary>
	public string UnityAds_zoneID=string.Empty;	
	[HeaderAttribute ("	***Heyzapp Ads Settings***")]
	[TextArea]
	[Space(10)]
	public string HeyzappID=string.Empty;
	[Tooltip("Please enter the Google Analytics Tracking ID ~AldeVia")]
	[HeaderAttribute ("	***Google Analytics Settings***")]
	[Space(10)]
	public string AnalyticsID=string.Empty;
	[Space(10)]
	[HeaderAttribute ("	***Social Sharing Settings***")]
	public bool CanShare=true;
	[Tooltip("Please Enter name of leaderboards and Achievement ids ~AldeVia")]
	public string LeaderBoard="leaderboard_high_score";

	public UnityEngine.UI.Button removeAds;

	public UnityEngine.UI.Text BannerValuestatus;
	
	[Space(10)]
	[HeaderAttribute ("	***Unity Ads Settings***")]
	public bool UnityTestAds;
	/// <summary>
	/// Reward amount and type are stored here because the Unity Ads result comes back later, in
	/// HandleShowResult, after Show returns.
	/// </summary>
	private int _value; 
	private string _reward;
	[HeaderAttribute ("	***In-App Purchases Settings***")]
	[Space(10)]
	public bool TestInAppPurchases;
	
	[Space(10)]
	[Tooltip("Please create the notification that you want to be in your game.Also it has settings fo rewards after this notification ~AldeVia")]
	[HeaderAttribute ("	***Local Notifications Settings***")]
	public NotificationManager[] notificationmanager;

	[System.Serializable]// These are available for editing in the inspector
	public class NotificationManager
	{
		public string Description;
		public int Seconds;
		public bool isRewarded;
		public rType TypeOfReward;
		public enum rType
		{
			Cash,
			Gold,
			Coins,

		}
		public int ValueRewards;
	}

	// These are available for editing in the inspector
	[System.Serializable]
	public class InAppsManager{
		public Consumable[] Consumable;
		public NonConsumable[] NonConsumable;
	}
	[System.Serializable]
	public class Consumable {
		public string BundleID;
		public int Cash=0;
		public int Coins=0;	
	}
	[System.Serializable]
	public class NonConsumable {
		public string BundleID;
		public string PlayerPrefs;
	}

	[TextArea]
	public string Description;
	public Texture2D ShareTexture;
	/// <summary>
	/// Chooses which branch Share takes.
	/// </summary>
	public typeOfSharing ShareType;
	public enum typeOfSharing
	{
		Native_Text,
		Native_ScreenShot,
		Facebook_Text,	
		Facebook_ScreenShot,
		Facebook_Texture,
		WhatsApp,   
		Twitter_text,
		Twitter_ScreenShot		
	}

	[Space(10)]
	[HeaderAttribute ("	***Google Play Services***")]
	public bool hasServices;
	/// <summary>
	/// Set the first time Update requests the small photo, so the load is requested at most once
	/// while the photo is still null.
	/// </summary>
	public bool isAvatarLoaded=false;
	public Texture2D defaultIcon;
	public Image PlayerIcon;	
	public Text PlayerName;	
	public Text PlayerID;
	public Text PlayerScore;
	public Text PlayerRegisteredID ;
	/// <summary>
	/// Starts at 100; each SubmitScore adds 50 before submitting, so the first submission sends 150
	/// and the next sends 200.
	/// </summary>
	private int hiScore = 100;
	
	/// <summary>
	/// Static, so it outlives scene loads: the first Awake sets it and keeps its object, and any
	/// later instance destroys its own GameObject.
	/// </summary>
	private static bool ObjCreated=false;


	#region Manager Instance

	protected static IntegrationManager _instance =null;

	/// <summary>
	/// Lazily finds an IntegrationManager in the loaded scenes and caches it; it returns null when
	/// none exists, since Awake never assigns _instance.
	/// </summary>
	public static IntegrationManager Instance
		{
			get{
			// check what this instance holds..
			if (_instance == null)
			{
				// if it holds nothing, we say,
				// hey Unity, find me the object attach with this script..
				
				_instance = FindObjectOfType(typeof(IntegrationManager)) as IntegrationManager;
			}
			
			// send the result
			return _instance;
			}
		}
	#endregion



	#region Remove ad 
		/// <summary>
		/// Disables the removeAds button once the flag is exactly "true"; nothing here re-enables
		/// it.
		/// </summary>
		public void RemoveAdsUI()
		{
			if(PlayerPrefs.GetString("RemoveAds")=="true")
			{
				removeAds.interactable=false;
			}
		}
	#endregion


	#region Admob

		/// <summary>
		/// The ids are copied before UM_AdManager.Init so the ad manager starts with the inspector
		/// values; ResetActions runs first to clear handlers from any earlier start.
		/// </summary>
		public void StartAdmob()
		{

			for (int i = 0; i < Settings.Length; i++)
			{
		
			if (Settings[i].PlatformType == IntegrationManager.myPlatform.typeOfPlatform.Google) {
				GoogleMobileAdSettings.Instance.Android_BannersUnitId = Settings[i].getBannerID ();
				GoogleMobileAdSettings.Instance.Android_InterstisialsUnitId = Settings[i].getInterstitialID ();
				GoogleMobileAdSettings.Instance.Android_RewardedVideoAdUnitId = Settings[i].getRewardedID ();				 
			}
			else if(Settings[i].PlatformType == IntegrationManager.myPlatform.typeOfPlatform.IOS)
			{
				GoogleMobileAdSettings.Instance.IOS_BannersUnitId = Settings[i].getBannerID ();
				GoogleMobileAdSettings.Instance.IOS_InterstisialsUnitId = Settings[i].getInterstitialID ();
				GoogleMobileAdSettings.Instance.IOS_RewardedVideoAdUnitId = Settings[i].getRewardedID ();

			}
			else if(Settings[i].PlatformType == IntegrationManager.myPlatform.typeOfPlatform.Windows)
			{
				GoogleMobileAdSettings.Instance.WP8_BannersUnitId = Settings[i].getBannerID ();
				GoogleMobileAdSettings.Instance.WP8_InterstisialsUnitId = Settings[i].getInterstitialID ();
				GoogleMobileAdSettings.Instance.WP8_RewardedVideoAdUnitId = Settings[i].getRewardedID ();

			}

			}
		
			UM_AdManager.ResetActions ();
	        UM_AdManager.Init ();
	        UM_AdManager.StartInterstitialAd ();
	        UM_AdManager.LoadInterstitialAd ();

			// Creates a smart-size banner anchored bottom centre; creating it does not show it,
			// ShowBanner does.
			banner = UM_AdManager.CreateAdBanner (TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
	      
		}
		
        public void ShowBanner()
		{

			// When ads were removed, the banner is hidden instead of shown, so a banner created
			// before the purchase disappears on the next call.
			if (banner!=0) {
				if(!PlayerPrefs.GetString("RemoveAds").Equals("true"))
					UM_AdManager.ShowBanner (banner);
				else
					HideBanner ();
			}
			
		}
       public void HideBanner()
       {
			UM_AdManager.HideBanner (banner);
       }

		public void ShowAdmobInterstetials()
		{
			if(!PlayerPrefs.GetString("RemoveAds").Equals("true")){
				UM_AdManager.ShowInterstitialAd ();
				// Loads the next interstitial right after showing one, so a later call has one
				// ready.
				UM_AdManager.LoadInterstitialAd ();
			}
		}
		public void ShowAdmobRewardedVideo()
		{
		}
	#endregion



	#region Unity Ads


	public void StartUnityAds()
	{
		// Only the iPhone player uses the iOS id; every other platform, including the editor, uses
		// the Android id.
		string gameId = Application.platform == RuntimePlatform.IPhonePlayer ? UnityAds_iOSID : UnityAds_AndroidID;
	

		if(string.IsNullOrEmpty(gameId))
		{
			UnityEngine.Debug.LogError("Failed to initialize Unity Ads. Game ID is null or empty.");
		}
		else
		{
			// If the platform is not supported, we will not be able to show ads.
			if (!Advertisement.isSupported)
			{
				UnityEngine.Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
			}
			else if (Advertisement.isInitialized)
			{
				UnityEngine.Debug.Log("Unity Ads is already initialized.");
			}
			else
			{
				// Pass in true to enable Unity Ad's test ads.
				UnityEngine.Debug.Log(string.Format("Initialize Unity Ads using Game ID {0} with Test Mode {1}.", gameId, UnityTestAds ? "enabled" : "disabled"));
				
				// The test flag is passed only when it is true; otherwise the one-argument
				// overload is used.
				if(UnityTestAds)
					Advertisement.Initialize (gameId, UnityTestAds);
				else
					Advertisement.Initialize (gameId);
				
			}
		}
	}

	public void ShowUnity_SkipableVideo()
	{
		// Does nothing when no ad is ready or ads were removed; no popup or retry follows.
		if (Advertisement.IsReady() && !PlayerPrefs.GetString("RemoveAds").Equals("true"))
		{
			Advertisement.Show();
		}
	}

	public void ShowUnityAds_RewardedVideo(string typeOfReward,int valueOfReward )
	{
		// When the zone is not ready, nothing is shown and the stored reward from an earlier call
		// stays as it was.
		if (Advertisement.IsReady(UnityAds_zoneID))
		{
			_value = valueOfReward;
			_reward=typeOfReward;

			var options = new ShowOptions {resultCallback = HandleShowResult};
			Advertisement.Show(UnityAds_zoneID, options);
		}
	}

	/// <summary>
	/// Unlike the overload above, this leaves _reward and _value as the previous call set them, so
	/// HandleShowResult grants whatever was stored last.
	/// </summary>
	public void ShowUnityAds_RewardedVideo()
	{
		if (Advertisement.IsReady(UnityAds_zoneID))
		{			
			var options = new ShowOptions {resultCallback = HandleShowResult};
			Advertisement.Show(UnityAds_zoneID, options);
		}
	}
	
	void HandleShowResult(ShowResult result)
	{
		// On Finished, "Missile" and "Cash" rewards are added to their PlayerPrefs totals whether
		// or not NeedPopup is set; for example, TotalMissile 3 with _value 2 becomes 5. Any other
		// reward string only shows the generic popup, and only when NeedPopup is set.
		switch (result)
		{
		case ShowResult.Finished:
				 UnityEngine.Debug.Log ("Video completed. User rewarded credits.");
				if("Missile".Equals(_reward)){
					int missiles=PlayerPrefs.GetInt("TotalMissile");
					PlayerPrefs.SetInt("TotalMissile",missiles+_value);
					UIManager uiManager=FindObjectOfType<UIManager>();

					// The UI refresh is skipped when no UIManager is loaded, but the PlayerPrefs
					// total has already been updated.
					if(uiManager!=null){
					uiManager.ShowMissileCongstPanel();
					uiManager.UpdateMissileText();
					} 
			}
			else if("Cash".Equals(_reward)){
				int cash=PlayerPrefs.GetInt("TotalCash");
				PlayerPrefs.SetInt("TotalCash",cash+_value);
				UIManager uiManager=FindObjectOfType<UIManager>();
				
				if(uiManager!=null){
                   uiManager.ShowCashCongrats();
				}
				}
			else if (NeedPopup) {
				GameObject myPopup = Instantiate (PopUpObj);
				myPopup.name = "MyPopup";
				myPopup.transform.SetParent (CanvasObj.transform, false);
				myPopup.GetComponent<PopUp> ().setPopUp ("Get your reward", "You have completed the video, collect your reward ", "Collect", "ok");
			}


			break;
		case ShowResult.Skipped:
				UnityEngine.Debug.LogWarning("Video was skipped.");
				if (NeedPopup) {
					GameObject myPopup = Instantiate (PopUpObj);
					myPopup.name = "MyPopup";
					myPopup.transform.SetParent (CanvasObj.transform, false);
					myPopup.GetComponent<PopUp> ().setPopUp ("Video Skipped", "You have skipped the video, try again  ", "OK", "ok");
				}
			break;

		case ShowResult.Failed:
			UnityEngine.Debug.LogError("Video failed to show.");
				if (NeedPopup) {
					GameObject myPopup = Instantiate (PopUpObj);
					myPopup.name = "MyPopup";
					myPopup.transform.SetParent (CanvasObj.transform, false);
					myPopup.GetComponent<PopUp> ().setPopUp ("Video Failed", "Check you internet connection", "OK", "ok");
				}
			break;
		}
	}


	#endregion


	#region HeyzApp
	
	public void StartHeyzApp()
	{
		if (HeyzappID != string.Empty) {
			HeyzappFetch ();			
		}

	}

	/// <summary>
	/// Preloads both ad types so IsAvailable can return true by the time a show method runs.
	/// </summary>
	public void HeyzappFetch()
	{
		HZInterstitialAd.Fetch ();
		HZIncentivizedAd.Fetch ();
	}
	
	public void ShowHeyzApp_SkipableVideo_Or_Interstitial()
	{
		
		// When nothing is cached, this call shows nothing and only starts a fetch for a later
		// call.
		if (HZInterstitialAd.IsAvailable ()) {
			HZInterstitialAd.Show ();			
		} else {
			HZInterstitialAd.Fetch ();	
		}
		
		
	}
	
	//HZ Rewarded Video
	
	public void ShowHeyzApp_RewardsVideo(string typeOfReward,int valueOfReward)
	{
		
		// The display listener is registered before Show so it receives the result states; the
		// reward-type check compares against "Cash", "Gold" and "Coin".
		if (HZIncentivizedAd.IsAvailable ()) {
			
			HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag){
				
				if (adState.Equals("incentivized_result_complete") ) {
					
					if(typeOfReward.Equals("Cash") || typeOfReward.Equals("Gold") || typeOfReward.Equals("Coin") ){
						
					}
					
				}
				
				if (adState.Equals("incentivized_result_incomplete")) {
					
				}
			};
			
			// Invoke the C# delegate using the underlying Java interface.
			HZIncentivizedAd.SetDisplayListener (listener);
			HZIncentivizedAd.Show ();
		}
		
		// Runs whether or not an ad was shown, queueing the next incentivized ad.
		HZIncentivizedAd.Fetch ();
		
	}


	public void ShowHeyzApp_RewardsVideo()
	{
		
		if (HZIncentivizedAd.IsAvailable ()) {
		    // On completion with NeedPopup set, the popup comes from TopBarUI's popUp prefab and
		    // is parented to TopBarUI's parent, so a TopBarUI must be loaded; its fixed "IncCash"
		    // action is passed to PopUp.
		    HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag){
				
				if (adState.Equals("incentivized_result_complete") ) {
					if(NeedPopup){
					    TopBarUI obj=FindObjectOfType<TopBarUI>();		
						GameObject popup = obj.popUp;
						GameObject myPopup = Instantiate (popup);
						myPopup.GetComponent<PopUp> ().setPopUp ("Video Reward", "You have been rewarded with 100 Cash.", "CONTINUE", "IncCash");
					   	myPopup.name = "VideoCompleted";
						myPopup.gameObject.transform.SetParent (obj.gameObject.transform.parent.transform , false);
					}
				}
				
				if (adState.Equals("incentivized_result_incomplete") && NeedPopup) {
						GameObject myPopup = Instantiate (PopUpObj);
						myPopup.name = "MyPopup";
						myPopup.transform.SetParent (CanvasObj.transform, false);
						myPopup.GetComponent<PopUp> ().setPopUp ("Video incompleted", "Check you internet connection (heyzapp)", "OK", "ok");
				}				
			};
			
			// Invoke the C# delegate using the underlying Java interface.
			HZIncentivizedAd.SetDisplayListener (listener);
			HZIncentivizedAd.Show ();
		}
		else if (NeedPopup) {
				// Shows an unavailable popup when no incentivized ad is cached; the Fetch below
				// then requests one.
				GameObject myPopup = Instantiate (PopUpObj);
				myPopup.name = "MyPopup";
				myPopup.transform.SetParent (CanvasObj.transform, false);
				myPopup.GetComponent<PopUp> ().setPopUp ("Video Unavailable", "Check you internet connection (heyzapp)", "OK", "ok");
		}
		
		HZIncentivizedAd.Fetch ();
		
	}
	#endregion


	#region Google Analytics

	/// <summary>
	/// Sets the tracking id before starting tracking, so hits sent by the Log methods use
	/// AnalyticsID.
	/// </summary>
	public void StartGoogleAnalytics()
	{
		Manager.SetTrackingId (AnalyticsID);
		Manager.StartTracking ();

	}


	#region Screen & Event Hitting



	public void LogScreen(string ScreenName)
	{
		Manager.Client.SendScreenHit (ScreenName);
	}

	public void LogEvent(string Cat,string Act,string Label)
	{
		// Sends -1 as the event value; LogEventWithValue passes the caller's value instead.
		Manager.Client.SendEventHit (Cat, Act, Label, -1, false);
	}

	public void LogEventWithValue(string Cat,string Act,string Label,int value)
	{
		Manager.Client.SendEventHit (Cat, Act, Label, value, false);
	}
	#endregion

	#endregion


	#region chartboost
	
	
	
	public void Call_ChartBoostRewardedVid()
	{
		// Shows without checking hasRewardedVideo first, unlike ShowChartBoost_RewardedVideo.
		Chartboost.showRewardedVideo (CBLocation.Default);
		
	}

	/// <summary>
	/// Paired with OnDisable so these two static Chartboost subscriptions stay matched to this
	/// component's enabled state.
	/// </summary>
	void OnEnable() {
		
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		
	}
	


	
	void OnDisable() {
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
	}
	
	/// <summary>
	/// The popup text and its "IncCash" action are fixed; the location and reward arguments are not
	/// read.
	/// </summary>
	void didCompleteRewardedVideo(CBLocation location, int reward) {
		
		if(NeedPopup){
			TopBarUI obj=FindObjectOfType<TopBarUI>();		
		GameObject popup = obj.popUp;
		GameObject myPopup = Instantiate (popup);
		myPopup.GetComponent<PopUp> ().setPopUp ("Video Reward", "You have been rewarded with 100 Cash.", "CONTINUE", "IncCash");
		myPopup.name = "VideoCompleted";
		myPopup.gameObject.transform.SetParent (obj.gameObject.transform.parent.transform , false);
		}
	}
	
	/// <summary>
	/// Shows the incomplete-video popup whenever Chartboost reports the rewarded video closed.
	/// </summary>
	void didCloseRewardedVideo(CBLocation location) {
		
		if (NeedPopup) {
			GameObject myPopup = Instantiate (PopUpObj);
			myPopup.name = "MyPopup";
			myPopup.transform.SetParent (CanvasObj.transform, false);
			myPopup.GetComponent<PopUp> ().setPopUp ("Video incompleted", "Check you internet connection", "OK", "ok");
		}
	}
	
        
	#endregion //chartboost
	
	#region InAppBilling
	
	/// <summary>
	/// Maps each product id to a fixed cash grant added to TotalCash; for example, 500 stored cash
	/// plus "cp_2" becomes 25500. "remove_ads" sets the flag that the ad methods check. Other ids
	/// change nothing, but the TopBarUI refresh still runs.
	/// </summary>
	void OnPurchaseSuccessfull(string sku)
	{
		//Calling when purchase is successfull
		//check which has been purchased

		int Cash=PlayerPrefs.GetInt("TotalCash");

		switch (sku) {
		case "cp_1":
			PlayerPrefs.SetInt("TotalCash",Cash+10000);
			In_App_PopUps("You have been Rewarded with 10000");
			break;
		case "cp_2":
			PlayerPrefs.SetInt("TotalCash",Cash+25000);
			In_App_PopUps("You have been Rewarded with 25000");
			break;
		case "cp_3":
			PlayerPrefs.SetInt("TotalCash",Cash+100000);
			In_App_PopUps("You have been Rewarded with 100000");
			break;
		case "remove_ads":
			PlayerPrefs.SetString("RemoveAds","true");
			In_App_PopUps("You have Successfully Remove Ads");
			break;

		}

		if(FindObjectOfType<TopBarUI>()){
			FindObjectOfType<TopBarUI>().TotalCashUI();
		}

	}

	/// <summary>
	/// Prefixes the given text with "Successful purchased: " before showing it.
	/// </summary>
	void In_App_PopUps(string MSG)
	{

		GameObject myPopup = Instantiate (PopUpObj);
		myPopup.name = "MyPopup";
		myPopup.transform.SetParent (CanvasObj.transform, false);
		string message = "Successful purchased: " + MSG;
		myPopup.GetComponent<PopUp> ().setPopUp ("Purchase success", message, "OK", "ok");
	}
	
	void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) {	
		// Unsubscribing first means each purchase result is handled once; every purchase method
		// subscribes again right before buying.
		UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFlowFinishedAction;				
		if(result.isSuccess) {
			if (NeedPopup) {	
				OnPurchaseSuccessfull (result.product.id);
				Debug.Log ("result.product.id" + result.product.id);
			}
			
		} else {
			if (NeedPopup) {
				GameObject myPopup = Instantiate (PopUpObj);
				myPopup.name = "MyPopup";
				myPopup.transform.SetParent (CanvasObj.transform, false);
				string message="Successful purchased: "+result.product.id+ " =>Failed (Inapp)";
				myPopup.GetComponent<PopUp>().setPopUp("Purchase Failed", message , "OK", "ok");
			}
			//failed
		}
	}

	void  OnConnectFinished(UM_BillingConnectionResult result) {
		if(result.isSuccess) {			
			if (NeedPopup) {
			}
		} else {
			if (NeedPopup) {
			}
			//failed
		}
	}
	
	/// <summary>
	/// Buys the Android test product directly through AndroidInAppPurchaseManager while listening
	/// on the UM client's finish event.
	/// </summary>
	public void TestPurchase() {
		
		if(UM_InAppPurchaseManager.Client.IsConnected) {

			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			AndroidInAppPurchaseManager.Instance.Purchase("android.test.Purchased");
		} else {
			if (NeedPopup) {
				GameObject myPopup = Instantiate (PopUpObj);
				myPopup.name = "MyPopup";
				myPopup.transform.SetParent (CanvasObj.transform, false);
				string message="Inapp manager not initiated (Inapp)";
				myPopup.GetComponent<PopUp>().setPopUp("Error", message , "OK", "ok");
			}
		}
	}
	public void Purchase_NonConsumable(string InAppID) {
		
		if(UM_InAppPurchaseManager.Client.IsConnected) {
			// Already-owned products show a popup instead of starting a purchase.
			if(UM_InAppPurchaseManager.Client.IsProductPurchased(InAppID)) {
				if (NeedPopup) {
					GameObject myPopup = Instantiate (PopUpObj);
					myPopup.name = "MyPopup";
					myPopup.transform.SetParent (CanvasObj.transform, false);
					string message="You have already purchased this product: "+InAppID+ " (Inapp)";
					myPopup.GetComponent<PopUp>().setPopUp("Already purchased", message , "OK", "ok");
				}
				
			} else {
				// The handler is subscribed before Purchase so a result raised during that call
				// still reaches it.
				UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
				UM_InAppPurchaseManager.Client.Purchase(InAppID);
			}
		} else {
			if (NeedPopup) {
				GameObject myPopup = Instantiate (PopUpObj);
				myPopup.name = "MyPopup";
				myPopup.transform.SetParent (CanvasObj.transform, false);
				string message="Inapp manager not initiated (Inapp)";
				myPopup.GetComponent<PopUp>().setPopUp("Error", message , "OK", "ok");
			}
			
		}
	}	
	/// <summary>
	/// Has no ownership check, so the same product can be bought repeatedly.
	/// </summary>
	public void Purchase_Consumable(string InAppID) {
		if(UM_InAppPurchaseManager.Client.IsConnected) {
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
			UM_InAppPurchaseManager.Client.Purchase (InAppID);
		} else {
			if (NeedPopup) {
				GameObject myPopup = Instantiate (PopUpObj);
				myPopup.name = "MyPopup";
				myPopup.transform.SetParent (CanvasObj.transform, false);
				string message="Inapp manager not initiated (Inapp)";
				myPopup.GetComponent<PopUp>().setPopUp("Error", message , "OK", "ok");
			}
		}
	}


	public string getLocalizePrice(string ProductID)
	{
		string Price=string.Empty;
		// Searches the configured Android products in order; null entries are skipped, and an
		// empty string is returned when no SKU matches or the list is empty.
		foreach (var product in AndroidNativeSettings.Instance.InAppProducts) {
			if (product != null && product.SKU==ProductID)
			{
				Price=product.LocalizedPrice.ToString();
				break;
			}
			else
				Price=string.Empty;
				
		}

		return Price;
	}
	#endregion
	#region LocalNotification



	private void LocalNotifications(){
		// Builds one notification per entry with id equal to its index, the product name as title,
		// and Description and Seconds from the entry; the icon and sound names refer to app
		// resources.
		AndroidNotificationBuilder[] notif = new AndroidNotificationBuilder[notificationmanager.Length];
		
		for (int i = 0; i < notificationmanager.Length; i++) {
			notif [i]=new AndroidNotificationBuilder (i, Application.productName, notificationmanager [i].Description, notificationmanager [i].Seconds);
			   				notif [i].SetIconName ("notification_icon_name");
							notif [i].SetSoundName ("notification_sound_name");
							notif [i].SetVibration (true);
							Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification (notif [i]);
		}
		
	}

	private void LoadLaunchNotification() {
		// Subscribes before requesting the launch id so the callback is not missed.
		Singleton<AndroidNotificationManager>.Instance.OnNotificationIdLoaded += OnNotificationIdLoaded;
		Singleton<AndroidNotificationManager>.Instance.LocadAppLaunchNotificationId();
	}



	/// <summary>
	/// Pausing schedules every configured notification and resuming cancels all of them, so they
	/// fire only while the app stays in the background long enough.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus) 
	{
		if (pauseStatus)
		{
			LocalNotifications();
		}
		else
		{
			// Hide all notifications
			Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
		}
	}

	/// <summary>
	/// Shows the id of the notification that launched the app, only when NeedPopup is set.
	/// </summary>
	void OnNotificationIdLoaded(int notificationid) {
		if (NeedPopup) {
			GameObject myPopup = Instantiate (PopUpObj);
			myPopup.name = "MyPopup";
			myPopup.transform.SetParent (CanvasObj.transform, false);
			string message="App was laucnhed with notification id: "+notificationid.ToString()+ " (Local Notifications)";
			myPopup.GetComponent<PopUp>().setPopUp("Notification ", message , "OK", "ok");
		}
	}



	#endregion


	#region Social Sharing
	public void Share()
	{
		// Does nothing when CanShare is false; screenshot types run as coroutines because they
		// must wait for the end of the frame.
		if (CanShare) {

			if (ShareType == typeOfSharing.Facebook_Text) {
				UM_ShareUtility.FacebookShare (Description);
			} else if (ShareType == typeOfSharing.Facebook_ScreenShot) {
				StartCoroutine (PostFBScreenshot ());
			} else if (ShareType == typeOfSharing.Facebook_Texture) {
				UM_ShareUtility.FacebookShare (Description, ShareTexture);
			} else if (ShareType == typeOfSharing.Native_Text) {
				UM_ShareUtility.ShareMedia (Application.productName, Description);
			} else if (ShareType == typeOfSharing.Native_ScreenShot) {
				StartCoroutine (PostScreenshot ());
			} else if (ShareType == typeOfSharing.Twitter_text) {
				UM_ShareUtility.TwitterShare (Description);
			} else if (ShareType == typeOfSharing.Twitter_ScreenShot) {
				StartCoroutine (PostTwitterScreenshot ());
			} else if (ShareType == typeOfSharing.WhatsApp) {
				UM_ShareUtility.WhatsappShare (Description, ShareTexture);
			}


		}

	}
	/// <summary>
	/// These direct share methods ignore CanShare and ShareType.
	/// </summary>
	public void Share_Facebook_Text()
	{
		UM_ShareUtility.FacebookShare (Description);
	}
	public void Share_Facebook_ScreenShot()
	{
		StartCoroutine (PostFBScreenshot ());
	}

	public void Share_Facebook_Texture()
	{
		UM_ShareUtility.FacebookShare (Description, ShareTexture);
	}

	public void Share_Native_Text()
	{
		UM_ShareUtility.ShareMedia (Application.productName, Description);
	}

	public void Share_Native_ScreenShot()
	{
		
		StartCoroutine (PostScreenshot ());
	}

	public void Share_Twitter_text()
	{
		UM_ShareUtility.TwitterShare (Description);
	}

	public void Share_Twitter_ScreenShot()
	{
		
		StartCoroutine (PostTwitterScreenshot ());
	}

	public void Share_WhatsApp_Texture()
	{
		UM_ShareUtility.WhatsappShare (Description,ShareTexture);
	}


	IEnumerator PostScreenshot() {
		
		// Waiting for the end of the frame lets ReadPixels capture the fully rendered screen;
		// Apply then uploads the pixels before sharing.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		// RGB24 with no mipmaps; a 1080x1920 screen needs 1080*1920*3 = 6,220,800 bytes.
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		// Read screen contents into the texture
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		tex.Apply();
		
		
		UM_ShareUtility.ShareMedia (Application.productName, Description , tex); 
		// The texture is destroyed as soon as the share call returns.
		Destroy(tex);
	}
	/// <summary>
	/// Same capture steps as PostScreenshot, passing the texture to the Twitter share.
	/// </summary>
	IEnumerator PostTwitterScreenshot() {
		
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		// Read screen contents into the texture
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		tex.Apply();
		
		
		UM_ShareUtility.TwitterShare (Description , tex);
		
		Destroy(tex);
		
	}
	
	/// <summary>
	/// Same capture steps as PostScreenshot, passing the texture to the Facebook share.
	/// </summary>
	IEnumerator PostFBScreenshot() {
		
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		// Read screen contents into the texture
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		tex.Apply();
		
		UM_ShareUtility.FacebookShare (Description, tex);
		Destroy(tex);
	}
	#endregion

	
	#region Google Play Services

	/// <summary>
	/// Fills the four player Text fields, which must be assigned; the score is the player's
	/// all-time score among friends on LeaderBoard.
	/// </summary>
	void OnPlayerConnected() {
		if (Singleton<UM_GameServiceManager>.Instance.Player != null) {
			PlayerID.text= Singleton<UM_GameServiceManager>.Instance.Player.PlayerId;
			PlayerName.text= Singleton<UM_GameServiceManager>.Instance.Player.Name;
			PlayerScore.text=getCurrentScoreFromLeaderBoard().ToString();
			PlayerRegisteredID.text="Connected";
		}
	}


	
	/// <summary>
	/// Clears the player fields and marks the state as disconnected.
	/// </summary>
	void  OnPlayerDisconnected() {
		PlayerID.text = string.Empty;
		PlayerName.text = string.Empty;
		PlayerRegisteredID.text="Disconnected";
		PlayerScore.text=string.Empty;
	}
	void SubmitScore(){
		hiScore += 50;
		Singleton<UM_GameServiceManager>.Instance.SubmitScore(LeaderBoard, hiScore);
	}
	long getCurrentScoreFromLeaderBoard(){
		// Reads the all-time friends score for LeaderBoard and returns its LongScore.
		UM_Score playerScore = Singleton<UM_GameServiceManager>.Instance.GetCurrentPlayerScore(LeaderBoard,UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS);
		return playerScore.LongScore;
	}
	
	public void ProfileAction()
	{
		// Opens the leaderboard only when game services are enabled.
		if(hasServices){
			ShowLeaderBoardUI();
		}
	}

	
	public void ShowAchievementUI() {
		if(hasServices){	
		// When not connected, this starts a connection instead of showing the UI, so the caller
		// has to ask again once connected.
		if(Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
			} else {
				Singleton<UM_GameServiceManager>.Instance.Connect();
		}		
		}
	}
	
	public void ResetAchievements() {
			if(hasServices){
		// Like ShowAchievementUI, this only connects when no connection exists yet.
		if(Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			Singleton<UM_GameServiceManager>.Instance.ResetAchievements();
			} else {
				Singleton<UM_GameServiceManager>.Instance.Connect();
			}
			}
	}
	/// <summary>
	/// Unlocks without checking hasServices or the connection state.
	/// </summary>
	public void  SubmitAchTest_Android(string achID)
	{
		Singleton<UM_GameServiceManager>.Instance.UnlockAchievement(achID);
	}

	public void  SubmitAchievement(string ACH_ID,bool isInceamentalACH,float incValue)
	{
		// Incremental achievements advance by incValue; all others are unlocked outright.
		if(isInceamentalACH){
		  Singleton<UM_GameServiceManager>.Instance.IncrementAchievement(ACH_ID,incValue);
		}else
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement(ACH_ID);
	}
	
	public void ShowLeaderBoardUI() {
		if(hasServices){
			if(Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
				// Each opening submits a score first, so every call raises hiScore by 50.
				SubmitScore();
				Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI(LeaderBoard);
			} else {
				Singleton<UM_GameServiceManager>.Instance.Connect();
			}
		}
	}

	 void OnScoreSubmitted (GK_LeaderboardResult result) {
		if(result.IsSucceeded) {
			// Shows the player's all-time friends score and rank from the leaderboard returned
			// with the result.
			GK_Score score =  result.Leaderboard.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.FRIENDS);
			IOSNativePopUpManager.showMessage("Leaderboard " + score.LongScore, "Score: "+ score.LongScore + "\nRank:" + score.Rank);
		}
	}

	 void OnAuthFinished (SA.Common.Models.Result res) {
		if(res.IsSucceeded) {
			// On success, shows the Game Center player id and alias, then loads info for
			// LeaderBoard.
			IOSNativePopUpManager.showMessage("Player Authed ", "ID: " + GameCenterManager.Player.Id + "\nAlias: " + GameCenterManager.Player.Alias);
			GameCenterManager.LoadLeaderboardInfo(LeaderBoard);
			
		} else {
			IOSNativePopUpManager.showMessage("Game Center ", "Player authentication failed");
		}
	}

	#endregion

	/// <summary>
	/// Runs every frame while services are enabled; a new Sprite (centre pivot, 100 pixels per
	/// unit) is built only when the avatar texture differs from the current override, not on every
	/// frame.
	/// </summary>
	void Update () {
		
		if(hasServices){		
		if(Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
			if(Singleton<UM_GameServiceManager>.Instance.Player.SmallPhoto != null) {
				Texture2D avatar = Singleton<UM_GameServiceManager>.Instance.Player.SmallPhoto;
				if (PlayerIcon.overrideSprite == null || PlayerIcon.overrideSprite.texture != avatar)
				PlayerIcon.overrideSprite = Sprite.Create( avatar, new Rect(0, 0, avatar.width, avatar.height), new Vector2(0.5f, 0.5f),100.0f);
			} else {
				// While the photo is null, the load is requested only once, guarded by
				// isAvatarLoaded.
				if(!isAvatarLoaded) {
					isAvatarLoaded = true;					
					Singleton<UM_GameServiceManager>.Instance.Player.LoadSmallPhoto();
				}
			}
			
				// This status text is rewritten every frame rather than only on connection
				// changes.
				PlayerRegisteredID.text="Connected";
			} else {
				
				PlayerRegisteredID.text="DisConnected";
			}
		}
	}

	void Awake()
	{

		if(!ObjCreated)
		{
			DontDestroyOnLoad(gameObject);
			ObjCreated=true;
		}
		else
			Destroy(gameObject);
	
	}
	// Use this for initialization
	void Start () 
	{
		

		// Setup order: AdMob, Unity Ads, Heyzap, billing connection, Chartboost logging delegates,
		// game services, then Chartboost caching.
		StartAdmob ();
		StartUnityAds ();
			StartHeyzApp ();
		UM_InAppPurchaseManager.Client.Connect();
		UM_InAppPurchaseManager.Client.OnServiceConnected += OnConnectFinished;

		// These delegates only feed AddLog, except shouldDisplayRewardedVideo, whose return value
		// decides whether Chartboost may show the video.
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;

		if (hasServices) {
			UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
			UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
			// When a connection already exists, the player UI is filled now; otherwise it connects
			// and waits for the OnPlayerConnected event.
			if(Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
				OnPlayerConnected();
			} else {
				Singleton<UM_GameServiceManager>.Instance.Connect();
			}
		}

		// Turns on auto-caching and pre-caches both ad types at the default location so the first
		// show has content.
		Chartboost.setAutoCacheAds (true);
		Chartboost.cacheInterstitial (CBLocation.Default);
		Chartboost.cacheRewardedVideo (CBLocation.Default);
	}

	/* * * * * * Chartboost * * * * */

	public void ShowChartBoost_Interstitial()
	{ 
		// Shows and recaches a Chartboost interstitial at the default location unless ads were
		// removed.
		if (!PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			Debug.Log("show Chartboost");
			Chartboost.showInterstitial (CBLocation.Default);
			Chartboost.cacheInterstitial (CBLocation.Default);	
		} else if (!PlayerPrefs.GetString ("RemoveAds").Equals ("true")) {
			Advertisement.Show ();
			Chartboost.cacheInterstitial (CBLocation.Default);	
		}
	}

	public void ShowChartBoost_RewardedVideo()
	{
		// Falls back to the Unity skippable video when Chartboost has nothing cached; either way,
		// another rewarded video is requested.
		if (Chartboost.hasRewardedVideo (CBLocation.Default)) {

			Chartboost.showRewardedVideo (CBLocation.Default);
			Chartboost.cacheRewardedVideo (CBLocation.Default);
		} else {
			ShowUnity_SkipableVideo();
			Chartboost.cacheRewardedVideo (CBLocation.Default);
		}
	}

	public void ShowMoreGames()
	{
		Chartboost.showMoreApps (CBLocation.Default);
	}

	
	
	void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error) {
		AddLog(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
		
		
	}
	
	void didDismissRewardedVideo(CBLocation location) {
		AddLog("didDismissRewardedVideo: " + location);
	
	}
	
	void didClickRewardedVideo(CBLocation location) {
		AddLog("didClickRewardedVideo: " + location);
		
	}
	
	void didCacheRewardedVideo(CBLocation location) {
		AddLog("didCacheRewardedVideo: " + location);
		
	}
	
	/// <summary>
	/// Returns showRewardedVideo, which starts true and is not changed in this class.
	/// </summary>
	bool shouldDisplayRewardedVideo(CBLocation location) {
		AddLog("shouldDisplayRewardedVideo @" + location + " : " + showRewardedVideo);
		return showRewardedVideo;
	}
	
	void didDisplayRewardedVideo(CBLocation location) {
		AddLog("didDisplayRewardedVideo: " + location);
		
	}
	


	/// <summary>
	/// Keeps the newest entries first, capped at 20; for example, inserting into 20 entries makes
	/// 21, and RemoveRange(20, 1) drops the oldest.
	/// </summary>
	void AddLog(string text) {
		Debug.Log(text);
		delegateHistory.Insert(0, text + "\n");
		var count = delegateHistory.Count;
		if (count > 20) {
			delegateHistory.RemoveRange(20, count - 20);
		}
	}
	private List<string> delegateHistory = new List<string>();
	private bool showRewardedVideo = true;
}
