/*
 * Shows one purchasable shop item in a clickable panel, optionally with a countdown, and raises
 * buyEvent when the panel's button is pressed. Setup fills the visuals from a ShopItemData and
 * stops the countdown; SetupTime restarts it, and Update ticks it down each frame until the cell
 * deactivates itself. Items whose id parses as an integer get a computed gold price, while all
 * others show their cost string. RemoteValues and ChangeGold alter the stored item and then
 * refresh the cost text.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.Ads;
using WildWestSaga.Cards;
using Application = UnityEngine.Device.Application;
using Belritia.Kongregate;

namespace WildWestSaga.IAP
{
    public class IAPCell : MonoBehaviour
    {
        [SerializeField]
        private SpritesArray panelBackgrounds;

        public Image Panel;
        public Image Banner;
        public Image Icon;
        public Text Title;
        public Text Description;

        private Button buyBtn;

        public Text Cost;
        public GameObject KongCostGO;
        public Text TimeDisplay;

        public delegate void BuyClicked(IAPCell cell);
        public event BuyClicked buyEvent;

        [SerializeField]
        protected ShopItemData _item;
        public ShopItemData Item
        {
            get { return _item; }
        }

        /// <summary>
        /// Seconds remaining on the countdown, reduced by Time.deltaTime each frame while stop is
        /// false.
        /// </summary>
        protected double timeLeft;
        /// <summary>
        /// When true, Update returns at once; Setup and expiry set it, and SetupTime clears it.
        /// </summary>
        protected bool stop;

        protected int hours;
        protected int minutes;
        protected int seconds;

        protected const string TimeFormat = "{0:0}:{1:00}:{2:00}";
        protected const string TimeMinutesFormat = "{0:0}:{1:00}";

        private void Start()
        {
            Initialize();
        }

        protected virtual void Initialize()
        {
            buyBtn = Panel.GetComponent<Button>();
            buyBtn.onClick.AddListener(OnBuy);

            // Start runs on the cell's first frame, so if Setup ran before it and SetupTime has
            // not, the timer label is hidden here.
            if (stop)
            {
                TimeDisplay.gameObject.SetActive(false);
            }
        }

        public void Setup(ShopItemData item)
        {
            _item = item;

            // Picks a random background on each Setup, so panelBackgrounds needs at least one
            // sprite.
            Panel.sprite = panelBackgrounds.Sprites[Random.Range(0, panelBackgrounds.Sprites.Length)];

            if (_item.banner != null)
            {
                Banner.gameObject.SetActive(true);
                Banner.sprite = _item.banner;
            }
            else
            {
                Banner.gameObject.SetActive(false);
            }

            Icon.sprite = _item.icon;
            Title.text = _item.title;

            if (Description != null)
            {
                Description.text = _item.description;
            }

            UpdateCardCost();
            stop = true;
        }

        public void RemoteValues(string name, string description, string cost)
        {
            // Only the name is unescaped, turning sequences such as \n into real characters; the
            // description is shown as received.
            name = Regex.Unescape(name);

            Title.text = name;

            if (Description != null)
            {
                Description.text = description;
            }

            _item.cost = cost;
            UpdateCardCost();
        }

        public void ChangeGold(int newGold)
        {
            _item.ChangeGold(newGold);
            UpdateCardCost();
        }

        public void SetupTime(double timeLeft)
        {
            stop = false;

            this.timeLeft = timeLeft;

            TimeDisplay.gameObject.SetActive(true);
            // Calling Update directly fills the label now instead of leaving it blank until the
            // next frame; it also subtracts one deltaTime.
            Update();
        }

        /// <summary>
        /// Same pricing as GetCost but for any item: the numeric id picks a quality, and gold is
        /// multiplied by that quality's modifier raised to its daily purchase count, e.g. gold 100,
        /// modifier 1.5, 2 purchases gives round(100 × 2.25) = 225.
        /// </summary>
        public static int GetCostOfItem(ShopItemData itemCost)
        {
            int cost;
            if (int.TryParse(itemCost.id, out cost))
            {
                CardQualityType type = CardsBoostManager.GetCardQualityType(cost);
                float multiplied = itemCost.gold * Mathf.Pow(ShopPack.CARD_COSTS_MODIFIERS[(int)type], ShopPack.DailyPurchases[(int)type]);
                return Mathf.RoundToInt(multiplied);
            }
            else
            {
                return itemCost.gold;
            }
        }

        public int GetCost()
        {
            int cost;
            if (int.TryParse(_item.id, out cost))
            {
                CardQualityType type = CardsBoostManager.GetCardQualityType(cost);
                float multiplied = _item.gold * Mathf.Pow(ShopPack.CARD_COSTS_MODIFIERS[(int)type], ShopPack.DailyPurchases[(int)type]);
                return Mathf.RoundToInt(multiplied);
            }
            return _item.gold;
        }

        public void UpdateCardCost()
        {
            int cost;
            if (int.TryParse(_item.id, out cost))
            {
                CardQualityType type = CardsBoostManager.GetCardQualityType(cost);
                float multiplied = _item.gold * Mathf.Pow(ShopPack.CARD_COSTS_MODIFIERS[(int)type], ShopPack.DailyPurchases[(int)type]);
                Cost.text = Mathf.RoundToInt(multiplied).ToString();
            }
            else
            {
                // Non-numeric ids keep the item's own cost string rather than a gold figure.
                Cost.text = _item.cost;
            }

            //при kongregate версии включаем UI kongregate кнопки в IAP
            if (KongCostGO != null)
            {
                // The Kongregate cost object is shown only when the control instance exists and is
                // enabled, and it is hidden in every other case.
                if (KongregateControl.Instance != null && KongregateControl.Instance.IsEnabled)
                {
                    KongCostGO.SetActive(true);
                }
                else
                {
                    KongCostGO.SetActive(false);
                }
            }
        }

        private void Update()
        {
            if (stop == true)
            {
                return;
            }

            timeLeft -= Time.deltaTime;

            if (timeLeft > 0)
            {
                // For timeLeft 3725.4: minutes = 62, hours = 62 / 60 = 1 by integer division,
                // minutes becomes 2, seconds = 5, giving "1:02:05"; under an hour the short format
                // gives e.g. "2:05".
                minutes = Mathf.FloorToInt((float)(timeLeft / 60));
                hours = Mathf.FloorToInt(minutes / 60);
                minutes = minutes % 60;
                seconds = (int)(timeLeft % 60);

                if (seconds > 59)
                {
                    seconds = 59;
                }

                if (minutes > 59)
                {
                    minutes = 59;
                }

                if (hours > 0)
                {
                    TimeDisplay.text = string.Format(TimeFormat, hours, minutes, seconds);
                }
                else
                {
                    TimeDisplay.text = string.Format(TimeMinutesFormat, minutes, seconds);
                }

            }
            else
            {
                // Setting stop before deactivating keeps later ticks from running again should the
                // object be re-enabled without a new SetupTime.
                stop = true;

                gameObject.SetActive(false);
                TimeDisplay.gameObject.SetActive(false);
            }
        }

        private void OnBuy()
        {
            // The null check avoids an exception when no listener has subscribed.
            if (buyEvent != null)
            {
                buyEvent(this);
            }

        }
    }
}
