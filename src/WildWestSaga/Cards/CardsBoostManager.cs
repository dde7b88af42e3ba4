/*
 * Turns owned card levels into a boost multiplier and a discount factor for each CardType. A
 * singleton, created on first use, loads two CSV resources. The numbers file gives per-quality
 * values for ordinary cards plus the Ex, Ey and Ez base/power pairs. The triples file builds ten
 * slot cards per type from those pairs. Static helpers decode a flat card id into type, quality
 * and slot. Callers set levels with SetCard, then CalculateAllBonuses rebuilds every boost and
 * discount from scratch; the single-card level-up and reset methods recalculate by themselves.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using WildWestSaga.SaveLoadData;

namespace WildWestSaga.Cards
{
    public class CardsBoostManager
    {
        private static CardsBoostManager _manager;
        private TextAsset numberData;
        private TextAsset triplesData;

        /// <summary>
        /// Multiplier per type, reset to 1 and then raised additively by every owned card that
        /// targets the type.
        /// </summary>
        private Dictionary<CardType, double> allBoosters = new Dictionary<CardType, double>();
        /// <summary>
        /// Factor per type, reset to 1 and then multiplied by the discount of every owned triple
        /// card that names the type.
        /// </summary>
        private Dictionary<CardType, double> allDiscounts = new Dictionary<CardType, double>();

        /// <summary>
        /// Ordinary cards with eight qualities per type, filled for every numbers-file row that is
        /// not Ex, Ey or Ez.
        /// </summary>
        private Dictionary<CardType, Dictionary<CardQuality, CardInfo>> allCards = new Dictionary<CardType, Dictionary<CardQuality, CardInfo>>();
        /// <summary>
        /// Triple cards per main type, keyed by slot 1 to 10, filled from the triples file.
        /// </summary>
        private Dictionary<CardType, Dictionary<int, TripleCardInfo>> allTripleCards = new Dictionary<CardType, Dictionary<int, TripleCardInfo>>();
        /// <summary>
        /// Base and power pairs read from the Ex, Ey and Ez rows. Every triple card uses Ex for its
        /// main boost, Ey for its second boost and Ez for its discount.
        /// </summary>
        private float ExBase;
        private float ExPow;
        private float EyBase;
        private float EyPow;
        private float EzBase;
        private float EzPow;
        private Type enumType = typeof(CardType);

        public static CardsBoostManager manager
        {
            get
            {
                // First access builds the instance and parses both CSV files, so the resources
                // must be loadable at that point. No lock guards the creation.
                if (_manager == null)
                {
                    _manager = new CardsBoostManager();
                    _manager.SetupResource();
                }
                return _manager;
            }
        }

        public CardsBoostManager()
        {

        }

        /// <summary>
        /// Ids 1 to 168 are ordinary cards and ids from 169 up are triple cards; no upper bound is
        /// checked here.
        /// </summary>
        public static bool IsTripleCard(int id)
        {
            return id > 168;
        }

        /// <summary>
        /// Decodes the type from a flat id. Ids 1 to 160 come in blocks of eight per type: id 17
        /// gives 16/8+1 = 3, so E3. Ids 161 to 168, and the triple ids 169 to 178, belong to ALL.
        /// Ids 179 to 378 come in blocks of ten: id 179 gives 10/10 = 1, so E1, and id 378 gives
        /// E20. Higher ids throw.
        /// </summary>
        public static CardType GetCardType(int id)
        {
            if (id <= 160)
            {
                int type = (id - 1) / 8 + 1;
                // Enum.Parse throws unless CardType has a member with exactly this built name.
                return (CardType)Enum.Parse(typeof(CardType), "E" + type);
            }
            else
            {
                if (id <= 168)
                {
                    return CardType.ALL;
                }
                else if (id <= 178)
                {
                    return CardType.ALL;
                }
                else if (id <= 378)
                {
                    int type = (id - 1 - 168) / 10;
                    if (type == 0)
                    {
                        return CardType.ALL;
                    }
                    else
                    {
                        return (CardType)Enum.Parse(typeof(CardType), "E" + type);
                    }
                }
                else
                {
                    throw new Exception("Uknown card type of id: " + id);
                }
            }
        }

        public static CardQuality GetCardQuality(int id)
        {
            if (IsTripleCard(id))
            {
                return CardQuality.Titanium;
            }
            // Ordinary ids cycle through eight quality indices, so ids 9 and 17 both give index 0.
            int quality = (id - 1) % 8;
            return (CardQuality)quality;
        }

        /// <summary>
        /// Groups qualities into the rarity groups that CardsManager draws from; a quality outside
        /// the listed cases throws.
        /// </summary>
        public static CardQualityType GetCardQualityType(int id)
        {
            CardQuality q = GetCardQuality(id);
            switch (q)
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
                    throw new Exception("Uknown card quality: " + q);
            }
        }

        /// <summary>
        /// Slot 1 to 10 of a triple id: id 169 gives 1, 178 gives 10 and 179 starts again at 1.
        /// Ordinary ids throw.
        /// </summary>
        public static int GetSlot(int id)
        {
            if (IsTripleCard(id))
            {
                return ((id - 1 - 168) % 10) + 1;
            }
            throw new Exception("Card isn't triple card. Id: " + id);
        }

        /// <summary>
        /// Stores a level for a flat id without recalculating bonuses, so bulk callers call
        /// CalculateAllBonuses once afterwards. Ids above 378 fall through every branch and are
        /// ignored.
        /// </summary>
        public void SetCard(int id, int level)
        {
            CardType cType = CardType.Ex;
            CardQuality quality = CardQuality.Titanium;
            if (id <= 160)
            {
                int cQuality = (id - 1) % 8;
                cType = GetCardType(id);
                quality = (CardQuality)cQuality;
                SetCard(cType, quality, level);
            }
            else
            {
                if (id <= 168)
                {
                    // Ids 161 to 168 use the same modulo, giving the eight qualities of the ALL
                    // type.
                    int cQuality = (id - 1) % 8;
                    cType = CardType.ALL;
                    quality = (CardQuality)cQuality;
                    SetCard(cType, quality, level);
                }
                else
                {
                    if (id <= 178)
                    {
                        // Ids 169 to 178 are the ALL type's triple slots 1 to 10.
                        int slot = ((id - 1 - 168) % 10) + 1;
                        cType = CardType.ALL;
                        SetTripleCard(cType, slot, level);
                    }
                    else
                    {
                        if (id <= 378)
                        {
                            // Same slot formula as GetSlot, with the type taken from the block of
                            // ten.
                            int slot = ((id - 1 - 168) % 10) + 1;
                            cType = GetCardType(id);
                            SetTripleCard(cType, slot, level);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Throws KeyNotFoundException if the type had no row in the numbers file.
        /// </summary>
        public CardInfo GetCardInfo(CardType type, CardQuality quality)
        {
            return allCards[type][quality];
        }
        public void SetCard(CardType type, CardQuality quality, int level)
        {
            allCards[type][quality].SetLevel(level);
        }

        /// <summary>
        /// Unlike SetCard, single-card changes rebuild all bonuses at once.
        /// </summary>
        public void LevelUpCard(CardType type, CardQuality quality)
        {
            allCards[type][quality].LevelUP();
            CalculateAllBonuses();
        }

        public void ResetCard(CardType type, CardQuality quality)
        {
            allCards[type][quality].SetLevel(0);
            CalculateAllBonuses();
        }

        /// <summary>
        /// Ex, Ey and Ez rows hold only triple-card constants and never get entries in allCards, so
        /// they are skipped. Every other type must have a row, or the lookup throws.
        /// </summary>
        public void ResetAllCards()
        {
            foreach (CardType type in Enum.GetValues(typeof(CardType)))
            {
                foreach (CardQuality quality in Enum.GetValues(typeof(CardQuality)))
                {
                    switch (type)
                    {
                        case CardType.Ex:
                        case CardType.Ey:
                        case CardType.Ez:
                            break;
                        default:
                            allCards[type][quality].SetLevel(0);
                            break;
                    }
                }
            }
            CalculateAllBonuses();
        }

        public void SetTripleCard(CardType type, int slot, int level)
        {
            allTripleCards[type][slot].SetLevel(level);
        }

        public TripleCardInfo GetTripleCardInfo(CardType type, int slot)
        {
            return allTripleCards[type][slot];
        }

        public void LevelUPTripleCard(CardType type, int slot)
        {
            allTripleCards[type][slot].LevelUP();
            CalculateAllBonuses();
        }
        public void ResetTripleCard(CardType type, int slot)
        {
            allTripleCards[type][slot].SetLevel(0);
            CalculateAllBonuses();
        }

        /// <summary>
        /// Uses the same skip rule as ResetAllCards; every other type needs a triple row with slots
        /// 1 to 10.
        /// </summary>
        public void ResetAllTripleCards()
        {
            foreach (CardType type in Enum.GetValues(typeof(CardType)))
            {
                switch (type)
                {
                    case CardType.Ex:
                    case CardType.Ey:
                    case CardType.Ez:
                        break;
                    default:
                        for (int slot = 1; slot < 11; slot++)
                        {
                            allTripleCards[type][slot].SetLevel(0);
                        }
                        break;
                }
            }
            CalculateAllBonuses();
        }

        /// <summary>
        /// 1 is the neutral value for both the multiplier and the discount factor.
        /// </summary>
        public void ResetBoost(CardType type)
        {
            allBoosters[type] = 1;
            allDiscounts[type] = 1;
        }

        /// <summary>
        /// Writes a key for every CardType, which ModifyBoost and ModifyDiscount depend on because
        /// they index without checking.
        /// </summary>
        public void ResetAllBoosters()
        {
            foreach (CardType type in Enum.GetValues(typeof(CardType)))
            {
                ResetBoost(type);
            }
        }

        /// <summary>
        /// Types that have no entry yet count as 1.
        /// </summary>
        public double GetBoost(CardType type)
        {
            return allBoosters.ContainsKey(type) ? allBoosters[type] : 1;
        }

        /// <summary>
        /// Multiplies the type's own boost by the ALL boost: 1.5 and 1.2 give 1.8.
        /// </summary>
        public double GetTotalBoost(CardType type)
        {
            return GetBoost(type) * GetBoost(CardType.ALL);
        }

        /// <summary>
        /// Discount factors multiply: ALL at 0.9 and the type at 0.8 give 0.72.
        /// </summary>
        public double GetDiscount(CardType type)
        {
            double discount = 1;
            if (allDiscounts.ContainsKey(CardType.ALL))
            {
                discount *= allDiscounts[CardType.ALL];
            }
            if (allDiscounts.ContainsKey(type))
            {
                discount *= allDiscounts[type];
            }
            return discount;
        }

        /// <summary>
        /// Boosts stack additively: starting at 1, cards of 1.2 and 1.5 give 1 + 0.2 + 0.5 = 1.7,
        /// not 1.8.
        /// </summary>
        public void ModifyBoost(CardType type, double value)
        {
            allBoosters[type] += value - 1;
        }

        /// <summary>
        /// Discounts stack multiplicatively, unlike boosts.
        /// </summary>
        public void ModifyDiscount(CardType type, double value)
        {
            allDiscounts[type] *= value;
        }

        public void CalculateAllBonuses()
        {
            // Starting from 1 each time lets this run any number of times; without the reset every
            // call would add the same cards again.
            ResetAllBoosters();
            foreach (CardType type in Enum.GetValues(typeof(CardType)))
            {
                if (allCards.ContainsKey(type))
                {
                    var cardOfType = allCards[type];
                    foreach (CardQuality quality in Enum.GetValues(typeof(CardQuality)))
                    {
                        if (cardOfType.ContainsKey(quality))
                        {
                            if (cardOfType[quality].level > 0)
                            {
                                // Only Leader cards refresh their boost before it is read; the
                                // other qualities use their stored boost.
                                if (quality == CardQuality.Leader)
                                {
                                    cardOfType[quality].UpdateBoost();
                                }
                                ModifyBoost(type, cardOfType[quality].boost);
                            }
                        }
                    }
                }

                if (allTripleCards.ContainsKey(type))
                {
                    var tripleOfType = allTripleCards[type];
                    TripleCardInfo tInfo;
                    // Slots are created from 1, so slot 0 is never found and the key check skips
                    // it.
                    for (int slot = 0; slot <= 10; slot++)
                    {
                        if (tripleOfType.ContainsKey(slot))
                        {
                            tInfo = tripleOfType[slot];
                            if (tInfo.level > 0)
                            {
                                // An owned triple card raises its main type, raises the second
                                // type named in its row and applies its discount to the row's
                                // discount type.
                                ModifyBoost(type, tInfo.boost);
                                ModifyBoost(tInfo.secondType, tInfo.secondBoost);
                                ModifyDiscount(tInfo.discountType, tInfo.discount);
                            }
                        }
                    }
                }
            }


        }

        /// <summary>
        /// The numbers file must be parsed first, because CreateTripleCardInfo reads the Ex, Ey and
        /// Ez constants it sets. If a resource is missing, the as-cast yields null and reading
        /// .text throws.
        /// </summary>
        private void SetupResource()
        {
            numberData = Resources.Load("EXPORT_NUMBERS") as TextAsset;
            fgCSVReader.LoadFromString(numberData.text, new fgCSVReader.ReadLineDelegate(ParseNumbersResource));
            triplesData = Resources.Load("EXPORT_TRIPLES") as TextAsset;
            fgCSVReader.LoadFromString(triplesData.text, new fgCSVReader.ReadLineDelegate(ParseTriplesResource));
        }



        /// <summary>
        /// Lists only types that have a booster entry, so before any reset it returns just the
        /// header.
        /// </summary>
        public override string ToString()
        {
            string str = "Boosters:";
            foreach (CardType item in allBoosters.Keys)
            {
                str += item + " - Boost: " + allBoosters[item] + " - Total Boost: " + GetTotalBoost(item) + " - Discount: " + GetDiscount(item) + "\n";
            }
            return str;
        }

        /// <summary>
        /// Counts the qualities of a type owned above level 0, or returns 0 for a type with no card
        /// row.
        /// </summary>
        internal int GetCount(CardType type)
        {
            int count = 0;
            foreach (CardQuality q in Enum.GetValues(typeof(CardQuality)))
            {
                if (allCards.ContainsKey(type))
                {
                    var cardProp = allCards[type];
                    if (cardProp[q].level > 0)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Same count, except previewQuality is counted even when unowned. Two owned qualities plus
        /// an unowned preview give 3, while previewing an owned one still gives 2.
        /// </summary>
        internal int GetCount(CardType type, CardQuality previewQuality)
        {
            int count = 0;
            foreach (CardQuality q in Enum.GetValues(typeof(CardQuality)))
            {
                if (allCards.ContainsKey(type))
                {
                    var cardProp = allCards[type];
                    if (cardProp[q].level > 0 || q == previewQuality)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// The CSV reader calls this once per row, and column 0 names the type. Ex, Ey and Ez rows
        /// give a base in column 1 and a power in column 2; any other row becomes eight ordinary
        /// cards.
        /// </summary>
        private void ParseNumbersResource(int line_index, List<string> line)
        {
            CardType cType = GetCardTypeFromString(line[0]);
            switch (cType)
            {
                case CardType.Ex:
                    ExBase = float.Parse(line[1], CultureInfo.InvariantCulture);
                    ExPow = float.Parse(line[2], CultureInfo.InvariantCulture);
                    break;
                case CardType.Ey:
                    EyBase = float.Parse(line[1], CultureInfo.InvariantCulture);
                    EyPow = float.Parse(line[2], CultureInfo.InvariantCulture);
                    break;
                case CardType.Ez:
                    EzBase = float.Parse(line[1], CultureInfo.InvariantCulture);
                    EzPow = float.Parse(line[2], CultureInfo.InvariantCulture);
                    break;
                default:
                    CreateCardInfoFromData(cType, line);
                    break;
            }
        }



        /// <summary>
        /// Columns come in pairs per quality, in the order Leader, Iron, Steel, Bronze, Silver,
        /// Gold, Diamond, Titanium, so a row needs 17 columns. A later row for the same type
        /// replaces the earlier one.
        /// </summary>
        private void CreateCardInfoFromData(CardType type, List<string> line)
        {
            Dictionary<CardQuality, CardInfo> typedCards = new Dictionary<CardQuality, CardInfo>();
            typedCards[CardQuality.Leader] = new CardInfo(this, CardQuality.Leader, CardSlots.Normal, type, float.Parse(line[1], CultureInfo.InvariantCulture), float.Parse(line[2], CultureInfo.InvariantCulture));
            typedCards[CardQuality.Iron] = new CardInfo(this, CardQuality.Iron, CardSlots.Normal, type, float.Parse(line[3], CultureInfo.InvariantCulture), float.Parse(line[4], CultureInfo.InvariantCulture));
            typedCards[CardQuality.Steel] = new CardInfo(this, CardQuality.Steel, CardSlots.Normal, type, float.Parse(line[5], CultureInfo.InvariantCulture), float.Parse(line[6], CultureInfo.InvariantCulture));
            typedCards[CardQuality.Bronze] = new CardInfo(this, CardQuality.Bronze, CardSlots.Normal, type, float.Parse(line[7], CultureInfo.InvariantCulture), float.Parse(line[8], CultureInfo.InvariantCulture));
            typedCards[CardQuality.Silver] = new CardInfo(this, CardQuality.Silver, CardSlots.Normal, type, float.Parse(line[9], CultureInfo.InvariantCulture), float.Parse(line[10], CultureInfo.InvariantCulture));
            typedCards[CardQuality.Gold] = new CardInfo(this, CardQuality.Gold, CardSlots.Normal, type, float.Parse(line[11], CultureInfo.InvariantCulture), float.Parse(line[12], CultureInfo.InvariantCulture));
            typedCards[CardQuality.Diamond] = new CardInfo(this, CardQuality.Diamond, CardSlots.Normal, type, float.Parse(line[13], CultureInfo.InvariantCulture), float.Parse(line[14], CultureInfo.InvariantCulture));
            typedCards[CardQuality.Titanium] = new CardInfo(this, CardQuality.Titanium, CardSlots.Normal, type, float.Parse(line[15], CultureInfo.InvariantCulture), float.Parse(line[16], CultureInfo.InvariantCulture));
            allCards[type] = typedCards;
        }

        /// <summary>
        /// Each row is a main type followed by ten column pairs, one per slot, naming the second
        /// boosted type and the discount type: 21 columns in all.
        /// </summary>
        private void ParseTriplesResource(int line_index, List<string> line)
        {
            CardType mainType = GetCardTypeFromString(line[0]);
            Dictionary<int, TripleCardInfo> typedCards = new Dictionary<int, TripleCardInfo>();

            typedCards[1] = CreateTripleCardInfo(mainType, GetCardTypeFromString(line[1]), GetCardTypeFromString(line[2]));
            typedCards[2] = CreateTripleCardInfo(mainType, GetCardTypeFromString(line[3]), GetCardTypeFromString(line[4]));
            typedCards[3] = CreateTripleCardInfo(mainType, GetCardTypeFromString(line[5]), GetCardTypeFromString(line[6]));
            typedCards[4] = CreateTripleCardInfo(mainType, GetCardTypeFromString(line[7]), GetCardTypeFromString(line[8]));
            typedCards[5] = CreateTripleCardInfo(mainType, GetCardTypeFromString(line[9]), GetCardTypeFromString(line[10]));
            typedCards[6] = CreateTripleCardInfo(mainType, GetCardTypeFromString(line[11]), GetCardTypeFromString(line[12]));
            typedCards[7] = CreateTripleCardInfo(mainType, GetCardTypeFromString(line[13]), GetCardTypeFromString(line[14]));
            typedCards[8] = CreateTripleCardInfo(mainType, GetCardTypeFromString(line[15]), GetCardTypeFromString(line[16]));
            typedCards[9] = CreateTripleCardInfo(mainType, GetCardTypeFromString(line[17]), GetCardTypeFromString(line[18]));
            typedCards[10] = CreateTripleCardInfo(mainType, GetCardTypeFromString(line[19]), GetCardTypeFromString(line[20]));
            allTripleCards[mainType] = typedCards;

        }

        /// <summary>
        /// Every triple card gets the same constants; rows differ only in which types each card
        /// affects.
        /// </summary>
        private TripleCardInfo CreateTripleCardInfo(CardType type, CardType secondType, CardType discountType)
        {
            TripleCardInfo info = new TripleCardInfo(this, CardQuality.Titanium, CardSlots.Triple, type, ExBase, ExPow);
            info.SetupOtherCards(secondType, EyBase, EyPow, discountType, EzBase, EzPow);
            return info;
        }

        /// <summary>
        /// The match is case-sensitive, and an unknown name throws.
        /// </summary>
        private CardType GetCardTypeFromString(string type)
        {
            return (CardType)Enum.Parse(enumType, type);
        }
    }
}
