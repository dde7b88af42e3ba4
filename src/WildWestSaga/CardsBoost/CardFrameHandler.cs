/*
 * Sets the card's four border images to the sprite set for its quality. Frames is indexed by the
 * quality's enum value, and each SpritesArray must hold four sprites in the same order as
 * FrameImgs.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.CardsBoost
{
    public class CardFrameHandler : MonoBehaviour
    {
        [Tooltip("Reference to all frame images (wood, bronze, silver, gold)")]
        [SerializeField] private SpritesArray[] Frames = null;

        [Tooltip("Reference to all frame images (bottom, left, right, top)")]
        [SerializeField] private Image[] FrameImgs = null;

        /// <summary>
        /// Changes card quality and displays the correct material changes to the card.
        /// </summary>
        /// <param name="cardQ">New card quality.</param>
        public void ChangeQuality(CardQualityType cardQ)
        {
            switch (cardQ)
            {
                case CardQualityType.Master:
                case CardQualityType.Plain:
                case CardQualityType.Special:
                case CardQualityType.Unique:
                    // Sprite k of the chosen set goes to border image k, so the sprite order in
                    // each set must match FrameImgs.
                    FrameImgs[0].sprite = Frames[(byte)cardQ].Sprites[0];
                    FrameImgs[1].sprite = Frames[(byte)cardQ].Sprites[1];
                    FrameImgs[2].sprite = Frames[(byte)cardQ].Sprites[2];
                    FrameImgs[3].sprite = Frames[(byte)cardQ].Sprites[3];
                    break;
                default:
                    // Any other quality throws, Exotic included, since it has no frame set here.
                    throw new Exception("Unkown card quality type: " + cardQ);
            }
        }
    }
}
