/*
 * Builds score requests and posts them through the NetworkManager to paths resolved by MURL,
 * passing the caller's callback along. Each method first calls initData and then adds its own
 * string fields to the shared data collection. Both fetch variants use the same fetch path. They
 * differ only in whether a rank or a username selects the window of entries.
 */
using Belritia.Network;

using UnityEngine;

using Newtonsoft.Json.Linq;

namespace WildWestSaga.Network
{
	public class ScoreRequests : RequestsData
	{
		public const string URL_SUBMIT = "score/submit";
		public const string URL_FETCH = "score/fetch";

		public ScoreRequests(NetworkManager networkManager) : base(networkManager) { }

		public void SubmitScore(System.Action<JObject> callback, double score)
		{
			initData();
			data.Add("score", score.ToString());
            networkManager.PostRequest(networkManager.MURL(URL_SUBMIT), data, callback);
		}

		public void FetchScoresByRank(System.Action<JObject> callback, string rankingType, int rank, int range)
		{
            // Unlike SubmitScore, both fetches are replaced by the no-internet pop-up when Unity
            // reports NotReachable; any other reachability state still posts.
            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                initData();
                data.Add("rankingType", rankingType);
                data.Add("rank", rank.ToString());
                data.Add("range", range.ToString());
                networkManager.PostRequest(networkManager.MURL(URL_FETCH), data, callback);
            }
            else
            {
                showNoInternetPopUp();
            }
		}

		public void FetchScoresByUsername(System.Action<JObject> callback, string rankingType, string username, int range)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				initData();
				data.Add("rankingType", rankingType);
				data.Add("username", username);
				data.Add("range", range.ToString());
				networkManager.PostRequest(networkManager.MURL(URL_FETCH), data, callback);
			}
			else
			{
				showNoInternetPopUp();
			}
		}
	}
}
