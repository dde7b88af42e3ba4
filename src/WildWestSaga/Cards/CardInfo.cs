/*
 * Holds one card's fixed settings and its level, and keeps a cached boost in step with the level.
 * Every level change goes through SetLevel, which calls the virtual UpdateBoost, so a subclass can
 * change how the cached boost is computed. GetBoost uses a power curve, baseAmount times level
 * raised to basePower, plus 1. Leader cards also multiply by a card count read from the
 * CardsBoostManager.
 */
using UnityEngine;

namespace WildWestSaga.Cards
{
    public class CardInfo
    {

        protected CardsBoostManager manager;

        public CardInfo(CardsBoostManager manager, CardQuality cardQuality, CardSlots cardSlot, CardType cardType, float baseAmount, float basePower)
        {
            this.manager = manager;
            this.cardType = cardType;
            this.baseAmount = baseAmount;
            this.basePower = basePower;
            this.cardSlot = cardSlot;
            this.cardQuality = cardQuality;
            // manager is assigned before this call because a Leader card's boost reads from it.
            // Level 0 gives baseAmount * 0^basePower + 1, which is 1 for a positive power.
            this.SetLevel(0);
        }

        public float baseAmount
        {
            get;
            private set;
        }
        public float basePower
        {
            get;
            private set;
        }
        public CardType cardType
        {
            get;
            private set;
        }
        public CardQuality cardQuality
        {
            get;
            private set;
        }
        public CardSlots cardSlot
        {
            get;
            private set;
        }
        public int level
        {
            get;
            private set;
        }
        public float boost
        {
            get;
            private set;
        }

        /// <summary>
        /// Groups the eight listed qualities into four tiers; any other value throws.
        /// </summary>
        public CardQualityType GetQualityType()
        {
            switch (cardQuality)
            {
                case CardQuality.Leader:
                    return CardQualityType.Master;
                case CardQuality.Iron:
                case CardQuality.Steel:
                case CardQuality.Bronze:
                    return CardQualityType.Plain;
                case CardQuality.Silver:
                case CardQuality.Gold:
                    return CardQualityType.Special;
                case CardQuality.Diamond:
                case CardQuality.Titanium:
                    return CardQualityType.Unique;
                default:
                    throw new System.Exception("Uknown card quality: " + cardQuality);
            }
        }

        public void LevelUP()
        {
            this.SetLevel(level + 1);
        }
        public void SetLevel(int newValue)
        {
            this.level = newValue;
            this.UpdateBoost();
        }

        public virtual void UpdateBoost()
        {
            boost = GetBoost(level, false);
        }

        public float GetBoost(int level, bool preview)
        {
            if (this.cardQuality == CardQuality.Leader)
            {
                // The preview path passes both type and quality to GetCount; the normal path
                // passes the type alone.
                if (preview)
                {
                    return CalculateLeaderCardBoost(level, manager.GetCount(this.cardType, this.cardQuality), this.baseAmount, this.basePower);
                }
                return CalculateLeaderCardBoost(level, manager.GetCount(this.cardType), this.baseAmount, this.basePower);
            }
            return CalculateBoost(level, this.baseAmount, this.basePower);
        }

        protected float CalculateBoost(int level, float value, float power)
        {
            // With value 0.5, level 4 and power 0.5, this gives 0.5 * 2 + 1 = 2.
            return value * Mathf.Pow(level, power) + 1;
        }

        protected float CalculateDiscountBoost(int level, float value, float power)
        {
            // Unlike CalculateBoost there is no +1 here, so level 0 gives 0 for a positive power.
            return value * Mathf.Pow(level, power);
        }
        protected float CalculateLeaderCardBoost(int level, int cards, float value, float power)
        {
            // With value 0.1, 3 cards, level 2 and power 1, this gives 0.1 * 3 * 2 + 1 = 1.6.
            return value * cards * Mathf.Pow(level, power) + 1;
        }
    }
}
