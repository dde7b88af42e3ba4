
using CodeStage.AntiCheat.ObscuredTypes;

using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.Pioneers;
using WildWestSaga.SaveLoadData;
using WildWestSaga.WindowHandlers;

namespace WildWestSaga.Map {
    /// <summary>
    /// Handles the map maximum unlocked.
    /// </summary>
    public class MapScrollViewHandler : MonoBehaviour {
        /// <summary>
        /// Highest map index the player may swipe to; combined with the map count in SwipeRight and
        /// checkClouds.
        /// </summary>
        public int MapMax { private get; set; }
        
        // Reference of current index
        private int currentMapIndex;
        // Reference to window handler
        [Tooltip("Window script of the window. Should be parent.")]
        [SerializeField]
        private WindowHandlerBase window;
        // Reference to map prefab
        [Tooltip("Reference to the prefab of map to instantiate new maps.")]
        [SerializeField]
        private GameObject mapPrefab;
        // Reference to travel button
        [Tooltip("Travel button to be deactivated if there are not other areas to go to.")]
        [SerializeField]
        private GameObject travelBtnGo;
        // Reference to current cities info handler
        private CitiesHandler activeCities;
        // Reference to current active map loaded
        private GameObject currentMap;
        // Reference to new map
        private GameObject newMap;
        // Reference to Areas travel
        [Tooltip("Reference to the areas handler pop up.")]
        [SerializeField]
        private AreasTravelHandler areasTravelHandler;
        // Pioneers manager reference
        private PioneersManager pioneersManRef;
        // Parent canvas reference
        private Canvas canvasParent;
        // Duration for map transition
        private const float MAP_TRANSITION_DURATION = .5f;
        // Reference to the map width
        private float mapWidth;

        // Canvas scaler adjusted when the window is shown or hidden
        [SerializeField]
        private CanvasScaler canvasScaler;

        /// <summary>
        /// Subscribed in Awake so canvas scaling follows the window even before Initialise runs.
        /// </summary>
        public void Awake() {
            window.ShowWindowEvent += windowShown;
            window.HideWindowEvent += windowHidden;
        }

        /// <summary>
        /// Initialising and adding required references
        /// </summary>
        /// <param name="newPioneersManRef">Pioneers manager reference</param>
        public void Initialise(PioneersManager newPioneersManRef) {
            areasTravelHandler.LoadMapEvent += loadMapFromAreasSelection;
            pioneersManRef = newPioneersManRef;
            canvasParent = GetComponentInParent<Canvas>();
            // If the bundle is not ready, the map loads from local resources later in
            // onLoadedBundle via the event.
            if (GameManager.AssetBundleMapHandler.Loaded) {
                instantMapLoad();
            } else if (!GameManager.AssetBundleMapHandler.Loaded) {
                GameManager.AssetBundleMapHandler.LoadedEvent += onLoadedBundle;
            }
        }

        private void onLoadedBundle() {
            // Unsubscribed first so a repeated Loaded event does not rebuild the map again.
            GameManager.AssetBundleMapHandler.LoadedEvent -= onLoadedBundle;
            instantMapLoad();
        }

        private void loadMapFromAreasSelection(int mapIndex) {
            // -1 takes neither animated branch, so an area picked from the list loads instantly.
            ShowMap(mapIndex, -1);
            areasTravelHandler.GetComponent<WindowHandlerBase>().Hide();
        }

        /// <summary>
        /// Initialising the map at the center of the scroll list
        /// </summary>
        public void ShowMap(int newMapIndex, int direction = -1) {
            // Set before building so addMap and later swipes use the target index.
            currentMapIndex = newMapIndex;
            if (direction == 0) {
                // Blocks further swipes until onMapCompleted clears it.
                scrollMove = true;
                addMap(ref newMap, currentMapIndex);
                RectTransform newMapRectTransform = newMap.GetComponent<RectTransform>();
                mapWidth = newMapRectTransform.rect.width;
                // Direction 0 (swipe right) brings the new map in from the left edge while the old
                // one slides right.
                newMapRectTransform.anchoredPosition = new Vector2(-mapWidth, 0);
                LeanTween.value(gameObject, 0, mapWidth, MAP_TRANSITION_DURATION).setEaseOutQuart().setOnUpdate(updateXToRight).setOnComplete(onMapCompleted);
            } else if (direction == 1) {
                scrollMove = true;
                addMap(ref newMap, currentMapIndex);
                RectTransform newMapRectTransform = newMap.GetComponent<RectTransform>();
                mapWidth = newMapRectTransform.rect.width;
                // Direction 1 (swipe left) brings the new map in from the right edge while the old
                // one slides left.
                newMapRectTransform.anchoredPosition = new Vector2(mapWidth, 0);
                LeanTween.value(gameObject, 0, mapWidth, MAP_TRANSITION_DURATION).setEaseOutQuart().setOnUpdate(updateXToLeft).setOnComplete(onMapCompleted);
            } else {
                instantMapLoad();
            }
            // Shown after every map change only when an area past the first is unlocked (four maps
            // an area, as in AreasTravelHandler.UpdateContents).
            travelBtnGo.SetActive(MapMax / 4 > 0);
        }

        /// <summary>
        /// Switching maps at the end of animation.
        /// </summary>
        private void onMapCompleted() {
            // The old map is destroyed only after the tween ends, since both maps move during it.
            Destroy(currentMap);
            currentMap = newMap;
            scrollMove = false;
            // Frees the previous map's sprite, which can be large.
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Tween method for scrolling.
        /// </summary>
        /// <param name="offset"></param>
        private void updateXToLeft(float offset) {
            // offset runs 0 to mapWidth, e.g. at width 1000 and offset 250 the old map is at -250
            // and the new at 750; they stay exactly one width apart.
            currentMap.GetComponent<RectTransform>().anchoredPosition = new Vector2(-offset, 0);
            newMap.GetComponent<RectTransform>().anchoredPosition = new Vector2(mapWidth - offset, 0);
        }

        /// <summary>
        /// Tween method for scrolling.
        /// </summary>
        /// <param name="offset"></param>
        private void updateXToRight(float offset) {
            currentMap.GetComponent<RectTransform>().anchoredPosition = new Vector2(offset, 0);
            newMap.GetComponent<RectTransform>().anchoredPosition = new Vector2(-mapWidth + offset, 0);
        }

        /// <summary>
        /// Function to directly destroy and instantiate a new map..
        /// </summary>
        private void instantMapLoad() {
            // A running swipe ends here, so its tween no longer moves or swaps the maps replaced
            // below (the bundle can arrive mid-swipe).
            LeanTween.cancel(gameObject);
            scrollMove = false;
            // destroy maybe current map game object instantiated
            if (currentMap != null) {
                Destroy(currentMap);
            }
            // destroy maybe new map game object instantiated in scrolling
            if (newMap != null) {
                Destroy(newMap);
            }
            // Uses currentMapIndex, which stays 0 until a map is chosen, so the first load shows
            // the first map.
            addMap(ref currentMap, currentMapIndex);
        }
        /// <summary>
        /// Instantiates a new map and their cities from game resources using 
        /// a map index as reference.
        /// </summary>
        /// <param name="refGO">Reference game object to the map.</param>
        /// <param name="mapIndex">Index of the map to get cities and info.</param>
        private void addMap(ref GameObject refGO, int mapIndex) {
            // clear action when hiding for previous active cities
            if (activeCities != null) {
                // Only the latest map's handler stays subscribed, so an outgoing map cannot hide
                // the window.
                activeCities.HideWindowEvent -= onHideWindow;
            }

            // Instantiate new map and initialise it
            refGO = Instantiate(mapPrefab);
            activeCities = refGO.GetComponent<CitiesHandler>();
            activeCities.Initialise();

            // add action when hiding
            activeCities.HideWindowEvent += onHideWindow;
            Image refImage = refGO.GetComponent<Image>();
            // Parented after instantiation, so localScale is reset to one and anchoredPosition z
            // to zero.
            refGO.transform.SetParent(transform);
            refGO.transform.localScale = Vector3.one;
            // fix position
            Vector3 oldV3 = refGO.GetComponent<RectTransform>().anchoredPosition3D;
            RectTransform newRT = refGO.GetComponent<RectTransform>();
            refGO.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(oldV3.x, oldV3.y, 0);
            // Correct with and sizes for scroll
            newRT.offsetMin = new Vector2(0, newRT.offsetMin.y);
            newRT.offsetMax = new Vector2(0, newRT.offsetMax.y);


            // Getting index for the data provided by server info
            int prefix = mapIndex + 1;

            // Acquiring the resource map with prefix and concatenation
            StringBuilder refBuilder = new StringBuilder(string.Empty);
            if (GameManager.AssetBundleMapHandler.Loaded) {
                refBuilder.Append("map_");
                // Zero-padded to three digits: index 0 gives "map_001", index 11 gives "map_012".
                if (prefix < 10) {
                    refBuilder.Append("00");
                    refBuilder.Append(prefix);
                } else if (prefix < 100) {
                    refBuilder.Append("0");
                    refBuilder.Append(prefix);
                } else {
                    refBuilder.Append(prefix);
                }
                refImage.sprite = GameManager.AssetBundleMapHandler.MainBundle.LoadAsset<Sprite>(refBuilder.ToString());
            } else if (prefix > 4) {
                Debug.LogWarning("Assets not yet loaded.");
            } else {
                refBuilder.Append("maps/");
                if (prefix < 10) {
                    refBuilder.Append("00");
                    refBuilder.Append(prefix);
                } else if (prefix < 100) {
                    refBuilder.Append("0");
                    refBuilder.Append(prefix);
                } else {
                    refBuilder.Append(prefix);
                }
                refImage.sprite = Resources.Load<Sprite>(refBuilder.ToString());
            }
            showCities(activeCities, mapIndex);
            checkClouds(activeCities, mapIndex);
        }

        private void windowShown() {
            // Full screen matches width only (weight 0).
            canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            canvasScaler.matchWidthOrHeight = 0f;
        }

        private void windowHidden() {
            canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;

            // The warning shows at most once per device, after three resets, and only for users
            // with no login or linked account.
            if (GameManager.Instance.ResetsCounts >= 3 && !PlayerPrefs.HasKey("USER_WARNED_CROSSPLATFORM") && !BelritiaUserController.Instance.userIsLoggedIn && !ObscuredPrefs.HasKey("facebookId")) {
                GameManager.Instance.settingsCon.OpenCrossPlatformWarningPopUp();
            }
        }

        /// <summary>
        /// Hide the window when enough cities are entered.
        /// </summary>
        private void onHideWindow() {
            window.Hide();
        }

        /// <summary>
        /// Check to show cloud if it's max available map or first map.
        /// </summary>
        /// <param name="cityHandler">Reference to cities handler.</param>
        /// <param name="mapIndex">Current map index.</param>
        private void checkClouds(CitiesHandler cityHandler, int mapIndex) {
            // Cloud 1 covers the left edge on the first map.
            cityHandler.ShowCloud(1, mapIndex <= 0);
            // Cloud 0 covers the right edge when no map can be swiped to on the right, for the
            // same limits SwipeRight checks.
            cityHandler.ShowCloud(0, !(mapIndex < GameDataHandler.Instance.GetMapsLength() - 1 && mapIndex < MapMax));
        }

        /// <summary>
        /// Shows the cities according to current data from Pioneers Manager (Instance).
        /// </summary>
        /// <param name="cityHandler">Reference to cities handler controller.</param>
        /// <param name="mapIndex">Current map index.</param>
        private void showCities(CitiesHandler cityHandler, int mapIndex) {
            cityHandler.ShowCitiesPosition(mapIndex, pioneersManRef.CurrentData.CitiesSettlers);
        }

        /// <summary> Whether a map scroll animation is running. </summary>
        private bool scrollMove;
        /// <summary> Mouse position at start. </summary>
        private Vector2 mousePosStart;
        /// <summary>
        /// Get Positions at the beginning of the scrolling
        /// </summary>
        private void calculateScrollStartPositions() {
            // Get start of mouse position
            if (scrollMove) {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasParent.transform as RectTransform, Input.mousePosition, canvasParent.worldCamera, out mousePosStart);
            }
        }

        public void SwipeRight() {
            // Capped both by the number of maps and by MapMax; ignored while a transition runs.
            if (!scrollMove && currentMapIndex < GameDataHandler.Instance.GetMapsLength() - 1 && currentMapIndex < MapMax) {
                ShowMap(currentMapIndex + 1, 0);
            }
        }

        public void SwipeLeft() {
            if (!scrollMove && currentMapIndex > 0) {
                ShowMap(currentMapIndex - 1, 1);
            }
        }

        public void TravelClicked() {
            // The travel popup opens on the area containing the player's current city, not the map
            // on screen.
            int mapIndex = GameProgressStatics.GetMapIndex(pioneersManRef.CurrentData.CityIndex);
            areasTravelHandler.GetComponent<WindowHandlerBase>().Show();
            areasTravelHandler.GetComponent<AreasTravelHandler>().UpdateContents(mapIndex);
        }
    }
}
