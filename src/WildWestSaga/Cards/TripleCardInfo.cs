namespace WildWestSaga.Cards
{
    /// <summary>
    /// A triple card boosts its own type, boosts a second type and discounts a third, each with its
    /// own base and power.
    /// </summary>
    public class TripleCardInfo : CardInfo
    {
        private float secondBase;
        private float secondPower;
        private float discountBase;
        private float discountPower;

        public TripleCardInfo(CardsBoostManager manager, CardQuality cardQuality, CardSlots cardSlot, CardType cardType, float baseAmount, float basePower)
            : base(manager, cardQuality, cardSlot, cardType, baseAmount, basePower)
        {
        }

        public CardType secondType
        {
            get;
            private set;
        }
        public CardType discountType
        {
            get;
            private set;
        }
        public float secondBoost
        {
            get;
            private set;
        }
        public float discount
        {
            get;
            private set;
        }

        public void SetupOtherCards(CardType secondType, float secondBase, float secondPower, CardType discountType, float discountBase, float discountPower)
        {
            this.secondType = secondType;
            this.secondBase = secondBase;
            this.secondPower = secondPower;
            this.discountType = discountType;
            this.discountBase = discountBase;
            this.discountPower = discountPower;
            this.UpdateBoost();
        }

        public override void UpdateBoost()
        {
            base.UpdateBoost();
            secondBoost = GetSecondBoost(level);
            discount = GetDiscount(level);
        }

        public float GetSecondBoost(int level)
        {
            return CalculateBoost(level, this.secondBase, this.secondPower);
        }

        /// <summary>
        /// A multiplier that costs are divided by; it is 0 at level 0, where the card is not
        /// applied.
        /// </summary>
        public float GetDiscount(int level)
        {
            return CalculateDiscountBoost(level, this.discountBase, this.discountPower);
        }
    }
}
