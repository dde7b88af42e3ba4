using System;
using UnityEngine;
using WildWestSaga.IAP;

namespace WildWestSaga.StarterPack
{
    /// <summary>
    /// Runs the starter pack offer: it appears once, after some minutes of play, and its shop cell
    /// sells it until the offer's time runs out.
    /// </summary>
    public class StarterPackManager : MonoBehaviour
    {
        /// <summary>
        /// Steps of the offer: not shown yet, shown, over.
        /// </summary>
        private const int STEP_WAITING = 0;
        private const int STEP_OFFERED = 1;
        private const int STEP_OVER = 2;

        [SerializeField]
        private IAPManager iapManager;

        [Tooltip("Shop cell that sells the starter pack.")]
        [SerializeField]
        private IAPCell offerCell;

        [Tooltip("The starter pack, a gold pack bought with real money.")]
        [SerializeField]
        private ShopItemData offerItem;

        [Tooltip("Minutes of play before the offer appears.")]
        [SerializeField]
        private float minutesBeforeOffer = 5;

        [Tooltip("Hours the offer lasts once it appeared.")]
        [SerializeField]
        private int offerHours = 48;

        public int Step { get; private set; }

        /// <summary>
        /// When the offer ends, in DateTime ticks (UTC).
        /// </summary>
        public long EndShowOfferTs { get; private set; }

        private float offerTime;

        private void Awake()
        {
            offerTime = Time.time + minutesBeforeOffer * 60;
            offerCell.buyEvent += iapManager.BuyItem;
        }

        /// <summary>
        /// Sets the offer's step and end, as saved, and shows its cell while it lasts.
        /// </summary>
        public void SetUp(int step, long endTs)
        {
            Step = step;
            EndShowOfferTs = endTs;

            offerCell.Setup(offerItem);
            showOffer();
        }

        private void Update()
        {
            if (Step == STEP_WAITING && Time.time >= offerTime)
            {
                Step = STEP_OFFERED;
                EndShowOfferTs = DateTime.UtcNow.AddHours(offerHours).Ticks;
                showOffer();
            }
            else if (Step == STEP_OFFERED && DateTime.UtcNow.Ticks >= EndShowOfferTs)
            {
                Step = STEP_OVER;
                showOffer();
            }
        }

        private void showOffer()
        {
            bool isOffered = Step == STEP_OFFERED && DateTime.UtcNow.Ticks < EndShowOfferTs;

            offerCell.gameObject.SetActive(isOffered);

            if (isOffered)
            {
                offerCell.SetupTime(new TimeSpan(EndShowOfferTs - DateTime.UtcNow.Ticks).TotalSeconds);
            }
        }
    }
}
