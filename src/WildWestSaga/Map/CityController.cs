using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Map {
    /// <summary>
    /// Controls each city in the game behaviour.
    /// </summary>
    public class CityController : MonoBehaviour {
        /// <summary> Possible actions when clicked. </summary>
        public delegate void ClickAction(byte refCityIndex);
        /// <summary> Instance for clicking on it. </summary>
        public event ClickAction ClickedEvent;

        /// <summary> The index of the city managed. </summary>
        private byte cityIndex;
        /// <summary>
        /// Cached by Initialise; UpdateCityInfo dereferences it, so Initialise must run before any
        /// update.
        /// </summary>
        private RectTransform rectT;

        /// <summary> Reference to the city glow. Change according to type of city and dimmed while locked. </summary>
        [SerializeField]
        private GameObject supportersBg;
        /// <summary> Reference to glow image to change it according to the city type and to activate/deactive it. </summary>
        [Tooltip("Reference to glow image to change it according to the city type and to activate/deactive it.")]
        [SerializeField]
        private Image glowImg;
        /// <summary> Reference of the text showing name at the bottom of the current city. </summary>
        [Tooltip("Reference of the text showing name at the bottom of the current city.")]
        [SerializeField]
        private Text currentCityNameTxt;
        /// <summary> Reference to the value of supporters. </summary>
        [SerializeField]
        private Text supportersValue;
        /// <summary> Reference to the value of name when supporters are shown. </summary>
        [SerializeField]
        private Text cityNameValue;
        /// <summary> Reference to the image of the city. </summary>
        [Tooltip("Reference to the image of the city.")]
        [SerializeField]
        private Image citySprite;
        /// <summary> Reference to the button of the city </summary>
        [Tooltip("Reference to the button of the city.")]
        [SerializeField]
        private Button cityBtn;
        /// <summary> Fixed position out of the view of the positions. </summary>
        private readonly static Vector2 OUT_OF_VIEW = new Vector2(-500, -500);

        /// <summary>
        /// Indexed by sprite slot: 0 for plain cities, 1 for outlaw and boss cities.
        /// </summary>
        [Tooltip("Reference to the sprites for city types.")]
        [SerializeField]
        private SpritesArray citiesSprites;
        /// <summary>
        /// Same slot layout as citiesSprites; only read for the current city with no supporters.
        /// </summary>
        [Tooltip("Reference to glow sprites for cities")]
        [SerializeField]
        private SpritesArray citiesGlowSprites;
        /// <summary>
        /// Same slot layout as citiesSprites; used for cities with no supporters that are not the
        /// current one.
        /// </summary>
        [Tooltip("Reference to the sprites for deactivated types.")]
        [SerializeField]
        private SpritesArray citiesDeactivatedSprites;

        /// <summary>
        /// Sets the initial references
        /// </summary>
        public void Initialise() {
            rectT = GetComponent<RectTransform>();
        }

        /// <summary>
        /// Registers the city index in the citiesList
        /// </summary>
        public void RegisterCityIndex(byte newCityIndex) {
            cityIndex = newCityIndex;
        }

        /// <summary>
        /// Shows the supporters and raises the click event.
        /// </summary>
        public void OnClicked() {
            // The supporters panel is shown before listeners run, so a handler may hide it again.
            showSupporters();
            if (ClickedEvent != null) {
                ClickedEvent(cityIndex);
            }
        }

        private void showSupporters() {
            supportersBg.SetActive(true);
        }

        public void HideSupporters() {
            supportersBg.SetActive(false);
        }

        /// <summary>
        /// Updates the city information altering visual interface.
        /// </summary>
        /// <param name="newCityInfo">Class with updated information. </param>
        public void UpdateCityInfo(CityInfo newCityInfo, double supporters, int currentCityIndex) {
            // Set first so the invisible case below can override it with the off-screen position.
            rectT.anchoredPosition = newCityInfo.Position;

            // Unknown types keep slot 0 after the warning, so they still draw as a plain city.
            int refSpriteIndex = 0;
            switch (newCityInfo.CityType) {
                case 0: // invisible
                    // Invisible cities are parked far outside the map instead of being disabled,
                    // and still get sprites below.
                    rectT.anchoredPosition = OUT_OF_VIEW;
                    break;
                case 1: // city
                    refSpriteIndex = 0;
                    break;
                case 2: // outlaw
                case 3: // boss
                    refSpriteIndex = 1;
                    break;
                default:
                    Debug.LogWarning("Not known city type: " + newCityInfo.CityType);
                    break;
            }

            //Set supporters
            if (supporters <= 0) {
                // Zero and negative counts both display as "0" rather than a formatted number.
                supportersValue.text = "0";

                // cityIndex is a byte set by RegisterCityIndex; a current index above 255 can
                // never match here.
                if (cityIndex == currentCityIndex) {
                    //this is the current city
                    citySprite.sprite = citiesSprites.Sprites[refSpriteIndex];
                    glowImg.sprite = citiesGlowSprites.Sprites[refSpriteIndex];
                    glowImg.gameObject.SetActive(true);
                    glowImg.SetNativeSize();
                    currentCityNameTxt.gameObject.SetActive(true);
                    // With no supporters only the current city stays clickable; every other such
                    // city is locked.
                    cityBtn.interactable = true;
                } else {
                    //this is not the current city
                    citySprite.sprite = citiesDeactivatedSprites.Sprites[refSpriteIndex];
                    glowImg.gameObject.SetActive(false);
                    currentCityNameTxt.gameObject.SetActive(false);
                    cityBtn.interactable = false;
                }
            } else {
                // Any city with supporters uses the normal sprite and is clickable, whether
                // current or not.
                citySprite.sprite = citiesSprites.Sprites[refSpriteIndex];
                glowImg.gameObject.SetActive(false);
                currentCityNameTxt.gameObject.SetActive(false);
                cityBtn.interactable = true;
                // Formatting goes through InfiniteNumber so very large supporter counts render in
                // short form.
                InfiniteNumber refSupporters = new InfiniteNumber((ObscuredDouble)supporters);
                supportersValue.text = refSupporters.ToStringMinimal("n1");
            }
            // Both labels always show the same name.
            cityNameValue.text = currentCityNameTxt.text = newCityInfo.CityName;
            // Resized after the sprite swap so sprites of different sizes keep their own
            // proportions.
            citySprite.SetNativeSize();
        }
    }

    /// <summary>
    /// Hosts the city data and information
    /// </summary>
    [System.Serializable]
    public struct CityInfo {
        /// <summary> Position in the canvas within range from -50.  50. </summary>
        public Vector2 Position;
        /// <summary> Type of city: invisible, city, outlaw around place, boss. </summary>
        public int CityType;
        /// <summary> Percentage of supporters that turns visible. </summary>
        public float SettlerPercent;
        /// <summary> Multiplier base for supporters target. </summary>
        public int TargetMultiplier;
        /// <summary> City name. </summary>
        public string CityName;

        /// <summary>
        /// Type codes follow the switch in UpdateCityInfo: 0 invisible, 1 city, 2 outlaw, 3 boss.
        /// </summary>
        public CityInfo(int x, int y, int newType, float newSettlersPercentage, int newMultiplier, string newName = "city") {
            Position = new Vector2(x, y);
            CityType = newType;
            SettlerPercent = newSettlersPercentage;
            TargetMultiplier = newMultiplier;
            CityName = newName;
        }

        /// <summary>
        /// Just a setter for updated server response.
        /// </summary>
        /// <param name="newSettlersPercentage">/100</param>
        /// <param name="newMultiplier"></param>
        public void SetInitialData(float newSettlersPercentage, int newMultiplier) {
            // Position, type and name are left untouched. As a struct, calling this on a copy
            // leaves the stored value unchanged.
            SettlerPercent = newSettlersPercentage;
            TargetMultiplier = newMultiplier;
        }
    }
}
