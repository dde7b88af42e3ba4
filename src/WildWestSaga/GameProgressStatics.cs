using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using WildWestSaga.Businesses;

namespace WildWestSaga
{
    /// <summary>
    /// Header with static variables containing the progress of the player in the game.
    /// Dynamic variables are loaded from the GameManager and not from here!!!
    /// </summary>
    public class GameProgressStatics
    {
        #region Member Variables

        /// <summary>
        /// How many cities does each map have.
        /// </summary>
        public const int CITIES_PER_MAP=15;

        /// <summary>
        /// How many maps does each area has.
        /// </summary>
        public const int MAPS_PER_AREA = 4;

        /// <summary>
        /// The highest area reached by the player.
        /// </summary>
        public static ObscuredInt CurrentArea { get; private set; }

        /// <summary>
        /// The business ids of the highest area reached by the player.
        /// </summary>
        public static ObscuredInt[] ActiveBusinessIds { get; private set; }
        
        /// <summary>
        /// The list of all the businesses names.
        /// </summary>
        public static string[] BusinessesNames { get; private set; }

        /// <summary>
        /// The list of all the businesses info.
        /// </summary>
        public static AreaBusinesses[] AllAreaBusinesses { get; private set; }

        /// <summary>
        /// Index in current upgrade.
        /// </summary>
        public static int UpgradeTypeIndex = 0;

        #endregion Member Variables

        #region Generic Gets

        /// <summary>
        /// Gets the cost in gold of resetting the game at a specific city.
        /// </summary>
        /// <param name="targetCityIndex">The city when the player wants to reset.</param>
        /// <returns>The required amount of gold to reset at that point.</returns>
        public static int GetGoldCostOfReset(int targetCityIndex)
        {
            // Rounds 6·ln(10·city+1) to a whole number, then scales it by 100. Example: city 0
            // gives ln 1 = 0, so 0 gold; city 5 gives 6·ln 51 ≈ 23.59, rounded to 24, so 2400
            // gold.
            return (int)(Math.Round(6f * Math.Log(10f * (targetCityIndex) + 1f), MidpointRounding.AwayFromZero) * 100);
        }

        #endregion Generic Gets

        #region Static Initialisation

        /// <summary>
        /// Registers the new businesses names.
        /// </summary>
        /// <param name="newBusinessNames">The new business names to register.</param>
        public static void RegisterBusinessNames(string[] newBusinessNames)
        {
            // The array is stored as given, not copied, so later changes by the caller show
            // through here.
            BusinessesNames = newBusinessNames;
        }

        /// <summary>
        /// Registers each of the businesses info.
        /// </summary>
        /// <param name="newAreaBusinesses">The new array with the businesses info.</param>
        public static void RegisterAllAreaBusinesses(AreaBusinesses[] newAreaBusinesses)
        {
            AllAreaBusinesses = newAreaBusinesses;
        }

        /// <summary>
        /// Changes the area and the businesses active in this new area.
        /// </summary>
        /// <param name="newArea">New area index.</param>
        /// <param name="newActiveBusinessIds">New Businesses active.</param>
        public static void ChangeAreaData(int newArea, int[] newActiveBusinessIds)
        {
            CurrentArea = newArea;
            // Copies into a new array, so the caller's array can change afterwards without
            // touching the stored ids. A null array throws here after CurrentArea has already been
            // updated.
            ActiveBusinessIds = new ObscuredInt[newActiveBusinessIds.Length];
            for (int i = 0; i < ActiveBusinessIds.Length; i++)
            {
                ActiveBusinessIds[i] = newActiveBusinessIds[i];
            }
        }

        #endregion Static Initialisation

        #region Static Progress Handling

        /// <summary>
        /// Gets the map index given the specific city index.
        /// </summary>
        /// <param name="cityIndex">City to get the map from it.</param>
        /// <returns>Index of the map that contains the city.</returns>
        public static int GetMapIndex(int cityIndex)
        {
            // Integer division. Example: cities 0 to 14 are map 0, and city 15 starts map 1.
            return cityIndex / CITIES_PER_MAP;
        }

        /// <summary>
        /// Gets the city index actually in the map.
        /// </summary>
        /// <param name="cityIndex">The city whose index in the current map is looked for.</param>
        /// <returns>The actual index of the city in the map.</returns>
        public static int GetCityIndexInMap(int cityIndex)
        {
            // The same value as cityIndex % CITIES_PER_MAP for non-negative input. Example: city
            // 17 gives 17 - 15 = 2.
            return cityIndex - (GetMapIndex(cityIndex) * CITIES_PER_MAP);
        }

        /// <summary>
        /// Gets the city index actually in the area.
        /// </summary>
        /// <param name="cityIndex">The city whose index in the current area is looked for.</param>
        /// <returns>The actual index of the city in the area.</returns>
        public static int GetCityIndexInArea(int cityIndex)
        {
            // Each area holds 15 × 4 = 60 cities. Example: city 61 is in area 1, at index 1 within
            // that area.
            return cityIndex - (GetAreaIndex(cityIndex) * CITIES_PER_MAP * MAPS_PER_AREA);
        }

        /// <summary>
        /// Gets the area index given the specific city index.
        /// </summary>
        /// <param name="cityIndex">City to get the map from it.</param>
        /// <returns>Index of the area that contains the city.</returns>
        public static int GetAreaIndex(int cityIndex)
        {
            // Example: city 61 is map 4, and 4 / 4 gives area 1.
            return (GetMapIndex(cityIndex) / MAPS_PER_AREA);
        }
        #endregion Static Progress Handling

        #region Businesses Info

        /// <summary>
        /// Get a list of all the areas that this business is actually available.
        /// </summary>
        /// <param name="businessId">Business questioned.</param>
        /// <returns>A list with all the areas of the game that the business is available.</returns>
        public static List<int> GetAreasOfABusiness(int businessId)
        {
            // AllAreaBusinesses must be registered before this call, otherwise it throws. Capacity
            // is one entry per area, the most that can be added.
            List<int> allAreasOfTheBusiness = new List<int>(AllAreaBusinesses.Length);

			for (int i = 0; i < AllAreaBusinesses.Length; ++i)
            {
				for (int j = 0; j < AllAreaBusinesses[i].BusinessesIds.Length; ++j)
                {
                    if (businessId == AllAreaBusinesses[i].BusinessesIds[j])
                    {
                        allAreasOfTheBusiness.Add(i);
                        // Stops after the first match, so an area is listed only once even if the
                        // id repeats inside it.
                        break;
                    }
                }
            }

            return allAreasOfTheBusiness;
		}

        #endregion Businesses Info
    }
}
