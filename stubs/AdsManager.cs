// Stand-in for the ad service: no ad network is reached. Fetch makes that kind of ad ready; Show plays a ready one
// at once, says so on one line and calls its Complete callback; the others only say what they did.
using System;

public static class AdsManager
{
  public static Action VideoAdComplete;
  public static Action VideoAdError;
  public static Action RewardedAdComplete;
  public static Action RewardedAdIncomplete;

  public static bool IsVideoAdAvailable { get; private set; }
  public static bool IsRewardedAdAvailable { get; private set; }

  public static void Start() { Console.WriteLine("ads: started"); }
  public static void Debug() { Console.WriteLine("ads: debug mode"); }
  public static void ShowBanner() { Console.WriteLine("ads: banner shown"); }
  public static void ShowInterstitial() { Console.WriteLine("ads: interstitial shown"); }
  public static void FetchVideoAd() { IsVideoAdAvailable = true; }
  public static void FetchRewarded() { IsRewardedAdAvailable = true; }

  public static void ShowVideo()
  {
    if (!IsVideoAdAvailable) return;
    IsVideoAdAvailable = false;
    Console.WriteLine("ads: video shown");
    VideoAdComplete();
  }

  public static void ShowRewarded()
  {
    if (!IsRewardedAdAvailable) return;
    IsRewardedAdAvailable = false;
    Console.WriteLine("ads: rewarded video shown");
    RewardedAdComplete();
  }
}
