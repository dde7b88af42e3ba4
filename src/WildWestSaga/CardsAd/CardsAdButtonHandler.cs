using System;
using UnityEngine;
using UnityEngine.UI;
using static WildWestSaga.CardsAd.CardsAdManager;

namespace WildWestSaga.CardsAd
{
    /// <summary>
    /// Limits ad card claims to maxClaims per window of hoursInterval hours and slides the ad
    /// button off screen when the limit is hit.
    /// </summary>
    public class CardsAdButtonHandler : MonoBehaviour
    {
        [SerializeField] private CardsAdManager cardsAdManager=null;
        [Tooltip("Hours interval to claim cards.")]
        [SerializeField] private int hoursInterval;
        [Tooltip("Maximum amount of cards to claim during the interval and award the player with cards.")]
        [SerializeField] private int maxClaims;

        /// <summary>
        /// UTC ticks when the current claim window ends; claims reset once it passes.
        /// </summary>
        private long watchAdsUntilTs;
        private int claimedCards = 0;

        /// <summary>
        /// Set when the player can watch ads again. Saved in game data.
        /// </summary>
        public long WatchAdsUntilTs
        {
            get { return watchAdsUntilTs; }
        }

        /// <summary>
        /// Save the amount of cards claimed by the player.
        /// </summary>
        public int ClaimedCards
        {
            get { return claimedCards; }
        }

        #region InitializationSetup Functions

        /// <summary>
        /// Starts a fresh window with zero claims; saved values loaded later through SetLastAdsTs
        /// replace it.
        /// </summary>
        private void Awake()
        {
            refreshWatchAdsTs();

            cardsAdManager.ClaimedCard += onClaimedCard;
        }


        private void onClaimedCard()
        {
            claimedCards++;

            checkAdsShown();
        }

        /// <summary>
        /// Set the last ads time and ads shown from the game data while loading.
        /// </summary>
        /// <param name="newTs">Timestamp.</param>
        /// <param name="newAdsShown">Amount of ads shown.</param>
        public void SetLastAdsTs(long newTs, int newAdsShown)
        {
            watchAdsUntilTs = newTs;
            claimedCards = newAdsShown;

            CheckToUpdateAds();
        }
        #endregion

        private const float INIT_X = 62;
        private const float TWEEN_DURATION = 0.5f;


        private void refreshWatchAdsTs()
        {
            // For example, hoursInterval 24 puts the end 24 hours ahead in UTC ticks.
            watchAdsUntilTs = DateTime.UtcNow.Ticks + TimeSpan.TicksPerHour * hoursInterval;
            claimedCards = 0;

            CheckToUpdateAds();
        }


        /// <summary>
        /// Cancels running tweens first so a slide out and a slide in never fight over the
        /// position.
        /// </summary>
        private void checkAdsShown()
        {
            RectTransform adCardsTransform = GetComponent<RectTransform>();

            LeanTween.cancel(gameObject);

            if (claimedCards >= maxClaims)
            {
                // Moves the button right by its own width, off the visible area.
                LeanTween.move(adCardsTransform, new Vector3(adCardsTransform.rect.width, adCardsTransform.anchoredPosition3D.y, adCardsTransform.anchoredPosition3D.z), TWEEN_DURATION).setEaseInOutBack();

                adCardsBtn.interactable = false;
            }
            else
            {
                LeanTween.move(adCardsTransform, new Vector3(INIT_X, adCardsTransform.anchoredPosition3D.y, adCardsTransform.anchoredPosition3D.z), TWEEN_DURATION).setEaseInOutBack();
                adCardsBtn.interactable = true;
            }
        }


        /// <summary>
        /// An expired window is renewed at once; otherwise this method reschedules itself for the
        /// moment the window ends, and CancelInvoke keeps only one pending call.
        /// </summary>
        public void CheckToUpdateAds()
        {
            //checks if next unlock ad time is empty or has already passed to refresh it.
            if (watchAdsUntilTs < DateTime.UtcNow.Ticks)
            {
                refreshWatchAdsTs();
                checkAdsShown();
            }
            else
            {
                //if not then invokes the next unlock ad time if needed
                CancelInvoke("CheckToUpdateAds");
                TimeSpan time = new TimeSpan(watchAdsUntilTs - DateTime.UtcNow.Ticks);
                Invoke("CheckToUpdateAds", (float)time.TotalSeconds);

                //checks the user interface button so it could go to the initial position so the player can choose to watch ad or not without breaking the flow.
                checkAdsShown();
            }
        }

        #region EventHandlers

        [SerializeField] private Button adCardsBtn = null;
        #endregion
    }
}
