// Stand-in for the Unity Ads manager. There is no ad network here: ForcePub only says that an
// interstitial ad was shown.
using System;

public class UnityManager
{
    public static UnityManager GetActiveUnityManager { get; } = new UnityManager();

    public void ForcePub() => Console.WriteLine("Ad: an interstitial ad is shown.");
}
