// Stand-in for the rewarded-ad loader, compiled into the game: a video is always ready.
public class AdsController
{
    public static AdsController instance = new AdsController();

    /// <summary>
    /// The continue is offered only after more levels than this were built.
    /// </summary>
    public static int rewardedRevealStep = 3;

    public bool IsLoaded()
    {
        return true;
    }
}
