/*
 * Integration tests that boot the whole game through the base class's StartGame, then drive it
 * with Host commands and Engine time and read the static fields of the ad, store and device
 * plugins. They cover which ad setup a start performs for purchasers and low-end devices, and how
 * pausing and resuming ask for interstitials. They also check that a later server refresh reaches
 * the components, that company devices are recognized, and that player data survives a restart.
 * Plugin statics outlive Host.Stop, so tests that restart reset them by hand before checking the
 * second start.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using P31MetroStore;
using UnityEngine;
using Xunit;

public class AppTests : GameTest
{
	[Fact]
	public void StartUpShowsOneInterstitialToANonPurchaserOnAGoodDevice()
	{
		StartGame();
		Assert.Equal("slots-chartboost-app", ChartboostPlugin.Current.appId);
		Assert.Equal("slots-chartboost-signature", ChartboostPlugin.Current.appSignature);
		Assert.Equal("App", AppLovinWrapper.CallbackObject);
		Assert.Equal(new[] { "Prestitial" }, ChartboostPlugin.Interstitials);
	}

	[Fact]
	public void NoAdsForAPurchaserOrALowEndDevice()
	{
		StartGame();
		// The purchase total is set before the stop so that the next start sees a purchaser. The
		// plugin statics are then cleared so that anything found afterwards came from the second
		// start.
		App.Player.TotalPurchase = 4.99f;
		Host.Stop();
		ChartboostPlugin.Current = null;
		ChartboostPlugin.Interstitials.Clear();
		StartGame();
		Assert.Null(ChartboostPlugin.Current);
		Assert.Empty(ChartboostPlugin.Interstitials);

		App.Player.TotalPurchase = 0f;
		Host.Stop();
		// This model string differs from the one at the end of
		// CompanyDevicesAreKnownByIdOrByMacInAnyCase only in the case of its first letter, and
		// only this spelling counts as low end.
		DeviceProperties.DeviceModel = "samsung GT-P7510";
		StartGame();
		Assert.Null(ChartboostPlugin.Current);
		// On a low-end device, even a resume from pause asks for no interstitial.
		Host.Execute("send App OnApplicationPause false");
		Assert.Empty(ChartboostPlugin.Interstitials);
	}

	[Fact]
	public void ResumingAsksForAnotherInterstitialUnlessAVideoOrThePurchaseWindowWasShowing()
	{
		StartGame();
		// Pausing adds nothing; the single entry is the one from startup, and only the resume adds
		// a second.
		Host.Execute("send App OnApplicationPause true");
		Assert.Single(ChartboostPlugin.Interstitials);
		Host.Execute("send App OnApplicationPause false");
		Assert.Equal(2, ChartboostPlugin.Interstitials.Count);
		// With either flag set, the resume skips its request and resets both flags to false.
		AdsWrapper.ShowingVideoAd = true;
		AdsWrapper.ShowingIAPWindow = true;
		Host.Execute("send App OnApplicationPause false");
		Assert.Equal(2, ChartboostPlugin.Interstitials.Count);
		Assert.False(AdsWrapper.ShowingVideoAd);
		Assert.False(AdsWrapper.ShowingIAPWindow);
	}

	[Fact]
	public void ServerUpdatesReachTheComponentsAndTheAdSettings()
	{
		StartGame();
		Assert.Equal(1, com.threelm.unity.store.UpdatePrompt.InitCount);
		Assert.NotNull(com.threelm.unity.store.UpdatePrompt.Config);
		Assert.Equal("A", App.Player.playerBucket);
		Assert.True(AdsWrapper.ExcludedGamesFilter());
		GameServer.Settings["ads_excluded_games"] = new List<object> { "slots" };
		// Running 300 seconds of game time brings a second settings refresh: InitCount goes from 1
		// to 2, and the excluded list naming "slots" turns off both the filter and the ads
		// component.
		Engine.Run(300f);
		Assert.Equal(2, com.threelm.unity.store.UpdatePrompt.InitCount);
		Assert.False(AdsWrapper.ExcludedGamesFilter());
		Assert.False(AdsComponent.isComponentRequired());
	}

	static void ForgetDevice()
	{
		// Resets the private static cached flag through reflection, so that the next CompanyDevice
		// call checks the device again instead of reusing the earlier answer.
		typeof(AllowedDevices).GetField("cached", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
	}

	[Fact]
	public void CompanyDevicesAreKnownByIdOrByMacInAnyCase()
	{
		string id = DeviceIdPlugin.DeviceId, mac = DeviceIdPlugin.MacAddress;
		// The finally block restores the real id and MAC, even when an assert fails, so that later
		// tests see an unmarked device.
		try
		{
			ForgetDevice();
			Assert.False(AllowedDevices.CompanyDevice());
			Assert.Equal("AllowedId: None", AllowedDevices.AllowedId);
			ForgetDevice();
			DeviceIdPlugin.DeviceId = "an-9e89aea72657d896";
			Assert.True(AllowedDevices.CompanyDevice());
			ForgetDevice();
			DeviceIdPlugin.DeviceId = id;
			DeviceIdPlugin.MacAddress = "98:d6:f7:62:b4:0c";
			Assert.True(AllowedDevices.CompanyDevice());
			// AllowedId reports the MAC in upper case although it was given in lower case, so the
			// match ignores case.
			Assert.Equal("AllowedId: mac 98:D6:F7:62:B4:0C", AllowedDevices.AllowedId);
		}
		finally
		{
			DeviceIdPlugin.DeviceId = id;
			DeviceIdPlugin.MacAddress = mac;
			ForgetDevice();
		}
		DeviceProperties.DeviceModel = "samsung GT-P7510";
		Assert.True(AllowedDevices.isLowEndDevice());
		DeviceProperties.DeviceModel = "Samsung GT-P7510";
		Assert.False(AllowedDevices.isLowEndDevice());
	}

	[Fact]
	public void PlayerCreditsAndLevelSurviveARestart()
	{
		StartGame();
		decimal start = App.Player.credits;
		App.Player.AddCredits(250m);
		App.Player.level = 7;
		// The "quit" command ends the session. The next StartGame must load 250 more credits and
		// level 7 from what was saved.
		Host.Execute("quit");
		StartGame();
		Assert.Equal(start + 250m, App.Player.credits);
		Assert.Equal(7, App.Player.level);
	}
}
