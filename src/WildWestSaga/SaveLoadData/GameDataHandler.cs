/*
 * Holds the game's static content (map image paths, a per-map grid of city records, the card
 * catalogue and news items) in one lazily created shared instance, stored as a single JSON string
 * under the "gamedata" key of ObscuredPrefs. Construction runs load, which restores each part from
 * that JSON or falls back to built-in offline defaults, and on a first run saves those defaults
 * straight away. Server data later arrives as Json.NET tokens through SetCardPaths, SetMapNames,
 * SetMapNCities and SetCities, which replace the cards or grow the Cities grid and write map rows
 * in place. Loaded and the OnLoadedChanged event tell listeners the data is usable, and the event
 * can fire more than once. None of the update methods save on their own, so callers must call
 * SaveState to persist changes.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using WildWestSaga.Cards;
using WildWestSaga.Map;
using WildWestSaga.Pioneers;
using WildWestSaga.Profile;
using UnityEngine;

namespace WildWestSaga.SaveLoadData
{
	/// <summary>
	/// A plain class rather than a Unity component, so Instance creates it with new and it lives as
	/// long as the static reference.
	/// </summary>
	public class GameDataHandler
	{
		/// <summary>
		/// Backing store for Instance; it stays null until the first access, which also triggers
		/// the full load from prefs.
		/// </summary>
		private static GameDataHandler instance;
		public static GameDataHandler Instance {
			get {
				// The first read constructs the handler, so the first caller pays for parsing the
				// saved JSON or building the offline defaults.
				if (instance == null)
				{
					instance = new GameDataHandler();
				}
				return instance;
			}
		}
		/// <summary>
		/// A callback with no parameters used by OnLoadedChanged; listeners read the data they need
		/// from Instance rather than from arguments.
		/// </summary>
		public delegate void LoadedAction();

		/// <summary>
		/// Raised by setLoaded. No handler can be attached while the constructor runs, so the first
		/// notification a listener can receive comes from a later SetMapNames or SetMapNCities
		/// call.
		/// </summary>
		public event LoadedAction OnLoadedChanged;

		/// <summary>
		/// Set to true at the end of load and never reset afterwards, so it is already true by the
		/// time Instance returns.
		/// </summary>
		public bool Loaded { get; private set; }
		/// <summary>
		/// Image paths per map, indexed by zero-based map index (the server map id minus one). Its
		/// length is what GetMapsLength reports, and it may differ from the row count of Cities.
		/// </summary>
		public string[] MapPaths { get; private set; }
		/// <summary>
		/// Grid indexed [map, city within map]. The second dimension is CITIES_PER_MAP, except for
		/// the offline default, which is built from a 15-column initialiser. Slots not yet filled
		/// hold the element type's default value.
		/// </summary>
		public CityInfo[,] Cities { get; private set; }

		[Tooltip("Contains offline data for the cities.")]
		[SerializeField] private CityPioneersList offlineData;
		/// <summary>
		/// Card catalogue keyed by card id. In the offline data and the SetCardPaths data, each key
		/// equals the id inside its description. SetCardPaths replaces it as a whole rather than
		/// merging.
		/// </summary>
		public Dictionary<int, CardDescription> CardInfos;
        /// <summary>
        /// Never null after load, because a missing saved entry gives an empty array. Nothing in
        /// this class writes it after load.
        /// </summary>
        public NewsContent[] News;

        /// <summary>
        /// Loaded is cleared before load, which sets it again when it finishes. Any exception while
        /// parsing saved data leaves the constructor and the first Instance access, and the
        /// instance field stays null, so the next access tries again.
        /// </summary>
        public GameDataHandler()
		{
			Loaded = false;
			load();
		}

		/// <summary>
		/// Sets the flag before raising the event so that handlers which check Loaded see true.
		/// </summary>
		private void setLoaded()
		{
			Loaded = true;

			// The null check is needed because invoking an event with no subscribers would throw a
			// NullReferenceException.
			if(OnLoadedChanged != null)
			{
				OnLoadedChanged();
			}
		}

		/// <summary>
		/// Copies the dictionary keys into a new array in the dictionary's enumeration order, which
		/// is not guaranteed to be ascending id order. An empty catalogue gives an empty array.
		/// </summary>
		public int[] GetCardIds()
		{
			int[] ids = new int[CardInfos.Count];

			int i = 0;

			foreach(KeyValuePair<int, CardDescription> item in CardInfos)
			{
				ids[i++] = item.Key;
			}

			return ids;
		}

		/// <summary>
		/// Filters by the quality that CardsBoostManager reports for each description's own id, not
		/// for the dictionary key. The list starts with capacity for the whole catalogue, so it
		/// never reallocates. Unlike GetCardsByQualityType, this does not exclude triple cards.
		/// </summary>
		public List<int> GetCardIds(CardQualityType q)
		{
			List<int> ids = new List<int>(CardInfos.Count);

			foreach (KeyValuePair<int, CardDescription> item in CardInfos)
			{
                CardQualityType type = CardsBoostManager.GetCardQualityType(item.Value.id);

                if ( type== q)
				{
					ids.Add(item.Key);
				}
			}

			return ids;
		}

		/// <summary>
		/// Replaces the whole catalogue with the cards in a JSON array, deserialising each element
		/// into a CardDescription keyed by its "id" field. Round-tripping through ToString parses a
		/// new JArray, so a token that is not an array throws. Two elements with the same id make
		/// Dictionary.Add throw and leave CardInfos partly filled. Neither saves nor raises
		/// OnLoadedChanged.
		/// </summary>
		public void SetCardPaths(JToken newCards)
		{
			JArray jcards = JArray.Parse(newCards.ToString());
			CardInfos = new Dictionary<int, CardDescription>(jcards.Count);

			foreach (JToken jcard in jcards)
			{
				CardInfos.Add(jcard["id"].ToObject<int>(), jcard.ToObject<CardDescription>());
			}
		}

		/// <summary>
		/// Sorts every catalogue id into five lists in one pass. Triple cards are decided first and
		/// go only to tripleIds, whatever their quality. The rest map Master to wood, Plain to
		/// bronze, Special to silver and Unique to gold; an id with any other quality lands in no
		/// list. Each list starts with capacity for the full id count.
		/// </summary>
		public void GetCardsByQualityType(out List<int> woodIds, out List<int> bronzeIds, out List<int> silverIds, out List<int> goldIds, out List<int> tripleIds)
		{
			int[] ids = GetCardIds();
			woodIds = new List<int>(ids.Length);
			bronzeIds = new List<int>(ids.Length);
			silverIds = new List<int>(ids.Length);
			goldIds = new List<int>(ids.Length);
			tripleIds = new List<int>(ids.Length);

			for (short i = 0; i < ids.Length; i++)
			{
				// This is checked before quality, so a triple card never also appears in a quality
				// list.
				if (CardsBoostManager.IsTripleCard(ids[i]))
				{
					tripleIds.Add(ids[i]);
				}
				else
				{
					switch (CardsBoostManager.GetCardQualityType(ids[i]))
					{
						case CardQualityType.Master:
							woodIds.Add(ids[i]);
							break;
						case CardQualityType.Plain:
							bronzeIds.Add(ids[i]);
							break;
						case CardQualityType.Special:
							silverIds.Add(ids[i]);
							break;
						case CardQualityType.Unique:
							goldIds.Add(ids[i]);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Plain array access: it throws IndexOutOfRangeException when either index is outside the
		/// grid, and returns an unfilled slot as it is.
		/// </summary>
		public CityInfo GetCityInfo(int mapIndex, int cityIndex)
		{
			return Cities[mapIndex, cityIndex];
		}

		/// <summary>
		/// Seeds cities from a flat list, but only when that list has more entries than the grid
		/// has slots (Cities.Length counts maps times CITIES_PER_MAP); otherwise it does nothing.
		/// Each slot it reaches must already hold a CityInfo, because SetInitialData is called on
		/// the existing entry rather than creating a new one.
		/// </summary>
		public void InitialiseFromCityPioneersList(CityPioneersList newData)
		{
			if (Cities.Length < newData.Cities.Length)
			{
				// Grows the map count to fit the flat list, rounding up in blocks of 15: 20
				// entries give CeilToInt(1.33) = 2 maps, 30 give 2, and 31 give 3. createCities
				// never shrinks the grid, so this can only add rows.
				createCities(Mathf.CeilToInt(newData.Cities.Length / 15f));

				int i = 0, j = 0;

				for (int k = 0; k < newData.Cities.Length; k++)
				{
					// Flat position k becomes [k / CITIES_PER_MAP, k % CITIES_PER_MAP]; with 15
					// cities per map, k = 17 goes to map 1, city 2.
					i = k / GameProgressStatics.CITIES_PER_MAP;
					j = k % GameProgressStatics.CITIES_PER_MAP;

					Cities[i, j].SetInitialData(newData.Cities[k].SupportersPercentage, newData.Cities[k].TargetPioneersMultiplier);
				}
			}
		}

		/// <summary>
		/// Ensures the grid has at least newMapsLength map rows. A grid that is too short is
		/// replaced by a larger one: old rows are copied across and new rows are left unfilled. For
		/// example, growing from 1 to 3 maps keeps row 0 and leaves rows 1 and 2 empty. A grid that
		/// is already long enough is left alone. Only the first allocation, while Cities is still
		/// null, calls setLoaded.
		/// </summary>
		private void createCities(int newMapsLength)
		{
			if (Cities != null)
			{
				if (Cities.GetLength(0) < newMapsLength)
				{
					CityInfo[,] newCities = new CityInfo[newMapsLength, GameProgressStatics.CITIES_PER_MAP];

					// Bounded by both lengths, so copying stops at the old row count.
					for (int i = 0; i < newMapsLength && i < Cities.GetLength(0); i++)
					{
						for (int j = 0; j < GameProgressStatics.CITIES_PER_MAP; j++)
						{
							newCities[i, j] = Cities[i, j];
						}
					}

					// Swaps in the new array reference; anyone still holding the old array from
					// the Cities getter keeps the old, shorter grid.
					Cities = newCities;
				}
			}
			else
			{
				Cities = new CityInfo[newMapsLength, GameProgressStatics.CITIES_PER_MAP];
				setLoaded();
			}
		}

		/// <summary>
		/// Expects a map object with a one-based "id" and a "cities" object; subtracting one gives
		/// the row index used by Cities and MapPaths. A missing field throws, and so does an id of
		/// 0, because it gives row -1.
		/// </summary>
		public void SetCities(JToken newCities)
		{
			setMapCities(newCities["id"].ToObject<int>() - 1, newCities["cities"]);
		}

		/// <summary>
		/// Replaces the map list from a server array. The path array is resized to the number of
		/// maps and the grid grows to match. Each map's image path and cities are then written in
		/// turn, followed by a single setLoaded. Rows are placed by each map's id, not by array
		/// position, so an id beyond the array length grows Cities past MapPaths.Length.
		/// </summary>
		public void SetMapNames(JToken[] newMaps)
		{
			MapPaths = new string[newMaps.Length];
			createCities(MapPaths.Length);

			for (int i = 0; i < newMaps.Length; i++)
			{
				// The path is written by array position i, while its cities go to row id - 1. The
				// two match only when the array is ordered by id starting at 1.
				MapPaths[i] = newMaps[i]["img"].ToObject<string>();
				SetCities(newMaps[i]);
			}

			setLoaded();
		}

		/// <summary>
		/// Updates one map in place. MapPaths is not resized, so the map's id must not exceed the
		/// current path count, or the first assignment throws. Cities stays large enough because
		/// setMapCities sizes it to at least the path count.
		/// </summary>
		public void SetMapNCities(JToken newMap)
		{
			MapPaths[newMap["id"].ToObject<int>() - 1] = newMap["img"].ToObject<string>();
			SetCities(newMap);
			setLoaded();
		}

		/// <summary>
		/// Writes one map's row from a JSON object whose keys are global one-based city numbers.
		/// The grid is first grown to cover both this row and every known map path. Listed cities
		/// are replaced with new objects, and cities missing from the object keep their previous
		/// values.
		/// </summary>
		private void setMapCities(int mapIndex, JToken newCities)
		{
			int mapsLength = Math.Max(mapIndex + 1, MapPaths.Length);
			createCities(mapsLength);

			// The token is parsed again from its text, so it must be a JSON object; an array or a
			// plain value throws here.
			JObject cities = JObject.Parse(newCities.ToString());

			foreach (KeyValuePair<string, JToken> item in cities)
			{
				CityInfo city = item.Value.ToObject<CityInfo>();
				// Turns the global city number into a column: with 15 cities per map, key "17" on
				// map index 1 gives 17 - 15 - 1 = 1. A key that is not a number makes int.Parse
				// throw, and a key outside this map's range gives a column outside the grid.
				Cities[mapIndex, int.Parse(item.Key) - GameProgressStatics.CITIES_PER_MAP * mapIndex - 1] = city;
			}
		}

		/// <summary>
		/// Json.NET serialises the public properties and fields. The stored text therefore has
		/// top-level MapPaths, Cities, CardInfos and News keys, which load reads back, plus Loaded,
		/// which load ignores. The two-dimensional Cities array is written as nested arrays, one
		/// per map row.
		/// </summary>
		private string toJsonStr()
		{
			return JsonConvert.SerializeObject(this);
		}
		/// <summary>
		/// Restores state from the saved JSON if it exists; otherwise it builds offline defaults
		/// and saves them at once, so the next start takes the first branch. In the restore branch
		/// each section falls back on its own, so a save with cards but no cities gets the offline
		/// cities and the saved cards. Both branches end with setLoaded.
		/// </summary>
		private void load()
		{
			if (ObscuredPrefs.HasKey("gamedata"))
			{
				string text = ObscuredPrefs.GetString("gamedata");
				// Malformed saved text throws here and stops construction.
				JObject gamedata = JObject.Parse(text);

				if (gamedata["MapPaths"] != null)
				{
					MapPaths = JsonConvert.DeserializeObject<string[]>(gamedata["MapPaths"].ToString());
				}
				else
				{
					// One default map path, matching the single offline city row.
					MapPaths = new string[1] { "Images/Maps/001.png" };
				}

                if (gamedata["Cities"] != null)
                {
                    // Reads the nested arrays written by toJsonStr: one child per map, each
                    // holding that map's cities in column order.
                    JToken[] mapCities = gamedata["Cities"].Children().ToArray();
                    // The column count is fixed at CITIES_PER_MAP whatever the saved data holds. A
                    // saved row with more entries than that throws, and shorter rows leave the
                    // trailing slots unfilled.
                    Cities = new CityInfo[mapCities.Length, GameProgressStatics.CITIES_PER_MAP];

                    for (int i = 0; i < mapCities.Length; i++)
                    {
                        JToken[] cities = mapCities[i].Children().ToArray();

                        for (int j = 0; j < cities.Length; j++)
                        {
                            Cities[i, j] = cities[j].ToObject<CityInfo>();
						}
                    }
                }
                else
                {
                    initialiseOfflineCities();
                }

				if (gamedata["CardInfos"] != null)
				{
					// Json.NET turns the object's string property names back into int keys.
					CardInfos = JsonConvert.DeserializeObject<Dictionary<int, CardDescription>>(gamedata["CardInfos"].ToString());
				}
				else
				{
					initialiseOfflineCards();
				}

				if (gamedata["News"] != null)
				{
					JToken[] news = gamedata["News"].Children().ToArray();
					News = new NewsContent[news.Length];

					for (int i = 0; i < News.Length; i++)
					{
						News[i] = news[i].ToObject<NewsContent>();
					}
				}
				else
				{
					// An empty array, not null, so callers can loop over News without a null
					// check.
					News = new NewsContent[0];
				}
            }
            else
            {
                // First-run defaults: one map path, no news, and the offline city row and card
                // catalogue.
                MapPaths = new string[1] { "Images/Maps/001.png" };
				News = new NewsContent[0];
                initialiseOfflineCities();
				initialiseOfflineCards();
				// Saves the defaults before setLoaded, so a restart reads them back instead of
				// building them again.
				SaveState();
            }

			setLoaded();
		}


		/// <summary>
		/// Builds a one-map grid of fifteen cities from fixed constructor arguments, so the column
		/// count here comes from the initialiser, not from CITIES_PER_MAP.
		/// </summary>
		private void initialiseOfflineCities()
		{
			Cities = new CityInfo[,] {
				{
					new CityInfo(778,115,1,0.1f,500,"city"),
					new CityInfo(599,132,1,0.1f,6,"city"),
					new CityInfo(521,249,1,0.1f,7,"city"),
					new CityInfo(209,259,1,0.1f,8,"city"),
					new CityInfo(260,168,1,0.1f,9,"city"),
					new CityInfo(419,115,2,0.5f,10,"city"),
					new CityInfo(266,20,1,0.1f,7,"city"),
					new CityInfo(29,-59,1,0.1f,8,"city"),
					new CityInfo(125,-229,1,0.1f,9,"city"),
					new CityInfo(0,-357,1,0.1f,10,"city"),
					new CityInfo(-208,-340,1,0.1f,11,"city"),
					new CityInfo(-325,-191,2,0.5f,15,"city"),
					new CityInfo(-357,17,1,0.1f,8,"city"),
					new CityInfo(-590,7,1,0.1f,9,"city"),
					new CityInfo(-714,133,1,0.1f,10,"city"),
				}
			};
		}

		/// <summary>
		/// Builds the built-in catalogue from scratch and replaces any existing dictionary. The ids
		/// are not contiguous: the blocks run 17–32, 41–72, 89–104, 129–144 and 161–168, then
		/// 169–378, 298 cards in all. Each key matches the id passed to its description, so lookups
		/// by key and by id agree.
		/// </summary>
		private void initialiseOfflineCards()
		{
			CardInfos = new Dictionary<int, CardDescription>();
			CardInfos.Add(17, new CardDescription(17, "Famous Customers", "Images/Cards/017.jpg"));
			CardInfos.Add(18, new CardDescription(18, "Easy On The Starch", "Images/Cards/018.jpg"));
			CardInfos.Add(19, new CardDescription(19, "Direct Service", "Images/Cards/019.jpg"));
			CardInfos.Add(20, new CardDescription(20, "Wash House Rivalry", "Images/Cards/020.jpg"));
			CardInfos.Add(21, new CardDescription(21, "Follow Your Dreams", "Images/Cards/021.jpg"));
			CardInfos.Add(22, new CardDescription(22, "Mobile Business", "Images/Cards/022.jpg"));
			CardInfos.Add(23, new CardDescription(23, "Washing Evolution", "Images/Cards/023.jpg"));
			CardInfos.Add(24, new CardDescription(24, "Flourishing Business", "Images/Cards/024.jpg"));
			CardInfos.Add(25, new CardDescription(25, "I Can Be Fearsome Too", "Images/Cards/025.jpg"));
			CardInfos.Add(26, new CardDescription(26, "You Gotta Pay For That", "Images/Cards/026.jpg"));
			CardInfos.Add(27, new CardDescription(27, "Play Along The Robbery", "Images/Cards/027.jpg"));
			CardInfos.Add(28, new CardDescription(28, "Questionable Quality", "Images/Cards/028.jpg"));
			CardInfos.Add(29, new CardDescription(29, "Open For Business", "Images/Cards/029.jpg"));
			CardInfos.Add(30, new CardDescription(30, "Work Accidents", "Images/Cards/030.jpg"));
			CardInfos.Add(31, new CardDescription(31, "Off To A New Boom Town", "Images/Cards/031.jpg"));
			CardInfos.Add(32, new CardDescription(32, "All Customers Are Welcome", "Images/Cards/032.jpg"));
			// Ids 33 to 40 are skipped; the next block starts at 41.
			CardInfos.Add(41, new CardDescription(41, "Debauchery Perfume", "Images/Cards/041.jpg"));
			CardInfos.Add(42, new CardDescription(42, "Improvised Weapon", "Images/Cards/042.jpg"));
			CardInfos.Add(43, new CardDescription(43, "Spittoon Contest", "Images/Cards/043.jpg"));
			CardInfos.Add(44, new CardDescription(44, "With A Dash Of Cherry", "Images/Cards/044.jpg"));
			CardInfos.Add(45, new CardDescription(45, "The Dry Crusader", "Images/Cards/045.jpg"));
			CardInfos.Add(46, new CardDescription(46, "Dance, Tenderfoot, Dance", "Images/Cards/046.jpg"));
			CardInfos.Add(47, new CardDescription(47, "The Morning After", "Images/Cards/047.jpg"));
			CardInfos.Add(48, new CardDescription(48, "Too Drunk To Judge", "Images/Cards/048.jpg"));
			CardInfos.Add(49, new CardDescription(49, "Master Classes", "Images/Cards/049.jpg"));
			CardInfos.Add(50, new CardDescription(50, "The Meeting Point", "Images/Cards/050.jpg"));
			CardInfos.Add(51, new CardDescription(51, "Pass The Craft On", "Images/Cards/051.jpg"));
			CardInfos.Add(52, new CardDescription(52, "Stubborn Customers", "Images/Cards/052.jpg"));
			CardInfos.Add(53, new CardDescription(53, "Don't Drink At Work", "Images/Cards/053.jpg"));
			CardInfos.Add(54, new CardDescription(54, "Diverse Role", "Images/Cards/054.jpg"));
			CardInfos.Add(55, new CardDescription(55, "Howdy To The Handyman", "Images/Cards/055.jpg"));
			CardInfos.Add(56, new CardDescription(56, "The Davenport Charm", "Images/Cards/056.jpg"));
			CardInfos.Add(57, new CardDescription(57, "More Customer Attraction", "Images/Cards/057.jpg"));
			CardInfos.Add(58, new CardDescription(58, "The Annual Bath", "Images/Cards/058.jpg"));
			CardInfos.Add(59, new CardDescription(59, "Breakfast Time", "Images/Cards/059.jpg"));
			CardInfos.Add(60, new CardDescription(60, "Rules Are Rules", "Images/Cards/060.jpg"));
			CardInfos.Add(61, new CardDescription(61, "Room With A View", "Images/Cards/061.jpg"));
			CardInfos.Add(62, new CardDescription(62, "S’more Room, Please", "Images/Cards/062.jpg"));
			CardInfos.Add(63, new CardDescription(63, "Frequent Cancellations", "Images/Cards/063.jpg"));
			CardInfos.Add(64, new CardDescription(64, "Outdoor Parking", "Images/Cards/064.jpg"));
			CardInfos.Add(65, new CardDescription(65, "Customer Attraction", "Images/Cards/065.jpg"));
			CardInfos.Add(66, new CardDescription(66, "Low-Budget Events", "Images/Cards/066.jpg"));
			CardInfos.Add(67, new CardDescription(67, "Customer Hunting", "Images/Cards/067.jpg"));
			CardInfos.Add(68, new CardDescription(68, "Booming Business", "Images/Cards/068.jpg"));
			CardInfos.Add(69, new CardDescription(69, "Double Duty", "Images/Cards/069.jpg"));
			CardInfos.Add(70, new CardDescription(70, "Customer Compensation", "Images/Cards/070.jpg"));
			CardInfos.Add(71, new CardDescription(71, "Customized Condolences", "Images/Cards/071.jpg"));
			CardInfos.Add(72, new CardDescription(72, "Let’s Do Business", "Images/Cards/072.jpg"));
			// Ids 73 to 88 are skipped; this block starts at 89.
			CardInfos.Add(89, new CardDescription(89, "Two Birds With One Stone", "Images/Cards/089.jpg"));
			CardInfos.Add(90, new CardDescription(90, "Bottled Gunfighter Talent", "Images/Cards/090.jpg"));
			CardInfos.Add(91, new CardDescription(91, "Low Level Arrest", "Images/Cards/091.jpg"));
			CardInfos.Add(92, new CardDescription(92, "Midnight Blues", "Images/Cards/092.jpg"));
			CardInfos.Add(93, new CardDescription(93, "Mind The Quick Draw", "Images/Cards/093.jpg"));
			CardInfos.Add(94, new CardDescription(94, "Jailbreak Commotion", "Images/Cards/094.jpg"));
			CardInfos.Add(95, new CardDescription(95, "The Good Poncho", "Images/Cards/095.jpg"));
			CardInfos.Add(96, new CardDescription(96, "Change of Career", "Images/Cards/096.jpg"));
			CardInfos.Add(97, new CardDescription(97, "No Drinkin', No Swearin’", "Images/Cards/097.jpg"));
			CardInfos.Add(98, new CardDescription(98, "Just Burly and Athletic", "Images/Cards/098.jpg"));
			CardInfos.Add(99, new CardDescription(99, "Orphan Birth Certificate", "Images/Cards/099.jpg"));
			CardInfos.Add(100, new CardDescription(100, "Buffalo Was Just A Poser", "Images/Cards/100.jpg"));
			CardInfos.Add(101, new CardDescription(101, "Pimp My Saddle", "Images/Cards/101.jpg"));
			CardInfos.Add(102, new CardDescription(102, "Epic Horse Hop", "Images/Cards/102.jpg"));
			CardInfos.Add(103, new CardDescription(103, "Faster Than The Rest", "Images/Cards/103.jpg"));
			CardInfos.Add(104, new CardDescription(104, "Lincoln’s Ride", "Images/Cards/104.jpg"));
			// Ids 105 to 128 are skipped; this block starts at 129.
			CardInfos.Add(129, new CardDescription(129, "The Poker Alice Charm", "Images/Cards/129.jpg"));
			CardInfos.Add(130, new CardDescription(130, "Friends In Need", "Images/Cards/130.jpg"));
			CardInfos.Add(131, new CardDescription(131, "Watch Your Back", "Images/Cards/131.jpg"));
			CardInfos.Add(132, new CardDescription(132, "Tea Corner For The Ladies", "Images/Cards/132.jpg"));
			CardInfos.Add(133, new CardDescription(133, "Very Little Left To Luck", "Images/Cards/133.jpg"));
			CardInfos.Add(134, new CardDescription(134, "The One-Armed Bandit", "Images/Cards/134.jpg"));
			CardInfos.Add(135, new CardDescription(135, "It's Just A Downswing", "Images/Cards/135.jpg"));
			CardInfos.Add(136, new CardDescription(136, "Don't Push Your Luck", "Images/Cards/136.jpg"));
			CardInfos.Add(137, new CardDescription(137, "The Smooth Criminal Gang", "Images/Cards/137.jpg"));
			CardInfos.Add(138, new CardDescription(138, "Amateur Business", "Images/Cards/138.jpg"));
			CardInfos.Add(139, new CardDescription(139, "Deposit At your Own Risk", "Images/Cards/139.jpg"));
			CardInfos.Add(140, new CardDescription(140, "Daddy Was A Bank Robber", "Images/Cards/140.jpg"));
			CardInfos.Add(141, new CardDescription(141, "Mission Impossible", "Images/Cards/141.jpg"));
			CardInfos.Add(142, new CardDescription(142, "The House Always Wins", "Images/Cards/142.jpg"));
			CardInfos.Add(143, new CardDescription(143, "Step Into The Future", "Images/Cards/143.jpg"));
			CardInfos.Add(144, new CardDescription(144, "The Private Eye", "Images/Cards/144.jpg"));
			// Ids 145 to 160 are skipped; this block of eight runs 161 to 168 with numbered names.
			CardInfos.Add(161, new CardDescription(161, "All Businesses 1", "Images/Cards/161.jpg"));
			CardInfos.Add(162, new CardDescription(162, "All Businesses 2", "Images/Cards/162.jpg"));
			CardInfos.Add(163, new CardDescription(163, "All Businesses 3", "Images/Cards/163.jpg"));
			CardInfos.Add(164, new CardDescription(164, "All Businesses 4", "Images/Cards/164.jpg"));
			CardInfos.Add(165, new CardDescription(165, "All Businesses 5", "Images/Cards/165.jpg"));
			CardInfos.Add(166, new CardDescription(166, "All Businesses 6", "Images/Cards/166.jpg"));
			CardInfos.Add(167, new CardDescription(167, "All Businesses 7", "Images/Cards/167.jpg"));
			CardInfos.Add(168, new CardDescription(168, "All Businesses 8", "Images/Cards/168.jpg"));
			// From here to 378, every entry uses the same image path and only the id and numbered
			// name change, so code that must tell these cards apart has to use the id.
			CardInfos.Add(169, new CardDescription(169, "Triple 1", "Images/Cards/169.jpg"));
			CardInfos.Add(170, new CardDescription(170, "Triple 2", "Images/Cards/169.jpg"));
			CardInfos.Add(171, new CardDescription(171, "Triple 3", "Images/Cards/169.jpg"));
			CardInfos.Add(172, new CardDescription(172, "Triple 4", "Images/Cards/169.jpg"));
			CardInfos.Add(173, new CardDescription(173, "Triple 5", "Images/Cards/169.jpg"));
			CardInfos.Add(174, new CardDescription(174, "Triple 6", "Images/Cards/169.jpg"));
			CardInfos.Add(175, new CardDescription(175, "Triple 7", "Images/Cards/169.jpg"));
			CardInfos.Add(176, new CardDescription(176, "Triple 8", "Images/Cards/169.jpg"));
			CardInfos.Add(177, new CardDescription(177, "Triple 9", "Images/Cards/169.jpg"));
			CardInfos.Add(178, new CardDescription(178, "Triple 10", "Images/Cards/169.jpg"));
			CardInfos.Add(179, new CardDescription(179, "Triple 11", "Images/Cards/169.jpg"));
			CardInfos.Add(180, new CardDescription(180, "Triple 12", "Images/Cards/169.jpg"));
			CardInfos.Add(181, new CardDescription(181, "Triple 13", "Images/Cards/169.jpg"));
			CardInfos.Add(182, new CardDescription(182, "Triple 14", "Images/Cards/169.jpg"));
			CardInfos.Add(183, new CardDescription(183, "Triple 15", "Images/Cards/169.jpg"));
			CardInfos.Add(184, new CardDescription(184, "Triple 16", "Images/Cards/169.jpg"));
			CardInfos.Add(185, new CardDescription(185, "Triple 17", "Images/Cards/169.jpg"));
			CardInfos.Add(186, new CardDescription(186, "Triple 18", "Images/Cards/169.jpg"));
			CardInfos.Add(187, new CardDescription(187, "Triple 19", "Images/Cards/169.jpg"));
			CardInfos.Add(188, new CardDescription(188, "Triple 20", "Images/Cards/169.jpg"));
			CardInfos.Add(189, new CardDescription(189, "Triple 21", "Images/Cards/169.jpg"));
			CardInfos.Add(190, new CardDescription(190, "Triple 22", "Images/Cards/169.jpg"));
			CardInfos.Add(191, new CardDescription(191, "Triple 23", "Images/Cards/169.jpg"));
			CardInfos.Add(192, new CardDescription(192, "Triple 24", "Images/Cards/169.jpg"));
			CardInfos.Add(193, new CardDescription(193, "Triple 25", "Images/Cards/169.jpg"));
			CardInfos.Add(194, new CardDescription(194, "Triple 26", "Images/Cards/169.jpg"));
			CardInfos.Add(195, new CardDescription(195, "Triple 27", "Images/Cards/169.jpg"));
			CardInfos.Add(196, new CardDescription(196, "Triple 28", "Images/Cards/169.jpg"));
			CardInfos.Add(197, new CardDescription(197, "Triple 29", "Images/Cards/169.jpg"));
			CardInfos.Add(198, new CardDescription(198, "Triple 30", "Images/Cards/169.jpg"));
			CardInfos.Add(199, new CardDescription(199, "Triple 31", "Images/Cards/169.jpg"));
			CardInfos.Add(200, new CardDescription(200, "Triple 32", "Images/Cards/169.jpg"));
			CardInfos.Add(201, new CardDescription(201, "Triple 33", "Images/Cards/169.jpg"));
			CardInfos.Add(202, new CardDescription(202, "Triple 34", "Images/Cards/169.jpg"));
			CardInfos.Add(203, new CardDescription(203, "Triple 35", "Images/Cards/169.jpg"));
			CardInfos.Add(204, new CardDescription(204, "Triple 36", "Images/Cards/169.jpg"));
			CardInfos.Add(205, new CardDescription(205, "Triple 37", "Images/Cards/169.jpg"));
			CardInfos.Add(206, new CardDescription(206, "Triple 38", "Images/Cards/169.jpg"));
			CardInfos.Add(207, new CardDescription(207, "Triple 39", "Images/Cards/169.jpg"));
			CardInfos.Add(208, new CardDescription(208, "Triple 40", "Images/Cards/169.jpg"));
			CardInfos.Add(209, new CardDescription(209, "Triple 41", "Images/Cards/169.jpg"));
			CardInfos.Add(210, new CardDescription(210, "Triple 42", "Images/Cards/169.jpg"));
			CardInfos.Add(211, new CardDescription(211, "Triple 43", "Images/Cards/169.jpg"));
			CardInfos.Add(212, new CardDescription(212, "Triple 44", "Images/Cards/169.jpg"));
			CardInfos.Add(213, new CardDescription(213, "Triple 45", "Images/Cards/169.jpg"));
			CardInfos.Add(214, new CardDescription(214, "Triple 46", "Images/Cards/169.jpg"));
			CardInfos.Add(215, new CardDescription(215, "Triple 47", "Images/Cards/169.jpg"));
			CardInfos.Add(216, new CardDescription(216, "Triple 48", "Images/Cards/169.jpg"));
			CardInfos.Add(217, new CardDescription(217, "Triple 49", "Images/Cards/169.jpg"));
			CardInfos.Add(218, new CardDescription(218, "Triple 50", "Images/Cards/169.jpg"));
			CardInfos.Add(219, new CardDescription(219, "Triple 51", "Images/Cards/169.jpg"));
			CardInfos.Add(220, new CardDescription(220, "Triple 52", "Images/Cards/169.jpg"));
			CardInfos.Add(221, new CardDescription(221, "Triple 53", "Images/Cards/169.jpg"));
			CardInfos.Add(222, new CardDescription(222, "Triple 54", "Images/Cards/169.jpg"));
			CardInfos.Add(223, new CardDescription(223, "Triple 55", "Images/Cards/169.jpg"));
			CardInfos.Add(224, new CardDescription(224, "Triple 56", "Images/Cards/169.jpg"));
			CardInfos.Add(225, new CardDescription(225, "Triple 57", "Images/Cards/169.jpg"));
			CardInfos.Add(226, new CardDescription(226, "Triple 58", "Images/Cards/169.jpg"));
			CardInfos.Add(227, new CardDescription(227, "Triple 59", "Images/Cards/169.jpg"));
			CardInfos.Add(228, new CardDescription(228, "Triple 60", "Images/Cards/169.jpg"));
			CardInfos.Add(229, new CardDescription(229, "Triple 61", "Images/Cards/169.jpg"));
			CardInfos.Add(230, new CardDescription(230, "Triple 62", "Images/Cards/169.jpg"));
			CardInfos.Add(231, new CardDescription(231, "Triple 63", "Images/Cards/169.jpg"));
			CardInfos.Add(232, new CardDescription(232, "Triple 64", "Images/Cards/169.jpg"));
			CardInfos.Add(233, new CardDescription(233, "Triple 65", "Images/Cards/169.jpg"));
			CardInfos.Add(234, new CardDescription(234, "Triple 66", "Images/Cards/169.jpg"));
			CardInfos.Add(235, new CardDescription(235, "Triple 67", "Images/Cards/169.jpg"));
			CardInfos.Add(236, new CardDescription(236, "Triple 68", "Images/Cards/169.jpg"));
			CardInfos.Add(237, new CardDescription(237, "Triple 69", "Images/Cards/169.jpg"));
			CardInfos.Add(238, new CardDescription(238, "Triple 70", "Images/Cards/169.jpg"));
			CardInfos.Add(239, new CardDescription(239, "Triple 71", "Images/Cards/169.jpg"));
			CardInfos.Add(240, new CardDescription(240, "Triple 72", "Images/Cards/169.jpg"));
			CardInfos.Add(241, new CardDescription(241, "Triple 73", "Images/Cards/169.jpg"));
			CardInfos.Add(242, new CardDescription(242, "Triple 74", "Images/Cards/169.jpg"));
			CardInfos.Add(243, new CardDescription(243, "Triple 75", "Images/Cards/169.jpg"));
			CardInfos.Add(244, new CardDescription(244, "Triple 76", "Images/Cards/169.jpg"));
			CardInfos.Add(245, new CardDescription(245, "Triple 77", "Images/Cards/169.jpg"));
			CardInfos.Add(246, new CardDescription(246, "Triple 78", "Images/Cards/169.jpg"));
			CardInfos.Add(247, new CardDescription(247, "Triple 79", "Images/Cards/169.jpg"));
			CardInfos.Add(248, new CardDescription(248, "Triple 80", "Images/Cards/169.jpg"));
			CardInfos.Add(249, new CardDescription(249, "Triple 81", "Images/Cards/169.jpg"));
			CardInfos.Add(250, new CardDescription(250, "Triple 82", "Images/Cards/169.jpg"));
			CardInfos.Add(251, new CardDescription(251, "Triple 83", "Images/Cards/169.jpg"));
			CardInfos.Add(252, new CardDescription(252, "Triple 84", "Images/Cards/169.jpg"));
			CardInfos.Add(253, new CardDescription(253, "Triple 85", "Images/Cards/169.jpg"));
			CardInfos.Add(254, new CardDescription(254, "Triple 86", "Images/Cards/169.jpg"));
			CardInfos.Add(255, new CardDescription(255, "Triple 87", "Images/Cards/169.jpg"));
			CardInfos.Add(256, new CardDescription(256, "Triple 88", "Images/Cards/169.jpg"));
			CardInfos.Add(257, new CardDescription(257, "Triple 89", "Images/Cards/169.jpg"));
			CardInfos.Add(258, new CardDescription(258, "Triple 90", "Images/Cards/169.jpg"));
			CardInfos.Add(259, new CardDescription(259, "Triple 91", "Images/Cards/169.jpg"));
			CardInfos.Add(260, new CardDescription(260, "Triple 92", "Images/Cards/169.jpg"));
			CardInfos.Add(261, new CardDescription(261, "Triple 93", "Images/Cards/169.jpg"));
			CardInfos.Add(262, new CardDescription(262, "Triple 94", "Images/Cards/169.jpg"));
			CardInfos.Add(263, new CardDescription(263, "Triple 95", "Images/Cards/169.jpg"));
			CardInfos.Add(264, new CardDescription(264, "Triple 96", "Images/Cards/169.jpg"));
			CardInfos.Add(265, new CardDescription(265, "Triple 97", "Images/Cards/169.jpg"));
			CardInfos.Add(266, new CardDescription(266, "Triple 98", "Images/Cards/169.jpg"));
			CardInfos.Add(267, new CardDescription(267, "Triple 99", "Images/Cards/169.jpg"));
			CardInfos.Add(268, new CardDescription(268, "Triple 100", "Images/Cards/169.jpg"));
			CardInfos.Add(269, new CardDescription(269, "Triple 101", "Images/Cards/169.jpg"));
			CardInfos.Add(270, new CardDescription(270, "Triple 102", "Images/Cards/169.jpg"));
			CardInfos.Add(271, new CardDescription(271, "Triple 103", "Images/Cards/169.jpg"));
			CardInfos.Add(272, new CardDescription(272, "Triple 104", "Images/Cards/169.jpg"));
			CardInfos.Add(273, new CardDescription(273, "Triple 105", "Images/Cards/169.jpg"));
			CardInfos.Add(274, new CardDescription(274, "Triple 106", "Images/Cards/169.jpg"));
			CardInfos.Add(275, new CardDescription(275, "Triple 107", "Images/Cards/169.jpg"));
			CardInfos.Add(276, new CardDescription(276, "Triple 108", "Images/Cards/169.jpg"));
			CardInfos.Add(277, new CardDescription(277, "Triple 109", "Images/Cards/169.jpg"));
			CardInfos.Add(278, new CardDescription(278, "Triple 110", "Images/Cards/169.jpg"));
			CardInfos.Add(279, new CardDescription(279, "Triple 111", "Images/Cards/169.jpg"));
			CardInfos.Add(280, new CardDescription(280, "Triple 112", "Images/Cards/169.jpg"));
			CardInfos.Add(281, new CardDescription(281, "Triple 113", "Images/Cards/169.jpg"));
			CardInfos.Add(282, new CardDescription(282, "Triple 114", "Images/Cards/169.jpg"));
			CardInfos.Add(283, new CardDescription(283, "Triple 115", "Images/Cards/169.jpg"));
			CardInfos.Add(284, new CardDescription(284, "Triple 116", "Images/Cards/169.jpg"));
			CardInfos.Add(285, new CardDescription(285, "Triple 117", "Images/Cards/169.jpg"));
			CardInfos.Add(286, new CardDescription(286, "Triple 118", "Images/Cards/169.jpg"));
			CardInfos.Add(287, new CardDescription(287, "Triple 119", "Images/Cards/169.jpg"));
			CardInfos.Add(288, new CardDescription(288, "Triple 120", "Images/Cards/169.jpg"));
			CardInfos.Add(289, new CardDescription(289, "Triple 121", "Images/Cards/169.jpg"));
			CardInfos.Add(290, new CardDescription(290, "Triple 122", "Images/Cards/169.jpg"));
			CardInfos.Add(291, new CardDescription(291, "Triple 123", "Images/Cards/169.jpg"));
			CardInfos.Add(292, new CardDescription(292, "Triple 124", "Images/Cards/169.jpg"));
			CardInfos.Add(293, new CardDescription(293, "Triple 125", "Images/Cards/169.jpg"));
			CardInfos.Add(294, new CardDescription(294, "Triple 126", "Images/Cards/169.jpg"));
			CardInfos.Add(295, new CardDescription(295, "Triple 127", "Images/Cards/169.jpg"));
			CardInfos.Add(296, new CardDescription(296, "Triple 128", "Images/Cards/169.jpg"));
			CardInfos.Add(297, new CardDescription(297, "Triple 129", "Images/Cards/169.jpg"));
			CardInfos.Add(298, new CardDescription(298, "Triple 130", "Images/Cards/169.jpg"));
			CardInfos.Add(299, new CardDescription(299, "Triple 131", "Images/Cards/169.jpg"));
			CardInfos.Add(300, new CardDescription(300, "Triple 132", "Images/Cards/169.jpg"));
			CardInfos.Add(301, new CardDescription(301, "Triple 133", "Images/Cards/169.jpg"));
			CardInfos.Add(302, new CardDescription(302, "Triple 134", "Images/Cards/169.jpg"));
			CardInfos.Add(303, new CardDescription(303, "Triple 135", "Images/Cards/169.jpg"));
			CardInfos.Add(304, new CardDescription(304, "Triple 136", "Images/Cards/169.jpg"));
			CardInfos.Add(305, new CardDescription(305, "Triple 137", "Images/Cards/169.jpg"));
			CardInfos.Add(306, new CardDescription(306, "Triple 138", "Images/Cards/169.jpg"));
			CardInfos.Add(307, new CardDescription(307, "Triple 139", "Images/Cards/169.jpg"));
			CardInfos.Add(308, new CardDescription(308, "Triple 140", "Images/Cards/169.jpg"));
			CardInfos.Add(309, new CardDescription(309, "Triple 141", "Images/Cards/169.jpg"));
			CardInfos.Add(310, new CardDescription(310, "Triple 142", "Images/Cards/169.jpg"));
			CardInfos.Add(311, new CardDescription(311, "Triple 143", "Images/Cards/169.jpg"));
			CardInfos.Add(312, new CardDescription(312, "Triple 144", "Images/Cards/169.jpg"));
			CardInfos.Add(313, new CardDescription(313, "Triple 145", "Images/Cards/169.jpg"));
			CardInfos.Add(314, new CardDescription(314, "Triple 146", "Images/Cards/169.jpg"));
			CardInfos.Add(315, new CardDescription(315, "Triple 147", "Images/Cards/169.jpg"));
			CardInfos.Add(316, new CardDescription(316, "Triple 148", "Images/Cards/169.jpg"));
			CardInfos.Add(317, new CardDescription(317, "Triple 149", "Images/Cards/169.jpg"));
			CardInfos.Add(318, new CardDescription(318, "Triple 150", "Images/Cards/169.jpg"));
			CardInfos.Add(319, new CardDescription(319, "Triple 151", "Images/Cards/169.jpg"));
			CardInfos.Add(320, new CardDescription(320, "Triple 152", "Images/Cards/169.jpg"));
			CardInfos.Add(321, new CardDescription(321, "Triple 153", "Images/Cards/169.jpg"));
			CardInfos.Add(322, new CardDescription(322, "Triple 154", "Images/Cards/169.jpg"));
			CardInfos.Add(323, new CardDescription(323, "Triple 155", "Images/Cards/169.jpg"));
			CardInfos.Add(324, new CardDescription(324, "Triple 156", "Images/Cards/169.jpg"));
			CardInfos.Add(325, new CardDescription(325, "Triple 157", "Images/Cards/169.jpg"));
			CardInfos.Add(326, new CardDescription(326, "Triple 158", "Images/Cards/169.jpg"));
			CardInfos.Add(327, new CardDescription(327, "Triple 159", "Images/Cards/169.jpg"));
			CardInfos.Add(328, new CardDescription(328, "Triple 160", "Images/Cards/169.jpg"));
			CardInfos.Add(329, new CardDescription(329, "Triple 161", "Images/Cards/169.jpg"));
			CardInfos.Add(330, new CardDescription(330, "Triple 162", "Images/Cards/169.jpg"));
			CardInfos.Add(331, new CardDescription(331, "Triple 163", "Images/Cards/169.jpg"));
			CardInfos.Add(332, new CardDescription(332, "Triple 164", "Images/Cards/169.jpg"));
			CardInfos.Add(333, new CardDescription(333, "Triple 165", "Images/Cards/169.jpg"));
			CardInfos.Add(334, new CardDescription(334, "Triple 166", "Images/Cards/169.jpg"));
			CardInfos.Add(335, new CardDescription(335, "Triple 167", "Images/Cards/169.jpg"));
			CardInfos.Add(336, new CardDescription(336, "Triple 168", "Images/Cards/169.jpg"));
			CardInfos.Add(337, new CardDescription(337, "Triple 169", "Images/Cards/169.jpg"));
			CardInfos.Add(338, new CardDescription(338, "Triple 170", "Images/Cards/169.jpg"));
			CardInfos.Add(339, new CardDescription(339, "Triple 171", "Images/Cards/169.jpg"));
			CardInfos.Add(340, new CardDescription(340, "Triple 172", "Images/Cards/169.jpg"));
			CardInfos.Add(341, new CardDescription(341, "Triple 173", "Images/Cards/169.jpg"));
			CardInfos.Add(342, new CardDescription(342, "Triple 174", "Images/Cards/169.jpg"));
			CardInfos.Add(343, new CardDescription(343, "Triple 175", "Images/Cards/169.jpg"));
			CardInfos.Add(344, new CardDescription(344, "Triple 176", "Images/Cards/169.jpg"));
			CardInfos.Add(345, new CardDescription(345, "Triple 177", "Images/Cards/169.jpg"));
			CardInfos.Add(346, new CardDescription(346, "Triple 178", "Images/Cards/169.jpg"));
			CardInfos.Add(347, new CardDescription(347, "Triple 179", "Images/Cards/169.jpg"));
			CardInfos.Add(348, new CardDescription(348, "Triple 180", "Images/Cards/169.jpg"));
			CardInfos.Add(349, new CardDescription(349, "Triple 181", "Images/Cards/169.jpg"));
			CardInfos.Add(350, new CardDescription(350, "Triple 182", "Images/Cards/169.jpg"));
			CardInfos.Add(351, new CardDescription(351, "Triple 183", "Images/Cards/169.jpg"));
			CardInfos.Add(352, new CardDescription(352, "Triple 184", "Images/Cards/169.jpg"));
			CardInfos.Add(353, new CardDescription(353, "Triple 185", "Images/Cards/169.jpg"));
			CardInfos.Add(354, new CardDescription(354, "Triple 186", "Images/Cards/169.jpg"));
			CardInfos.Add(355, new CardDescription(355, "Triple 187", "Images/Cards/169.jpg"));
			CardInfos.Add(356, new CardDescription(356, "Triple 188", "Images/Cards/169.jpg"));
			CardInfos.Add(357, new CardDescription(357, "Triple 189", "Images/Cards/169.jpg"));
			CardInfos.Add(358, new CardDescription(358, "Triple 190", "Images/Cards/169.jpg"));
			CardInfos.Add(359, new CardDescription(359, "Triple 191", "Images/Cards/169.jpg"));
			CardInfos.Add(360, new CardDescription(360, "Triple 192", "Images/Cards/169.jpg"));
			CardInfos.Add(361, new CardDescription(361, "Triple 193", "Images/Cards/169.jpg"));
			CardInfos.Add(362, new CardDescription(362, "Triple 194", "Images/Cards/169.jpg"));
			CardInfos.Add(363, new CardDescription(363, "Triple 195", "Images/Cards/169.jpg"));
			CardInfos.Add(364, new CardDescription(364, "Triple 196", "Images/Cards/169.jpg"));
			CardInfos.Add(365, new CardDescription(365, "Triple 197", "Images/Cards/169.jpg"));
			CardInfos.Add(366, new CardDescription(366, "Triple 198", "Images/Cards/169.jpg"));
			CardInfos.Add(367, new CardDescription(367, "Triple 199", "Images/Cards/169.jpg"));
			CardInfos.Add(368, new CardDescription(368, "Triple 200", "Images/Cards/169.jpg"));
			CardInfos.Add(369, new CardDescription(369, "Triple 201", "Images/Cards/169.jpg"));
			CardInfos.Add(370, new CardDescription(370, "Triple 202", "Images/Cards/169.jpg"));
			CardInfos.Add(371, new CardDescription(371, "Triple 203", "Images/Cards/169.jpg"));
			CardInfos.Add(372, new CardDescription(372, "Triple 204", "Images/Cards/169.jpg"));
			CardInfos.Add(373, new CardDescription(373, "Triple 205", "Images/Cards/169.jpg"));
			CardInfos.Add(374, new CardDescription(374, "Triple 206", "Images/Cards/169.jpg"));
			CardInfos.Add(375, new CardDescription(375, "Triple 207", "Images/Cards/169.jpg"));
			CardInfos.Add(376, new CardDescription(376, "Triple 208", "Images/Cards/169.jpg"));
			CardInfos.Add(377, new CardDescription(377, "Triple 209", "Images/Cards/169.jpg"));
			// The last entry; adding an id that is already present would make Dictionary.Add
			// throw.
			CardInfos.Add(378, new CardDescription(378, "Triple 210", "Images/Cards/169.jpg"));
		}

		/// <summary>
		/// Overwrites the single "gamedata" entry with the full current state. In this class only
		/// load calls it, and only on a first run, so server updates stay in memory until a caller
		/// calls this.
		/// </summary>
		public void SaveState()
		{
			ObscuredPrefs.SetString("gamedata", toJsonStr());
		}

        /// <summary>
        /// Throws IndexOutOfRangeException for an index outside MapPaths; indices are zero-based,
        /// one less than the server map id.
        /// </summary>
        public string GetMapPath(int index)
        {
            return MapPaths[index];
        }

        /// <summary>
        /// Counts map paths, not Cities rows; the two can differ after SetMapNames grows the grid
        /// for an id past the path count.
        /// </summary>
        public int GetMapsLength()
        {
            return MapPaths.Length;
        }
    }
}
