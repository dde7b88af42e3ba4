/*
 * Manages the map's city controllers. Initialise gives each controller its index and click
 * handler. ShowCitiesPosition fills every city from GameDataHandler and from the map's slice of
 * the supporters array, at 15 cities per map. currentCityIndex counts the leading cities that have
 * supporters. A click on that city raises HideWindowEvent. A click on any other city hides the
 * other cities' supporters and raises the clicked one in the sibling order.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using WildWestSaga.SaveLoadData;

namespace WildWestSaga.Map
{
    public class CitiesHandler : MonoBehaviour
    {
        public delegate void Action();
        public event Action HideWindowEvent;
        [SerializeField] private CityController[] cities;
        [Tooltip("Reference to clouds [left, right]")]
        [SerializeField] private GameObject[] clouds;
        
        private int currentCityIndex;

        public void Initialise()
        {
            for (byte i = 0; i < cities.Length; i++)
            {
                cities[i].Initialise();
                cities[i].RegisterCityIndex(i);
                cities[i].ClickedEvent += onClicked;
            }
        }

        private void onClicked(byte cityIndex)
        {
            // currentCityIndex is a count, so it equals the index of the first city without
            // supporters. With two supported cities, city 2 is the current one.
            if (cityIndex == currentCityIndex)
            {
                if(HideWindowEvent != null)
                    HideWindowEvent();
                
                return;
            }

            for (byte i = 0; i < cities.Length; i++)
            {
                if (i == cityIndex)
                    continue;

                cities[i].HideSupporters();
            }

            // The clicked city moves to third-from-last among its siblings, so it draws above
            // earlier siblings while the last two children stay on top.
            cities[cityIndex].transform.SetSiblingIndex(cities[cityIndex].transform.parent.childCount - 3);
        }

        public void ShowCitiesPosition(int mapIndex, ObscuredDouble[] citiesSupporters)
        {
            currentCityIndex = 0;
            // Map 2 starts at entry 30 of the supporters array.
            int citiesStart = mapIndex * 15;

            // Counting stops at the first city with no supporters or at the end of the array. For
            // the values 5, 3, 0, 7 the count is 2.
            for (int i = 0; i < 15 && citiesStart + i < citiesSupporters.Length; i++)
            {
                if (citiesSupporters[citiesStart + i] > 0)
                {
                    currentCityIndex++;
                }
                else break;
            }

            for (int i = 0; i < cities.Length; i++)
            {
                int targetCityIndex = mapIndex * 15 + i;
                cities[i].UpdateCityInfo(GameDataHandler.Instance.GetCityInfo(mapIndex, i)
                    , citiesSupporters.Length > targetCityIndex ? citiesSupporters[targetCityIndex] : 0
                    , currentCityIndex);
                cities[i].HideSupporters();
            }
        }

        public void ShowCloud(int cloudIndex, bool show)
        {
            // Index 0 is the left cloud and index 1 the right.
            clouds[cloudIndex].SetActive(show);
        }
    }
}
