using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Businesses
{
    /// <summary>
    /// Small helper script to change color styles of profit bar.
    /// </summary>
    public class SliderHandler : MonoBehaviour
    {

        [Tooltip("Fill image reference to change its color.")]
        [SerializeField]
        private Image fillImg;
        [SerializeField]
        private Image fillShadowImg;
        [Tooltip("Strips for progress bar to change color.")]
        [SerializeField]
        private Image[] strips;
        [Tooltip("Colors for each area.")]
        [SerializeField]
        private ColorArray colors;

        /// <summary>
        /// Changes the Slider Era.
        /// </summary>
        /// <param name="newEraIndex">New era index.</param>
        public void ChangeEra(int newEraIndex)
        {
            // newEraIndex must be valid in both Colors and SecondaryColors.
            fillImg.color = colors.Colors[newEraIndex];
            fillShadowImg.color = colors.SecondaryColors[newEraIndex];
            // The strips share the main fill color, not the shadow color.
            foreach (Image item in strips) {
                item.color = colors.Colors[newEraIndex];
            }
        }
    }
}
