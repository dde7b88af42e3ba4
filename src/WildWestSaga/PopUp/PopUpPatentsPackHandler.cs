/*
 * Buy pop-up for a card pack: UpdateCost sets the price text and shows the gold coin image only
 * for gold prices, and UpdatePack maps a pack id to one of five sprites. The one-string
 * UpdatePopUpInfo and ChangeNoText overrides only log an error.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace WildWestSaga.PopUp
{
    public class PopUpPatentsPackHandler : PopUpHandler
    {
        [SerializeField]
        private Image icon;

        [SerializeField]
        private GameObject goldCoinImg;

        [SerializeField]
        private Text costTxt;

        /// <summary>
        /// Order is fixed by UpdatePack: basic, silver, gold, platinum, legendary at indices 0 to
        /// 4, so it needs at least five entries.
        /// </summary>
        [SerializeField]
        private Sprite[] packSprites;

        public void UpdateCost(string costStr, bool isGold)
        {
            goldCoinImg.SetActive(isGold);
            costTxt.text = costStr;
        }

        public void UpdatePack(string packId)
        {
            // An id not in the list logs an error and keeps the sprite from the previous pack.
            switch (packId)
            {
                case "packBasic":
                    icon.sprite = packSprites[0];
                    break;
                case "packSilver":
                    icon.sprite = packSprites[1];
                    break;
                case "packGold":
                    icon.sprite = packSprites[2];
                    break;
                case "packPlatinum":
                    icon.sprite = packSprites[3];
                    break;
                case "packLegendary":
                    icon.sprite = packSprites[4];
                    break;
                default:
                    Debug.LogError("Unhandled pack: " + packId);
                    break;

            }
        }

        /// <summary>
        /// Logs an error and changes nothing; use the overload with a title.
        /// </summary>
        public override void UpdatePopUpInfo(UnityAction yesAction, UnityAction noAction, string onlyDescriptionStr)
        {
            Debug.LogError("Only description isn't available in image pop up and shouldn't be used.");
        }

        public override void ChangeNoText(string newStr)
        {
            Debug.LogError("No text in no button in image handler pop up.");
        }
    }
}
