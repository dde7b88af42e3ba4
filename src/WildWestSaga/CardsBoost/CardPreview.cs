/*
 * Fills one card's face from its id and handles clicks on it. SetCardId asks CardsBoostManager for
 * the card's info, as a triple card or a single card. It then picks frame art by quality, fills
 * one or three gain rows with business icons, calls RefreshData for the level and gain texts, and
 * lights the card's areas. Clicking a face-down card can play a two-stage LeanTween flip and
 * raises SelectedCardEvent. Clicking a face-up card raises ShowMoreInfoEvent unless the dim
 * overlay is active. updateImage calls the static ImageDownloader whenever it finds a description,
 * so Initialise has to run before the first SetCardId.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using WildWestSaga.Cards;
using WildWestSaga.SaveLoadData;
using Belritia.ImageDownloader;

namespace WildWestSaga.CardsBoost
{
    public class CardPreview : MonoBehaviour
    {
        /// <summary>
        /// Set only by SetCardId. RefreshData reads it back, and CardsEarnedManager compares it
        /// with the id of the card being taken.
        /// </summary>
        public int CardId {get; private set;}
        public delegate void ActionCard(int id);
        /// <summary>
        /// Raised by showMoreInfo with CardId, only when a face-up card is clicked and not dimmed.
        /// </summary>
        public event ActionCard ShowMoreInfoEvent;
        public delegate void SelectCard(CardPreview card);
        /// <summary>
        /// Raised on every click of a face-down card, after the flip has been started when
        /// flipCardWhenClicked is set.
        /// </summary>
        public event SelectCard SelectedCardEvent;
        [Tooltip("Back of cards.")]
        [SerializeField] private RawImage Back;
        [Tooltip("Backs of cards.")]
        [SerializeField] private TexturesArray BacksOfCards;
        [Tooltip("Front of cards.")]
        [SerializeField] private Image Front;
        [Tooltip("Fronts of cards.")]
        [SerializeField] private SpritesArray FrontsOfCards;
        [Tooltip("Businesses icons.")]
        [SerializeField] private SpritesArray BusinessesIcon;
        [Tooltip("Reference to the image where the card sprite will show.")]
        [SerializeField] private Image cardImg;
        [SerializeField] private Sprite deafaultCardImg;
        [SerializeField] private Text cardTitleTxt;
        [Tooltip("Level of the card.")]
        [SerializeField] private Text levelTxt;
        /// <summary>
        /// Indexed by area number; updateAreas ignores ids outside the array instead of failing.
        /// </summary>
        [SerializeField] private GameObject[] AreaHighlights;
        [Tooltip("Reference to the card go that controls the flip.")]
        [SerializeField] private GameObject CardFlipGO;
        [Tooltip("Reference to the card to show when the back card is shown.")]
        [SerializeField] private GameObject CardGo;
        [Tooltip("Card business.")]
        [SerializeField] private Image[] GainBusiness;
        [Tooltip("Card gain.")]
        [SerializeField] private GameObject[] GainGO;
        [Tooltip("Card gain text.")]
        [SerializeField] private Text[] Gain;
        [Tooltip("Dim object to dim the card and highlight others.")]
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("CardDimm")]
        private GameObject CardDim;
        [Tooltip("When true the card will flip when clicked.")]
        [SerializeField] private bool flipCardWhenClicked;
        /// <summary>
        /// True when the front faces the player. SetCardId sets it directly, and RestOfFlip sets it
        /// when the second tween stage starts, not when it ends.
        /// </summary>
        private bool _flipped;
        /// <summary>
        /// A 180 degree turn around Y shows the back; the identity rotation shows the front.
        /// </summary>
        Quaternion back = Quaternion.Euler(0, 180, 0);
        Quaternion front = Quaternion.Euler(0, 0, 0);
        /// <summary>
        /// Static, so every preview shares the downloader passed to Initialise.
        /// </summary>
        static ImageDownloader imgDownloader;
        public static void Initialise(ImageDownloader newImgDownloader)
        {
            imgDownloader = newImgDownloader;
        }

        /// <summary>
        /// Called from outside to create the preview of the card.
        /// </summary>
        /// <param name="newCardId">New cardid.</param>
        /// <param name="level">Level.</param>
        /// <param name="preview">If set to <c>true</c> preview.</param>
        public void SetCardId(int newCardId, int level, bool preview, bool isFlipped = false, bool isMystery = false)
        {
            CardId = newCardId;
            // Resets the picture to the default sprite before the download starts, so a reused
            // frame does not keep the previous card's art.
            updateImage(CardId);
            _flipped = isFlipped;

            // Snaps without a tween, so a reused frame starts in the state the caller asks for.
            CardFlipGO.transform.localRotation = _flipped ? front : back;

            //Cards card info
            bool isTripleCard = CardsBoostManager.IsTripleCard(CardId);
            CardInfo cardInfo;
            // CardsBoostManager decodes the card type from the id, plus a slot for a triple card
            // or a quality for a single card, and those select the info record.
            if (isTripleCard)
                cardInfo = CardsBoostManager.manager.GetTripleCardInfo (CardsBoostManager.GetCardType(CardId), CardsBoostManager.GetSlot(CardId));
            else
                cardInfo = CardsBoostManager.manager.GetCardInfo (CardsBoostManager.GetCardType(CardId), CardsBoostManager.GetCardQuality(CardId));
            // The frame follows the quality reported by the info. A mystery card replaces only the
            // back texture and keeps the front of its quality.
            updateFrameImages (cardInfo.GetQualityType(), isMystery);
            List<int> areas;
            if (isTripleCard)
            {
                int i;
                // The cast relies on GetTripleCardInfo returning a TripleCardInfo; any other type
                // throws InvalidCastException here.
                TripleCardInfo info = (TripleCardInfo)cardInfo;
                // Slot 0 shows cardType, slot 1 secondType and slot 2 discountType, the same order
                // RefreshData uses for the two boosts and the discount.
                for (i = 0; i < 3; i++)
                {
                    GainGO[i].SetActive(true);
                    GainBusiness[i].gameObject.SetActive(true);
                    switch (i)
                    {
                        case 0:
                            if (info.cardType == CardType.ALL)
                            {
                                // Sprite 20 is the icon for every business; other types map to
                                // sprite index (enum value - 1), CardType.ALL being 0.
                                GainBusiness[i].sprite = BusinessesIcon.Sprites[20];
                            }
                            else
                            {
                                // For example, a type with enum value 3 uses sprite 2.
                                GainBusiness[i].sprite = BusinessesIcon.Sprites[(int)info.cardType-1];
                            }
                            break;
                        case 1:
                            if (info.secondType == CardType.ALL)
                            {
                                GainBusiness[i].sprite = BusinessesIcon.Sprites[20];
                            }
                            else
                            {
                                GainBusiness[i].sprite = BusinessesIcon.Sprites[(int)info.secondType-1];
                            }
                            break;
                        case 2:
                            if (info.discountType == CardType.ALL)
                            {
                                GainBusiness[i].sprite = BusinessesIcon.Sprites[20];
                            }
                            else
                            {
                                GainBusiness[i].sprite = BusinessesIcon.Sprites[(int)info.discountType-1];
                            }
                            break;
                    }
                }

                // If any of the three slots is for every business, every area 0 to 9 is highlighted
                // instead of a merged list.
                if (info.cardType == CardType.ALL || info.secondType == CardType.ALL || info.discountType == CardType.ALL)
                {
                    
                    areas = new List<int>{ 0,1,2,3,4,5,6,7,8,9};

                }
                else
                {
                    // GetAreasOfABusiness takes the same zero-based business index as the icon
                    // sprites. The three lists are appended, so an area shared by two types
                    // appears twice and is simply activated twice.
                    areas = GameProgressStatics.GetAreasOfABusiness((int)info.cardType-1);
                    areas.AddRange(GameProgressStatics.GetAreasOfABusiness((int)info.secondType-1));
                    areas.AddRange(GameProgressStatics.GetAreasOfABusiness((int)info.discountType-1));
                }
            }
            else
            {
                if (cardInfo.cardType == CardType.ALL)
                {
                    // A card for every business highlights all ten areas.
                    areas = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
                    
                }
                else
                    areas = GameProgressStatics.GetAreasOfABusiness((int)cardInfo.cardType-1);

                // Update Gain
                for (int i = 1; i < 3; i++)
                {
                    // Frames are reused, so slots 1 and 2 left on by an earlier triple card are
                    // hidden before slot 0 is shown.
                    GainGO[i].SetActive(false);
                    GainBusiness[i].gameObject.SetActive(false);
                }
                GainGO[0].SetActive(true);
                GainBusiness [0].gameObject.SetActive (true);
                if (cardInfo.cardType == CardType.ALL)
                {
                    GainBusiness[0].sprite = BusinessesIcon.Sprites[20];
                }
                else
                {
                    GainBusiness[0].sprite = BusinessesIcon.Sprites[(int)cardInfo.cardType-1];
                }
            }
            //Update HUD
            RefreshData(level, preview);

            // Update the areas highlighted
            updateAreas(areas);
        }
        /// <summary>
        /// Looks up the info for CardId again and rewrites only the texts. A level of -1 means
        /// "next level": a card at level 2 shows 3, and its gains are computed for level 3. The
        /// preview flag reaches only the first boost.
        /// </summary>
        public void RefreshData(int level, bool preview = false)
        {
            //Cards card info
            bool isTripleCard = CardsBoostManager.IsTripleCard(CardId);
            CardInfo cardInfo;
            if (isTripleCard)
                cardInfo = CardsBoostManager.manager.GetTripleCardInfo (CardsBoostManager.GetCardType(CardId), CardsBoostManager.GetSlot(CardId));
            else
                cardInfo = CardsBoostManager.manager.GetCardInfo (CardsBoostManager.GetCardType(CardId), CardsBoostManager.GetCardQuality(CardId));

            // Update hud
            if(level == -1)
                level = cardInfo.level + 1;
            // The shown level is the same value that every GetBoost, GetSecondBoost and
            // GetDiscount call below receives.
            levelTxt.text = level.ToString();

            if (isTripleCard)
            {
                TripleCardInfo info = (TripleCardInfo)cardInfo;
                // Update Gain
                for (int i = 0; i < 3; i++)
                {
                    switch (i)
                    {
                        case 0:
                            // The first two slots are multipliers shown as a percentage gain; the
                            // third slot is a discount factor shown through DiscountAppearance.
                            Gain[i].text = MultiplierAppearance(info.GetBoost(level,preview));
                            break;
                        case 1:
                            Gain[i].text = MultiplierAppearance(info.GetSecondBoost(level));
                            break;
                        case 2:
                            Gain[i].text = DiscountAppearance(info.GetDiscount(level));
                            break;
                    }
                }
            }
            else
                Gain[0].text = MultiplierAppearance(cardInfo.GetBoost(level,preview));
        }

        /// <summary>
        /// A quality outside the four cases leaves the previous frame art untouched, although the
        /// mystery back is still applied.
        /// </summary>
        private void updateFrameImages(CardQualityType quality, bool isMystery)
        {
            switch (quality)
            {
                case CardQualityType.Master:
                    Back.texture = BacksOfCards.Textures[3];
                    Front.sprite = FrontsOfCards.Sprites[3];
                    break;
                case CardQualityType.Plain:
                    Back.texture = BacksOfCards.Textures[0];
                    Front.sprite = FrontsOfCards.Sprites[0];
                    break;
                case CardQualityType.Special:
                    Back.texture = BacksOfCards.Textures[1];
                    Front.sprite = FrontsOfCards.Sprites[1];
                    break;
                case CardQualityType.Unique:
                    Back.texture = BacksOfCards.Textures[2];
                    Front.sprite = FrontsOfCards.Sprites[2];
                    break;
            }
            if (isMystery)
            {
                Back.texture = BacksOfCards.Textures[4];
            }
        }

        /// <summary>
        /// Updates the highlighted areas.
        /// </summary>
        /// <param name="areas">Areas.</param>
        private void updateAreas(List<int> areas)
        {
            // Everything is switched off first, so highlights from a card previously shown in this
            // frame do not remain.
            ClearAreas();
            
            int id;
            int max = areas.Count;
            int arealen = AreaHighlights.Length;
            for (int i = 0; i < max; i++)
            {
                id = areas[i];
                if(id >=0 && id < arealen)
                    AreaHighlights[id].SetActive(true);
            }
        }

        /// <summary>
        /// The title is written only when a description exists; otherwise the default sprite shows
        /// and the previous title text stays.
        /// </summary>
        private void updateImage(int cardId)
        {
            cardImg.sprite = deafaultCardImg;
            CardDescription description;
            if (GameDataHandler.Instance.CardInfos.TryGetValue(cardId, out description))
            {
                imgDownloader.LoadImage(description.img, cardImg);
                cardTitleTxt.text = description.name;
            }
            else
                Debug.LogError("Not available description for card id: " + cardId);
        }

        private string MultiplierAppearance(float multiplier)
        {
            // The multiplier becomes a rounded percentage change: 1.25 gives "25%", and 0.9 gives
            // "-10%".
            return Mathf.Round((multiplier - 1) * 100).ToString() + "%";
        }

        private string DiscountAppearance(float multiplier)
        {
            // The factor becomes the rounded percentage saved, followed by a trailing space: 1.25
            // gives 100 - 80 = "20 ", and 1 gives "0 ".
            return Mathf.Round(100f - (1f / multiplier * 100f)).ToString() + " ";
        }        

        private void ClearAreas()
        {
            int i;
            int max = AreaHighlights.Length;
            for (i = 0; i < max; i++)
            {
                AreaHighlights[i].SetActive(false);
            }
        }

        /// <summary>
        /// Bound to the card's click. A missing CardDim counts as not dimmed, so the info event
        /// still fires.
        /// </summary>
        public void CardClicked()
        {

            if(!_flipped)
            {
                if (flipCardWhenClicked)
                    FlipCard();
                if (SelectedCardEvent != null)
                    SelectedCardEvent(this);
            }
            else if (CardDim == null || !CardDim.activeSelf)
            {
                showMoreInfo();
            }
        }

        public void FlipCard()
        {
            // Does nothing on a face-up card. Stage one turns to (0, 30, 2.5) over 0.3 s with
            // ease-in-back, then RestOfFlip runs on completion.
            if (!_flipped)
            {
                LeanTween.rotateLocal(CardFlipGO, new Vector3(0,30,2.5f), 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(RestOfFlip);
            }
        }

        public void RestOfFlip()
        {
            // Stage two settles at (0, 0, 5) over 0.2 s with ease-out-expo; the card counts as
            // flipped from the start of this stage.
            LeanTween.rotateLocal(CardFlipGO, new Vector3(0, 0, 5), 0.2f).setEase(LeanTweenType.easeOutExpo);
            _flipped = true;
        }

        public void ScaleDownCard(bool instant)
        {
            // 0.6 is the same scale CardsEarnedManager gives dealt cards; ScaleUpCard uses 0.7.
            Vector3 scale = new Vector3(0.6f, 0.6f, 0.6f);
            if (instant)
                gameObject.transform.localScale = scale;
            else
                LeanTween.scale(gameObject, scale, 0.2f).setEase(LeanTweenType.easeOutSine);
        }

        public void ScaleUpCard(bool instant)
        {
            Vector3 scale = new Vector3(0.7f, 0.7f, 0.7f);
            if (instant)
                gameObject.transform.localScale = scale;
            else
                LeanTween.scale(gameObject, new Vector3(0.7f, 0.7f, 0.7f), 0.2f).setEase(LeanTweenType.easeOutSine);
        }

        private void showMoreInfo()
        {
            if (ShowMoreInfoEvent != null)
                ShowMoreInfoEvent(CardId);
        }

        /// <summary>
        /// Does nothing when no dim object is assigned. While the dim is active, CardClicked on a
        /// face-up card raises no info event.
        /// </summary>
        public void Dim(bool visible)
        {
            if (CardDim != null)
                CardDim.SetActive(visible);
        }
    }
}
