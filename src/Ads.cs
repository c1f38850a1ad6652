using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded and plain video ads through Unity Ads.
/// </summary>
public class Ads : MonoBehaviour
{
    public static Ads instance;

    public string game_id;
    public string rewarded_placement = "rewardedVideo";
    public string video_placement = "video";

    void Awake()
    {
        instance = this;
        Advertisement.Initialize(game_id);
    }

    /// <summary>
    /// True only when a rewarded ad was watched to the end.
    /// </summary>
    public bool ShowRewAds()
    {
        if (!Advertisement.IsReady(rewarded_placement))
            return false;

        bool watched = false;
        Advertisement.Show(rewarded_placement, new ShowOptions { resultCallback = result => watched = result == ShowResult.Finished });
        return watched;
    }

    public void ShowAds(float delay)
    {
        StartCoroutine(crt_ShowAds(delay));
    }

    IEnumerator crt_ShowAds(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (Advertisement.IsReady(video_placement))
            Advertisement.Show(video_placement, new ShowOptions());
    }
}
