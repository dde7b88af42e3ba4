// Stand-in for Appodeal's IRewardedVideoAdListener (no SDK here): the rewarded video callbacks the game implements.
namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool isPrecache);

        void onRewardedVideoFailedToLoad();

        void onRewardedVideoShown();

        void onRewardedVideoFinished(double amount, string name);

        void onRewardedVideoClosed(bool finished);
    }
}
