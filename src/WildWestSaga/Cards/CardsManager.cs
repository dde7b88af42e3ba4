/*
 * Keeps the player's count of each card id and pushes every change to the boost manager, the
 * showcase and achievements, then raises CardsChangedEvent. Initialise must run before any add,
 * since it allocates the amount array and subscribes to the earned-cards window. Card amounts
 * double as card levels in the boost manager. Static helpers draw random card ids, either from one
 * rarity group or by weighted chances across groups. When the cards window opens, it resets the
 * active tab's grid positions and the unlock flag.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using WildWestSaga.CardsBoost;
using WildWestSaga.ScriptManagers;
using WildWestSaga.SaveLoadData;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.Cards
{
    /// <summary>
    /// One entry per tab, holding the grids whose positions are reset when that tab becomes active.
    /// </summary>
    [Serializable]
    public class GridsInArrays
    {
        public RectTransform[] Grids;
    }

    public class CardsManager : ManagerNotificationBase
    {
        [Tooltip("Reference to the tab manager.")]
        [SerializeField] private TabManager tabMan;
        [Tooltip("Reference to the showcase handler used to udpate the cards of showcase.")]
        [SerializeField] private CardsShowcaseHandler showcaseHandler;
        [Tooltip("Reference to the window which gives cards for free to the player to attach to its event.")]
        [SerializeField] private CardsEarnedManager cardsEarnedMan;

        [SerializeField] private GridsInArrays[] tabs;
        [Tooltip("Cards window to check if it is open or not.")]
        [SerializeField] WindowHandlerBase window;


        /// <summary>
        /// Indexed by card id, with 0 meaning not owned; the array stays null until Initialise.
        /// </summary>
        public ObscuredInt[] CardAmounts { get; private set; }

        /// <summary>
        /// Index 0 is unused and the highest card id is 378, hence 379 slots.
        /// </summary>
        public static int MAX_CARDS = 379;

        public delegate void Action();
        /// <summary>
        /// Raised after every change to CardAmounts; it is null with no listeners, hence the null
        /// checks.
        /// </summary>
        public event Action CardsChangedEvent;


        private void Awake()
        {
            window.ShowWindowEvent += onWindowShow;
            tabMan.ActiveTabChangedEvent += onActiveTabChanged;
        }

        /// <summary>
        /// Moves each grid of the active tab back to anchored position zero; the active tab index
        /// must be within tabs.
        /// </summary>
        private void onActiveTabChanged()
        {
            foreach (RectTransform grid in tabs[tabMan.ActiveTab].Grids)
            {
                grid.anchoredPosition = Vector2.zero;
            }
        }

        /// <summary>
        /// Opening the window clears the unlock flag, which the add methods only set while the
        /// window is hidden, and switches to the first tab.
        /// </summary>
        private void onWindowShow()
        {
            HasUnlocked = false;
            tabMan.ActivateTabIndex(0);
            onActiveTabChanged();
        }

        public override void Initialise()
        {
            CardAmounts = new ObscuredInt[MAX_CARDS];
            cardsEarnedMan.TakeCardEvent += onTakeCards;
        }

        public override void RecalculateArea()
        {
            showcaseHandler.UpdateActiveBusinessIds();
        }

        /// <summary>
        /// Levels and amounts are reset before copying so that cards absent from the new array end
        /// at zero.
        /// </summary>
        public void SetAllCardAmounts(int[] newCardAmounts)
        {
            CardsBoostManager.manager.ResetAllBoosters();
            CardsBoostManager.manager.ResetAllTripleCards();
            CardsBoostManager.manager.ResetAllCards();
            Array.Clear(CardAmounts, 0, CardAmounts.Length);
            // Index 0 is skipped. A source array longer than MAX_CARDS throws, and a shorter one
            // leaves the remaining amounts at 0.
            for (int i = 1; i < newCardAmounts.Length; i++)
            {
                CardAmounts[i] = newCardAmounts[i];
                if (CardAmounts[i] > 0)
                {
                    // The amount is passed as the card level. SetCard does not recalculate, so
                    // bonuses are rebuilt once after the loop.
                    CardsBoostManager.manager.SetCard(i, CardAmounts[i]);
                }
            }
            CardsBoostManager.manager.CalculateAllBonuses();

            showcaseHandler.UpdateCardAmounts(CardAmounts);

            if (CardsChangedEvent != null) CardsChangedEvent();
        }

        private void onTakeCards(int id)
        {
            AddCard(id);
        }

        /// <summary>
        /// Batch form of AddCard: each id, repeats included, adds one, but bonuses, showcase,
        /// achievements and the event are updated once at the end.
        /// </summary>
        public void AddCards(int[] ids)
        {
            for (int i = 0; i < ids.Length; i++)
            {
                // A first copy gained while the cards window is hidden sets HasUnlocked.
                if (CardAmounts[ids[i]] == 0 && !window.IsVisible)
                {
                    HasUnlocked = true;
                }

                CardAmounts[ids[i]]++;
                CardsBoostManager.manager.SetCard(ids[i], CardAmounts[ids[i]]);
            }

            CardsBoostManager.manager.CalculateAllBonuses();
            showcaseHandler.UpdateCardAmounts(CardAmounts);
            checkAchievements();
            if (CardsChangedEvent != null) CardsChangedEvent();
        }

        public void AddCard(int id)
        {
            if (CardAmounts[id] == 0 && !window.IsVisible)
            {
                HasUnlocked = true;
            }

            CardAmounts[id] += 1;
            CardsBoostManager.manager.SetCard(id, CardAmounts[id]);
            CardsBoostManager.manager.CalculateAllBonuses();
            showcaseHandler.UpdateCardAmounts(CardAmounts);
            checkAchievements();
            if (CardsChangedEvent != null) CardsChangedEvent();
        }

        // find out if player has obtained any new achievements by collecting cards
        private void checkAchievements()
        {
            // Total sums every amount and unique counts ids owned at least once: amounts 0, 2, 1
            // give 3 and 2.
            int totalCardsCollected = 0;
            int uniqueCardsCollected = 0;
            foreach (var cardAmount in CardAmounts)
            {
                int amount = cardAmount;
                if (amount > 0)
                {
                    totalCardsCollected += amount;
                    uniqueCardsCollected++;
                }
            }
            Achievements.AchievementsManager.Instance.GetAchievement(Achievements.AchievementIds.Cards_Collected).SetProgress(totalCardsCollected);
            Achievements.AchievementsManager.Instance.GetAchievement(Achievements.AchievementIds.Unique_Cards_Collected).SetProgress(uniqueCardsCollected);
        }


        public override void Reset(bool withGold)
        {

        }

        /// <summary>
        /// Draws amount ids with replacement, uniformly from the list for q. Multi or any other
        /// unlisted group logs an error and adds nothing, so the result can hold fewer than amount
        /// ids.
        /// </summary>
        public static List<int> GetRandomCardsOfQuality(CardQualityType q, int amount)
        {
            List<int> ret = new List<int>(amount);
            List<int> masterCards, plainCards, specialCards, uniqueCards, multiCards;
            GameDataHandler.Instance.GetCardsByQualityType(out masterCards, out plainCards, out specialCards, out uniqueCards, out multiCards);

            for (int i = 0; i < amount; i++)
            {
                switch (q)
                {
                    case CardQualityType.Master:

                        ret.Add(masterCards[UnityEngine.Random.Range(0, masterCards.Count)]);
                        break;
                    case CardQualityType.Plain:
                        ret.Add(plainCards[UnityEngine.Random.Range(0, plainCards.Count)]);
                        break;
                    case CardQualityType.Special:
                        ret.Add(specialCards[UnityEngine.Random.Range(0, specialCards.Count)]);
                        break;
                    case CardQualityType.Unique:
                        ret.Add(uniqueCards[UnityEngine.Random.Range(0, uniqueCards.Count)]);
                        break;
                    default:
                        Debug.LogError("Uknown card quality: " + q);
                        break;
                }
            }


            return ret;
        }

        /// <summary>
        /// For each card, picks a group by weight and then a uniform id within it. Weights are
        /// indexed by CardQualityType value, and the Multi index draws from the multi list.
        /// </summary>
        public static List<int> GetCardsByChances(int[] chances, int amount)
        {
            List<int> ret = new List<int>(amount);
            List<int> masterCards, plainCards, specialCards, uniqueCards, multiCards;
            GameDataHandler.Instance.GetCardsByQualityType(out masterCards, out plainCards, out specialCards, out uniqueCards, out multiCards);
            {
                bool isMulti;
                for (byte i = 0; i < amount; i++)
                {
                    int range = 0;
                    foreach (int c in chances)
                    {
                        range += c;
                    }
                    isMulti = false;
                    // Roll runs 0 to the sum exclusive, so each weight covers a range of that many
                    // values, e.g. weights {10, 90} give 10 and 90 of 100.
                    int roll = UnityEngine.Random.Range(0, range);
                    // Stays Master when no weight matches, which is the case when all weights are
                    // 0.
                    CardQualityType quality = CardQualityType.Master;
                    int total = 0;
                    // Walks running totals and takes the first index whose total exceeds the roll.
                    // With weights {5, 40, 30, 20, 5} and roll 47, the totals are 5, 45, 75, so
                    // index 2 wins.
                    for (byte j = 0; j < chances.Length; j++)
                    {
                        total += chances[j];
                        if (chances[j] > 0 && roll < total)
                        {
                            if (j == (byte)CardQualityType.Multi)
                            {
                                isMulti = true;
                            }
                            else
                            {
                                quality = (CardQualityType)j;
                            }
                            break;
                        }
                    }
                    if (isMulti)
                    {
                        ret.Add(multiCards[UnityEngine.Random.Range(0, multiCards.Count)]);
                    }
                    else
                    {
                        switch (quality)
                        {
                            case CardQualityType.Master:

                                ret.Add(masterCards[UnityEngine.Random.Range(0, masterCards.Count)]);
                                break;
                            case CardQualityType.Plain:
                                ret.Add(plainCards[UnityEngine.Random.Range(0, plainCards.Count)]);
                                break;
                            case CardQualityType.Special:
                                ret.Add(specialCards[UnityEngine.Random.Range(0, specialCards.Count)]);
                                break;
                            case CardQualityType.Unique:
                                ret.Add(uniqueCards[UnityEngine.Random.Range(0, uniqueCards.Count)]);
                                break;
                            default:
                                Debug.LogError("Uknown card quality: " + quality);
                                break;
                        }
                    }
                }
            }


            return ret;
        }

        /// <summary>
        /// Clears the showcase list and the unlock flag together.
        /// </summary>
        public void ResetShowcase()
        {
            showcaseHandler.resetList();
            HasUnlocked = false;
        }
    }
}
