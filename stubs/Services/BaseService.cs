// Stand-in for the ad service, compiled into the game: it shows no ads. It only counts the
// impressions an ad would make, and its rewarded video always plays to the end.
public class BaseService
{
    public static BaseService _instance = new BaseService();

    public void ShowAds(bool showBanner, bool showInterstitial, bool showRewarded)
    {
        if (SaveLoadManager.hasNoAds())
            return;
        SaveLoadManager.increaseAdImpression();
    }

    /// <summary>
    /// The video is watched to the end, so the reward is granted: the offer closes and the run goes on.
    /// </summary>
    public void ShowRewardVideo()
    {
        GameManager.instance.components.uiManager.panels.pnl_continue.SetActive(false);
        GameManager.instance.Continue();
    }
}
