using UnityEngine;
using System;


#if UNITY_ANDROID
using GoogleMobileAdsPlugin;
#endif


public class AdsComponent : AppComponent {
	
	private bool initializedChartboost = false;
	private ChartboostPlugin chartboost;

	private bool amazonAdsInitialized = false;
	private bool applovinInitialized = false;



	public AdsComponent(string gameName, string gameObjectName) 
		: base(gameName, gameObjectName) 
	{
		componentName = "AdsComponent";
	}

	public override bool RunInMainThread 
	{
		get
		{
			return true;
		}
	}


	public bool ChartboostInitialized
	{
		get { return initializedChartboost; }
	}

	public void InitializeChartboost()
	{
		Debug.Log("GB: Chartboost init!");


		chartboost = new ChartboostPlugin(
			App.Config.Key("chartboostAppId"),
			App.Config.Key("chartboostAppSignature"));

		initializedChartboost = true;

	}



	public bool AmazonAdsInitialized
	{
		get { return false; }
	}

	public void InitializeAmazonAds()
    {		
	}

	public bool AppLovinInitialized
	{
		get { return applovinInitialized; }
	}

	public void InitializeAppLovin()
	{
		Debug.Log("GB: Applovin init!");
		AppLovinWrapper.Init(GAME_OBJECT_NAME);

		applovinInitialized = true;

	}




	/* App Component methods */

	public static bool isComponentRequired()
	{
		return (!AdsWrapper.IsPurchaser() && 
		   !AllowedDevices.isLowEndDevice()  && 
		   AdsWrapper.ExcludedGamesFilter());
	}

	public override void initializeOnMainThread()
	{

		if (!isComponentRequired()) return;


		DateTime started = DateTime.UtcNow;

		AdsWrapper.Init(); // make sure the class is initialized

		Debug.Log("GB: AdsComponent init!");


		InitializeChartboost();
		InitializeAppLovin();
		
		Debug.Log("PROFILING :: AdsComponent ends in " + (DateTime.UtcNow-started).TotalMilliseconds);		

		AdsWrapper.ShowPrestitial();
	}



	public override void onApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
		{
			if (!AdsWrapper.ShowingVideoAd && !AdsWrapper.ShowingIAPWindow) 
			{
				AdsWrapper.ShowPrestitial();
			}
			else
			{
				AdsWrapper.ShowingVideoAd = false;
				AdsWrapper.ShowingIAPWindow = false;
			}
		}
	}

	public override void onInitialServerUpdate()
	{
		AdsWrapper.Update();
	}

	public override void onServerUpdate()
	{
		AdsWrapper.Update();
	}


}
