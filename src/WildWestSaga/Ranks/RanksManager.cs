/*
 * Shows a scrollable leaderboard in three categories (score, resets and family resets). Each
 * category keeps its own RanksData, fetched-once flag, bottom scroll limit and saved content
 * height, all indexed by the RankingType value. Requests go through ScoreRequests, either around a
 * target rank or around a username. The reply callback merges new rows into the active RanksData,
 * and showUpdatedRanks recycles row objects, sorts them by rank and highlights the matching user.
 * A coroutine then waits a frame for layout, measures the bottom limit, clears requestPending and
 * positions the scroll by requestedOrientation, while Update pages in more ranks near either end.
 */
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using WildWestSaga.WindowHandlers;
using WildWestSaga.Network;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.Ranks
{
	public class RanksManager : MonoBehaviour
	{
		/// <summary>
		/// The numeric values index the per-category lists and RankingTypeNames, and Awake casts a
		/// tab's categoryId straight to this type, so values and order must stay in step.
		/// </summary>
		public enum RankingType
		{
			Score =0,
			Resets =1,
			FamilyResets =2
		}

		[SerializeField]
		private WindowHandlerBase window;

		
		[Tooltip("Reference to the score handler to retrieve the rank.")]
		[SerializeField]
		private ScoreHandler scoreHandler;

		[Tooltip("Reference to the row prefab to add to the ranks.")]
		[SerializeField]
		private GameObject rankPrefab;

		private List<RankRowHandler> shownRanks;

		[SerializeField]
		private ScrollRect ranksScroll;
		
		[Tooltip("Parent game object to add the rank rows.")]
		[SerializeField]
		private RectTransform contentRT;
		
		[SerializeField]
		private RectTransform viewportRT;

		/// <summary>
		/// Scroll distance from the top below which Update asks for higher ranks; it is also
		/// subtracted in the bottom limit, so lower ranks are requested before the real end is
		/// reached.
		/// </summary>
		private const int BOUNDS_REQUEST = 250;

		/// <summary>
		/// Per category, the anchored Y past which Update asks for lower ranks; it starts at
		/// int.MaxValue so no downward page is requested until updateBottomLimit has measured the
		/// content.
		/// </summary>
		private List<int> bottomLimit;
       
		public RankingType selectedRank = RankingType.Score;
		/// <summary>
		/// Indexed by (int)selectedRank, so the order must follow RankingType.
		/// </summary>
		private string[] RankingTypeNames = { "SCORE", "RESETS", "CHILD RESETS" };
        
		//category tabs
		public RectTransform categoryTabsContent;
		/// <summary>
		/// Its categoryId picks the category shown first, in Awake.
		/// </summary>
		public RanksCategoryHandler selectedCategoryTab;


		private RanksData ranksScore;
		private RanksData ranksResets;
		private RanksData ranksFamilyResets;

		/// <summary>
		/// Points at one of the three RanksData objects above; every request, callback and redraw
		/// reads and writes through it, so it must be re-pointed whenever selectedRank or those
		/// objects change.
		/// </summary>
		private RanksData activeRanks;

		/// <summary>
		/// Rows currently shown, in the same order as the sorted ranks after showUpdatedRanks.
		/// </summary>
		private List<RankRowHandler> rankRows;

		/// <summary>
		/// Deactivated rows kept for reuse before any new prefab is instantiated.
		/// </summary>
		private List<GameObject> rankRowsInactive;

		/// <summary>
		/// Per category, set only after updateBottomLimit has run; until then Update does no paging
		/// for that category.
		/// </summary>
		private List<bool> fetchedUsersOnce;

		/// <summary>
		/// Per category, whether the last request was in top-ten mode; a mismatch with
		/// requestingTopTen zeroes the saved height, which makes updateBottomLimit center the list.
		/// </summary>
		private List<bool> requestedTopTenLast;

		private ScoreRequests scoreNetwork;

		/// <summary>
		/// Set when a request is sent and cleared only in updateBottomLimit, a frame after the
		/// reply is drawn, so Update cannot send overlapping page requests.
		/// </summary>
		private bool requestPending = false;

		//1 = up, 0 = down, 2 = center where the player is
		private int requestedOrientation = 2;

		private float previousHeight = 0f;
		/// <summary>
		/// Per category content height taken just before a request, used afterwards to keep the
		/// view still when rows are added above it.
		/// </summary>
		private List<float> previousHeights;
		/// <summary>
		/// Anchored Y of the content taken together with previousHeights.
		/// </summary>
		private float previousY;

		/// <summary>
		/// Range passed with every request and also the paging step, e.g. with RankMin 41 an upward
		/// page targets rank 21.
		/// </summary>
		private const int FETCH_SCORES_RANGE = 20;
		/// <summary>
		/// Both switch flags block repeated taps until the matching Allow method runs, scheduled
		/// 0.7 s later through Invoke.
		/// </summary>
		private bool canSwitchCurrentRankMode = true;
		private bool canSwitchCurrentCategory = true;

		//top ten vs my rank
		private bool requestingTopTen = false;
		public Text ScoreText;
		public Image TopTenIcon;
		public Text TopTenText;
		public Sprite TopTenSprite;
		public Sprite MyRankSprite;
		public Animator topTenAnim;
		public RectTransform changeUsernameBtn;
		public string username;

		//if the rank has changed when this window is not visible
		public int tempCurrentRank= -1;

		//Search for users 
		private int requestedUserIndex = 0;
		/// <summary>
		/// Set when a my-rank request starts and read by showUpdatedRanks together with
		/// fetchedNewUsers (set by the reply) to choose the first scroll position.
		/// </summary>
		private bool searchingNewUsers = false;
		private bool fetchedNewUsers = false;

		/// <summary>
		/// Destroys the active rows and the rows parked in the inactive pool.
		/// </summary>
		public void ResetRanks()
        {
			// Both shown and pooled rows are destroyed, so the lists are replaced with new empty
			// ones below.
			for (int i = 0; i < rankRows.Count; i++)
				Destroy(rankRows[i].gameObject);
			for (int i = 0; i < rankRowsInactive.Count; i++)
				Destroy(rankRowsInactive[i]);

			ranksScore = new RanksData();
			ranksResets = new RanksData();
			ranksFamilyResets = new RanksData();
			rankRows = new List<RankRowHandler>();
			rankRowsInactive = new List<GameObject>();
			fetchedUsersOnce = new List<bool>(new bool[3]);
			requestedTopTenLast = new List<bool>(new bool[3]);
			previousHeights = new List<float>(new float[3]);

			// Going back to int.MaxValue stops downward paging until the next fetch has been
			// measured.
			bottomLimit = new List<int>(new int[] { int.MaxValue, int.MaxValue, int.MaxValue });

			// activeRanks must point at the new object for the selected category, or it would keep
			// the old data.
			switch (selectedRank)
			{
				case RankingType.Score:
					{
						activeRanks = ranksScore;
						break;
					}
				case RankingType.Resets:
					{
						activeRanks = ranksResets;
						break;
					}
				case RankingType.FamilyResets:
					{
						activeRanks = ranksFamilyResets;
						break;
					}
				default:
					Debug.Log("Unknown ranks: " + selectedRank);
					break;
			}

			// Nothing is requested here while the window is hidden.
			if(window.IsVisible)
            {
				username = GameManager.Instance.progressData.username;
				RequestRanksByCurrentRankMode();
			}
		}

		private void Awake()
		{
			// Builds the same per-category state as ResetRanks, but the starting category comes
			// from the selected tab rather than the serialized selectedRank.
			window.ShowWindowEvent += new WindowHandlerBase.Action(windowShown);

			ranksScore = new RanksData();
			ranksResets = new RanksData();
			ranksFamilyResets = new RanksData();
			activeRanks = ranksScore;

			rankRows = new List<RankRowHandler>();
			rankRowsInactive = new List<GameObject>();
			fetchedUsersOnce = new List<bool>(new bool[3]);
			requestedTopTenLast = new List<bool>(new bool[3]);
			previousHeights = new List<float>(new float[3]);
			bottomLimit = new List<int>(new int[] { int.MaxValue, int.MaxValue, int.MaxValue });

			selectedCategoryTab.anim.SetBool("selected", true);
			selectedRank = (RankingType)selectedCategoryTab.categoryId;
			switch (selectedRank)
			{
				case RankingType.Score:
					{
						activeRanks = ranksScore;
						break;
					}
				case RankingType.Resets:
					{
						activeRanks = ranksResets;
						break;
					}
				case RankingType.FamilyResets:
					{
						activeRanks = ranksFamilyResets;
						break;
					}
				default:
					Debug.Log("Unknown ranks: " + selectedRank);
					break;
			}
		}

		private void Update()
		{
			// Paging runs only while visible, after this category's first fetch has been drawn,
			// and with no request in flight.
			if (window.IsVisible && fetchedUsersOnce[(int)selectedRank] && !requestPending)
			{
				// Orientation 2 means a centered request is outstanding; it blocks paging until
				// updateBottomLimit turns it to 0.
				if (requestedOrientation != 2)
				{
					if (contentRT.anchoredPosition.y < BOUNDS_REQUEST)
					{
						// An upward page needs ranks above the loaded top and a last target below
						// it, e.g. RankMin 41 with last target 50 requests rank 21.
						if (activeRanks.RankMin > 1 && activeRanks.LastTargetRank > activeRanks.RankMin)
						{
							requestedOrientation = 1;
							requestRanks(activeRanks.RankMin - FETCH_SCORES_RANGE);
						}
					}
					else if (contentRT.anchoredPosition.y > bottomLimit[(int)selectedRank])
					{
						// A downward page needs the last target above the loaded bottom, e.g.
						// RankMax 60 with last target 40 requests rank 80.
						if (activeRanks.RankMax > activeRanks.LastTargetRank)
						{
							requestedOrientation = 0;
							requestRanks(activeRanks.RankMax + FETCH_SCORES_RANGE);
						}
					}
				}
			}
		}
		
        public void AssignScoreNetwork(ScoreRequests newScoreNetwork)
        {
	        scoreNetwork = newScoreNetwork;
        }

		public void OpenEditUsernamePopUp()
        {
			changeUsernameBtn.gameObject.SetActive(false);
			GameManager.Instance.settingsCon.OpenChangeUsernamePopUp();
		}

		#region Other methods
		private void windowShown()
		{
			// The edit-username button shows only while the player has not yet opened that edit.
			changeUsernameBtn.gameObject.SetActive(!GameManager.Instance.progressData.openedEditUsername);

			username = GameManager.Instance.progressData.username;
			// Refetches when the player's rank is outside the loaded range or, in the score
			// category, differs from the rank last drawn (tempCurrentRank).
			if (scoreHandler.CurrentRank < activeRanks.RankMin || scoreHandler.CurrentRank > activeRanks.RankMax || (scoreHandler.CurrentRank != tempCurrentRank && selectedRank == RankingType.Score))
			{
				RequestRanksByCurrentRankMode();
			}
			ScoreText.text = RankingTypeNames[(int)selectedRank];
		}

		/// <summary>
		/// Used when the player has no usable username.
		/// </summary>
		private void requestRanksBasedOnRank()
        {
			requestRanks(scoreHandler.CurrentRank);
        }

		/// <summary>
		/// Category key sent to the server; an unknown value is logged and an empty key is
		/// returned.
		/// </summary>
		private string getActiveRankingType()
		{
			switch (selectedRank)
			{
				case RankingType.Score:
					return "score";
				case RankingType.Resets:
					return "resets";
				case RankingType.FamilyResets:
					return "familyResets";
				default:
					{
						Debug.LogError("Uknown ranking type: " + selectedRank);
						return string.Empty;
					}
			}
		}

		private void requestRanksByUsername(string username)
		{
			// Saves height and Y before sending so updateBottomLimit can keep the view still after
			// rows are added.
			previousHeights[(int)selectedRank] = contentRT.rect.height;
			if (requestingTopTen != requestedTopTenLast[(int)selectedRank])
			{
				previousHeights[(int)selectedRank] = 0f;
			}
			previousY = contentRT.anchoredPosition.y;

			scoreNetwork.FetchScoresByUsername(onFetchedUsernameScores, getActiveRankingType(), username, FETCH_SCORES_RANGE);
			requestPending = true;
		}

		private void requestRanks(int newTargetRank, int scoresRange)
		{
			// Stored target is what Update's paging checks compare with RankMin and RankMax.
			activeRanks.LastTargetRank = newTargetRank;
			previousHeights[(int)selectedRank] = contentRT.rect.height;
			if (requestingTopTen != requestedTopTenLast[(int)selectedRank])
            {
				previousHeights[(int)selectedRank] = 0f;
			}
			previousY = contentRT.anchoredPosition.y;

			scoreNetwork.FetchScoresByRank(onFetchedScores, getActiveRankingType(), newTargetRank, scoresRange);
			requestPending = true;
		}

		private void requestRanks(int newTargetRank)
        {
			requestRanks(newTargetRank, FETCH_SCORES_RANGE);
        }
		#endregion

		#region Callbacks
		//Callbacks
		private void onFetchedScores(JObject data)
		{
			var username = ObscuredPrefs.GetString("username");
			requestPending = true;
			// The reply holds rankings with minRank, maxRank, target and a users array.
			int minRank = data["rankings"]["minRank"].ToObject<int>();
			int maxRank = data["rankings"]["maxRank"].ToObject<int>();
			int target = data["rankings"]["target"].ToObject<int>();
			var ranks = data["rankings"]["users"].ToObject<JArray>();
			foreach (var userRank in ranks)
			{
				int rank = userRank["rank"].ToObject<int>();
				// Only ranks outside the loaded range are added, so overlapping pages add no
				// duplicates, e.g. loaded 21–60 and a reply of 41–80 adds only 61–80.
				if (rank < activeRanks.RankMin || rank > activeRanks.RankMax)
				{
					string user = userRank["username"].ToObject<string>();
					double score;
					// The value comes from whichever of score, resets or familyResets is present,
					// else 0.
					if (userRank["score"] != null)
					{
						score = userRank["score"].ToObject<double>();
					}
					else if (userRank["resets"] != null)
					{
						score = userRank["resets"].ToObject<double>();
					}
					else if (userRank["familyResets"] != null)
					{
						score = userRank["familyResets"].ToObject<double>();
					}
					else
					{
						Debug.LogError("Uknown score variable");
						score = 0;
					}
					activeRanks.Ranks.Add(new KeyValuePair<int, RankInfo>(rank, new RankInfo(rank, user, score)));
				}
			}
			//again if there is an error update the rank limits
			if (minRank < activeRanks.RankMin)
			{
				// The loaded limits only ever widen here.
				activeRanks.RankMin = minRank;
			}
			if (maxRank > activeRanks.RankMax)
			{
				activeRanks.RankMax = maxRank;
			}
			fetchedNewUsers = true;
			showUpdatedRanks(true);
		}

		private void onFetchedUsernameScores(JObject data)
		{
			// In a username reply the target is the player's own rank, stored before the shared
			// merge so paging checks have a reference point.
			activeRanks.LastTargetRank = (int)data["rankings"]["target"];
			onFetchedScores(data);
		}

		private void showUpdatedRanks(bool resetOrientation)
		{
			GameObject rankItem;
			//activate or instantiate the row prefabs
			if (rankRows.Count < activeRanks.Ranks.Count)
			{
				// Row count is matched to the data count: pooled rows are reused first, and
				// surplus rows are taken from the front and pooled.
				while (rankRows.Count < activeRanks.Ranks.Count)
				{
					if (rankRowsInactive.Count > 0)
					{
						rankItem = rankRowsInactive[0];
						rankRowsInactive.RemoveAt(0);
						rankItem.SetActive(true);
					}
					else
					{
						rankItem = Instantiate(rankPrefab);
						rankItem.transform.SetParent(contentRT);
						rankItem.transform.localScale = Vector3.one;
						// Keeps new rows at Z 0 after parenting.
						rankItem.transform.position = new Vector3(rankItem.transform.position.x,rankItem.transform.position.y,0);
					}
					rankRows.Add(rankItem.GetComponent<RankRowHandler>());
				}
			}
			else if (rankRows.Count > activeRanks.Ranks.Count)
			{
				while (rankRows.Count > activeRanks.Ranks.Count)
				{
					rankItem = rankRows[0].gameObject;
					rankRows.RemoveAt(0);
					rankRowsInactive.Add(rankItem);
					rankItem.SetActive(false);
				}
			}
			//sort ranks and update
			activeRanks.Ranks.Sort(RankKeyValueCompare);
			int userIndex = 0;
			for (int i = 0; i < rankRows.Count; i++)
			{
				rankRows[i].UpdatePlayerData(activeRanks.Ranks[i].Value.Rank, activeRanks.Ranks[i].Value.Username, activeRanks.Ranks[i].Value.Score);
				rankRows[i].transform.SetSiblingIndex(i);

				// userIndex ends as the last matching row, or 0 if none matches.
				if (rankRows[i].username == username)
				{
					rankRows[i].HighlightBg(true);
					userIndex = i;

					// For the local player in the score category, the drawn position is written
					// back so windowShown and ChangeActiveRanks see no rank change.
					if (username == GameManager.Instance.progressData.username && selectedRank == RankingType.Score)
                    {
						GameManager.Instance.scoreHandler.CurrentRank = rankRows[i].position;
						tempCurrentRank = rankRows[i].position;
					}
				}
				else
				{
					rankRows[i].HighlightBg(false);
				}
			}

			//After the window requests all the data necessary after all information is processed, search the next part of the list
			if(searchingNewUsers && fetchedNewUsers && !requestingTopTen)
            {
				// With fewer than 40 ranks loaded, e.g. a span of 30 (middle 15, band 11 to 19),
				// userIndex 20 picks 3 (scroll to the bottom) and userIndex 10 picks 4 (the top);
				// a single loaded rank picks 4 only at rank 1.
				int searchRanks = activeRanks.RankMax - activeRanks.RankMin;
				if (searchRanks < FETCH_SCORES_RANGE * 2)
				{
					//player in mid first, if he's not found 
					if (searchRanks / 2 + FETCH_SCORES_RANGE/5 < userIndex || (searchRanks == 0 && activeRanks.RankMin != 1))
					{
						requestedOrientation = 3;
					}
					else if (searchRanks / 2 - FETCH_SCORES_RANGE/5 > userIndex || (searchRanks == 0 && activeRanks.RankMin == 1))
					{
						requestedOrientation = 4;
					}
				}
				searchingNewUsers = false;
			}

			// Cleared so that a later local redraw does not repeat the scroll choice.
			fetchedNewUsers = false;
			StartCoroutine(updateBottomLimit(resetOrientation));
		}

		private IEnumerator updateBottomLimit(bool resetOrientation)
		{
			//wait at least a frame to update the list
			yield return 1;
			//calculate the rect
			bottomLimit[(int)selectedRank] = (int)(contentRT.rect.height - viewportRT.rect.height) - BOUNDS_REQUEST;
			requestPending = false;

			// Orientation 3 and 4 jump to the bottom or top; 5 restores the category's saved
			// position; a saved height of 80 or less (first fill or mode change) centers; 1
			// compensates rows added above; 2 restores the saved position.
			if(requestedOrientation == 3)
            {
				ranksScroll.StopMovement();
				ranksScroll.verticalNormalizedPosition = 0;
            }
			else if (requestedOrientation == 4)
			{
				ranksScroll.StopMovement();
				ranksScroll.verticalNormalizedPosition = 1;
			}
			else if (requestedOrientation == 5)
			{
				ranksScroll.StopMovement();
				ranksScroll.verticalNormalizedPosition = activeRanks.LastNormalizedPosition;

				requestedOrientation = 2;
				if (resetOrientation)
				{
					requestedOrientation = 0;
				}
			}
			else if (previousHeights[(int)selectedRank] <= 80f)
			{
				ranksScroll.verticalNormalizedPosition = .5f;
				if (resetOrientation)
				{
					requestedOrientation = 0;
				}
			}
			else if (requestedOrientation == 1)
			{
				// Shifts Y by the height added above, e.g. Y 100 with height going from 2000 to
				// 2800 becomes 900, so the same rows stay in view.
				contentRT.anchoredPosition = new Vector2(contentRT.anchoredPosition.x, previousY + (contentRT.rect.height - previousHeights[(int)selectedRank]));
			}
			else if (requestedOrientation == 2)
			{
				ranksScroll.StopMovement();
				ranksScroll.verticalNormalizedPosition = activeRanks.LastNormalizedPosition;
				if (resetOrientation){
					requestedOrientation = 0;
				}
			}

			// Enables paging in Update for this category.
			fetchedUsersOnce[(int)selectedRank] = true;
		}

		#endregion

		#region Buttons
		public void ChangeActiveCategory(int categoryId, RanksCategoryHandler categoryTab)
        {
			// Locked until the AllowSwitchCurrentCategory call that ChangeActiveRanks schedules.
			if (canSwitchCurrentCategory)
			{
				canSwitchCurrentCategory = false;
				selectedCategoryTab.anim.SetBool("selected", false);
				selectedCategoryTab.anim.SetTrigger("playAnim");
				selectedCategoryTab = categoryTab;
				ChangeActiveRanks(categoryId);
				selectedCategoryTab.anim.SetBool("selected", true);
				selectedCategoryTab.anim.SetTrigger("playAnim");
				ScoreText.text = RankingTypeNames[(int)selectedRank];
			}
		}

		public void ChangeActiveRanks(int newSelectedRanks)
		{
			// The outgoing category's scroll position is saved before activeRanks is switched.
			activeRanks.LastNormalizedPosition = ranksScroll.verticalNormalizedPosition;
			selectedRank = (RankingType)newSelectedRanks;
			switch (selectedRank)
			{
				case RankingType.Score:
					{
						activeRanks = ranksScore;
						break;
					}
				case RankingType.Resets:
					{
						activeRanks = ranksResets;
						break;
					}
				case RankingType.FamilyResets:
					{
						activeRanks = ranksFamilyResets;
						break;
					}
				default:
					Debug.Log("Unknown ranks: " + selectedRank);
					break;
			}

			//trying to switch to RankingType.score which is the current player's type of ranks,ask for the rank according to the player's score
			requestedOrientation = 2;
			// Blocks paging until the redraw for the new category has finished.
			fetchedUsersOnce[(int)selectedRank] = false;

			if (scoreHandler.CurrentRank != tempCurrentRank && selectedRank == RankingType.Score)
			{
				requestedOrientation = 0;
				RequestRanksByCurrentRankMode();

			}
			//CASE: showing last updated ranks with same type (top 10 vs my rank) and the amount of ranks is < 10
			else if (activeRanks.Ranks.Count < 10 || requestingTopTen != requestedTopTenLast[(int)selectedRank])
			{
				// Draws the cached rows at once, then refetches them.
				showUpdatedRanks(false);
				RequestRanksByCurrentRankMode();
			}
			//CASE: showing last updated ranks with same type (top 10 vs my rank) and the amount of ranks is >= 10
			else
			{
				requestedOrientation = 5;//UPDATE RANKS WITH LAST NORMALIZED POSITION SCROLL
				showUpdatedRanks(true);
			}

			// Releases the category lock set in ChangeActiveCategory.
			Invoke("AllowSwitchCurrentCategory", .7f);
		}

		public void RequestRanksUsername(string username)
		{
			// Clears the active data and asks for rows around the given name, centered on the
			// player.
			activeRanks.InitRanksData();

			requestedOrientation = 2;
			requestRanksByUsername(username);
		}

		public void RequestRanksTopTen()
		{
			// Asks from rank 1 with orientation 4 so the list ends at the top.
			activeRanks.InitRanksData();
			requestedOrientation = 4;
			requestRanks(1);
			contentRT.anchoredPosition = new Vector2(contentRT.anchoredPosition.x, 0);
		}

		public void RequestRanksByCurrentRankMode()
        {
			// The icon and label describe the mode the toggle switches to, so top-ten mode shows
			// "YOUR RANK".
			activeRanks.InitRanksData();
			fetchedUsersOnce[(int)selectedRank] = false;
			if (requestingTopTen)
			{
				TopTenIcon.sprite = MyRankSprite;
				TopTenText.text = "YOUR RANK";
				RequestRanksTopTen();
				requestedTopTenLast[(int)selectedRank]=true;
			}
			else
			{
				searchingNewUsers = true;
				TopTenIcon.sprite = TopTenSprite;
				TopTenText.text = "TOP PLAYERS";
				username = GameManager.Instance.progressData.username;
				// A null or "-" username falls back to a request by the stored rank.
				if (username != null && username != "-")
				{
					RequestRanksUsername(username);
				}
				else
				{
					requestRanksBasedOnRank();
				}
				requestedTopTenLast[(int)selectedRank] = false;
            }
			TopTenIcon.SetNativeSize();
		}

		public void SwitchCurrentRankMode()
		{
			// Flips between top-ten and my-rank and refetches, locked for 0.7 s.
			if (canSwitchCurrentRankMode)
			{
				canSwitchCurrentRankMode = false;
				requestingTopTen = !requestingTopTen;
				topTenAnim.SetBool("showingTopTen", requestingTopTen);
				topTenAnim.SetTrigger("playAnimation");
				RequestRanksByCurrentRankMode();
				Invoke("AllowSwitchCurrentRankMode", .7f);
			}
		}

		public void AllowSwitchCurrentRankMode()
		{
			canSwitchCurrentRankMode = true;
		}

		public void AllowSwitchCurrentCategory()
		{
			canSwitchCurrentCategory = true;
		}
		#endregion

		#region Support Methods
		/// <summary>
		/// Orders rank entries by key, ascending.
		/// </summary>
		static int RankKeyValueCompare(KeyValuePair<int, RankInfo> a, KeyValuePair<int, RankInfo> b)
		{
			return a.Key.CompareTo(b.Key);
		}
		#endregion
	}

}
