// Stand-in for the ad service: shows no ad; each call that the scripts make prints one line
// naming it.
using System;
using System.Runtime.CompilerServices;

public class AdsManagerLhr
{
    public static readonly AdsManagerLhr Instace = new AdsManagerLhr();

    public void ShowNativeLargeTopLeft() { Call(); }
    public void ShowNativeLargeTopRight() { Call(); }
    public void DestroyNativeLargeTopLeft() { Call(); }
    public void DestroyNativeLargeTopRight() { Call(); }
    public void ShowNativeSmallTopLeft() { Call(); }
    public void ShowNativeSmallTopRight() { Call(); }
    public void ShowNativeSmallTopCentre() { Call(); }
    public void DestroyNativeSmallTopLeft() { Call(); }
    public void DestroyNativeSmallTopRight() { Call(); }
    public void DestroyNativeSmallTopCentre() { Call(); }
    public void ShowInterstitial() { Call(); }
    public void ShowAppLovin() { Call(); }
    public void ShowRewardAppLovin() { Call(); }
    public void ShowUnityHeyzapAppLovinAdmob() { Call(); }
    public void ShowHeyzapAdmobUnityApplovin() { Call(); }
    public void ShowUnityAdmobAppLovin() { Call(); }

    static void Call([CallerMemberName] string name = null) { Console.WriteLine("ad: " + name); }
}
