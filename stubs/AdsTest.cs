// Stands in for the ad service: it only says through Debug.Log what the service would do.
using UnityEngine;

public class AdsTest
{
    public void LoadAd()
    {
        Debug.Log("AdsTest: load the full-screen video ad");
    }

    public void ShowFullScreenVideoAd()
    {
        Debug.Log("AdsTest: show the full-screen video ad");
    }
}
