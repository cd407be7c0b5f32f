/*
 * Sets a static instance on Awake and initialises ads with gameId; on request it shows the "video"
 * placement only when that placement is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    public string gameId = "GAME_ID_PLACEHOLDER";

    void Awake()
    {
        instance = this;
        Advertisement.Initialize(gameId);
    }

    public void SkipVideoORInterstitial()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }
}
