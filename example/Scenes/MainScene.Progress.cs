using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.Map;
using WildWestSaga.PopUpReset;
using WildWestSaga.WindowHandlers;

namespace Example.Scenes
{
    /// <summary>
    /// The pioneers window's numbers and map cities, the area choices of the travel pop-up, and
    /// the reset pop-up's buttons.
    /// </summary>
    public static partial class MainScene
    {
        private static void BuildProgress()
        {
            Transform window = pioneersMan.Get<Component>("window").transform;
            // The texts are moved under the window so they show and hide with it.
            foreach (string text in new[] { "claimPioneersTxt", "totalPioneersTxt", "totalSupportersTxt", "targetPioneersTxt", "cityTxt", "areaTownTxt" })
            {
                pioneersMan.Get<Text>(text).transform.SetParent(window, false);
            }
            // Passing true also searches inactive children, since the window may start hidden.
            MapScrollViewHandler map = window.GetComponentInChildren<MapScrollViewHandler>(true);
            // Changes go to the map prefab, so every copy of the map page carries them.
            foreach (CityController city in map.Get<GameObject>("mapPrefab").GetComponentsInChildren<CityController>(true))
            {
                // A city's settlers and name show on its own panel, opened by a click.
                Transform panel = city.Get<GameObject>("supportersBg").transform;
                city.Get<Text>("supportersValue").transform.SetParent(panel, false);
                city.Get<Text>("cityNameValue").transform.SetParent(panel, false);
            }
            AreasTravelHandler travel = window.GetComponentInChildren<AreasTravelHandler>(true);
            travel.Get<GameObject>("areaPrefab").AddComponent<AreaController>();
            // The close button hides the travel window.
            LabelledButton("CloseButton", travel.gameObject).onClick.AddListener(travel.GetComponent<GameObjectWindowHandler>().Hide);

            PopUpResetHandler reset = canvas.transform.Find("PopUps/ResetPopUp").GetComponent<PopUpResetHandler>();
            Button free = LabelledButton("ResetButton", reset.gameObject);
            Button gold = LabelledButton("GoldResetButton", reset.gameObject);
            free.onClick.AddListener(() => gameManager.RequestFreeReset());
            gold.onClick.AddListener(() => gameManager.RequestGoldReset());
            // The gold cost label rides on the gold reset button.
            reset.Get<Text>("resetGoldCostTxt").transform.SetParent(gold.transform, false);
            // simpleResetBtnT is the free reset button's transform.
            reset.Set("pionMan", pioneersMan).Set("resetBtnGo", free.gameObject).Set("goldResetBtnGo", gold.gameObject).Set("simpleResetBtnT", free.transform);
        }
    }
}
