// Stand-in for the AdMob rewarded-video service. There is no ad network here: the script holds one
// video from the moment it is made, and showing it plays it to its end, rewards the listener and
// closes; after that no video is loaded.
using System;
using UnityEngine;

public class AdMobVideoRewardScript : MonoBehaviour
{
    public interface IAdMobVideoRewardListener
    {
        void OnAdReceiveReward();
        void OnAdCloseReward();
    }

    public IAdMobVideoRewardListener Listener { get; set; }

    bool videoLoaded = true;

    public bool isVideoLoaded() => videoLoaded;

    public void ShowAd()
    {
        videoLoaded = false;
        Console.WriteLine("Ad: a rewarded video plays to its end.");
        Listener.OnAdReceiveReward();
        Listener.OnAdCloseReward();
    }
}
