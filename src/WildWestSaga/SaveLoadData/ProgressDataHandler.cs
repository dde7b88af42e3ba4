using Achievements;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using WildWestSaga.Ads;
using WildWestSaga.Profile;

namespace WildWestSaga.SaveLoadData
{
	/// <summary>
	/// The saved game: every value GameManager restores on load, kept locally and on the server as
	/// one JSON object. Public fields are the saved ones, here and in the nested data classes.
	/// </summary>
	public class ProgressDataHandler
	{
		/// <summary>
		/// Writes public fields only, as Unity serializes these classes, so properties such as an
		/// achievement's Trophies table stay out of the save.
		/// </summary>
		private class FieldsContractResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				return base.GetSerializableMembers(objectType).Where(member => member is FieldInfo).ToList();
			}
		}

		private static readonly JsonSerializerSettings writeSettings = new JsonSerializerSettings
		{
			ContractResolver = new FieldsContractResolver()
		};

		/// <summary>
		/// Fields missing from a saved object, or saved as null, keep the defaults of a new game.
		/// </summary>
		private static readonly JsonSerializerSettings readSettings = new JsonSerializerSettings
		{
			ContractResolver = writeSettings.ContractResolver,
			NullValueHandling = NullValueHandling.Ignore,
			ObjectCreationHandling = ObjectCreationHandling.Replace
		};

		// money
		public ObscuredDouble cash;
		public ObscuredDouble cityProfits;
		public ObscuredDouble areaProfits;
		public ObscuredDouble pioneerLimitedAreaProfits;
		public ObscuredDouble lifetimeProfits;

		// gold
		public ObscuredInt gold;
		public int GoldGained;
		public int GoldSpent;
		public int goldGainedFromAllSources;

		// resets and cities
		public ObscuredInt resets;
		public int cityIndex;
		public ObscuredDouble cashTarget;
		public ObscuredDouble pioneers;
		public ObscuredDouble pioneersTarget;
		public ObscuredDouble pioneersClaim;
		public ObscuredDouble pioneersSacrificed;
		public ObscuredDouble pioneersCurrentSacrificed;
		public ObscuredDouble supporters;
		public ObscuredDouble areaTotalEarningsOnReset;
		public double[] citiesSupporters;

		// businesses, upgrades and managers; bought flags are 0 or 1
		public int[] businessesLevels;
		/// <summary>
		/// Collect timestamps in ticks, one per business of the current area.
		/// </summary>
		public long[] businessesCollectTimestamps;
		public int[] cashUpgrades;
		public int[] investorUpgrades;
		public int[] managers;
		public int levelUpSets;
		public int UpgradeTypeIndex;

		// cards
		public int[] CardAmounts;
		public ObscuredInt cardsbought;
		public int CardsResetEarnedBooster;
		public int CardBoosterShowAmount;
		public int CardBoosterGetAmount;
		public int CardBoosterFree;
		public long CardsClaimedTimestamp;
		public int CardAdsKept;
		public int CardAdsChancesIndex;
		public long CardAdsTimestamp;
		public int CardAdsAdsShown;

		// boosters and shop
		public AdsHandlerData AdsData;
		public ProfitBoosterData ProfitBooster;
		public int boostHoursBought;
		/// <summary>
		/// Patents bought today, indexed by CardQualityType.
		/// </summary>
		public int[] DailyPurchases;
		public int StarterPackStep;
		public long EndPackOfferTs;

		// daily rewards
		public int dailyRewardsDays;
		/// <summary>
		/// Ticks of the last day counted for the daily reward streak.
		/// </summary>
		public long dailyRewardsLastLogIn;
		public bool dailyRewardsCollected;

		// achievements and tutorials
		public AchievementDataDouble[] AchievementsProgress;
		public AchievementHelperData AchievementsHelper;
		public int[] TutorialsCompleted;

		// profile and settings
		public string username;
		public bool openedEditUsername;
		public int userRank;
		public int familySize;
		/// <summary>
		/// A Styles value.
		/// </summary>
		public int style;
		public string Platform;
		public float MusicVolume;
		public float SfxVolume;
		/// <summary>
		/// Four slots indexed by NotificationSetting, all on for a new game (the notifications window
		/// toggles them as daily, dancer, cards and return).
		/// </summary>
		public bool[] notificationsEnabled;
		public bool clickedTermsPopUp;
		public bool hasPersonalizedAds;
		public bool hasCountryKeep;

		/// <summary>
		/// UTC ticks of the last serialisation, set by ToJsonStr.
		/// </summary>
		public long lastSaveTs;

		/// <summary>
		/// The state of a new game.
		/// </summary>
		public ProgressDataHandler()
		{
			citiesSupporters = new double[1];
			businessesLevels = new int[0];
			// Ten per area, like the empty timers GameManager uses when it does not restore them.
			businessesCollectTimestamps = new long[10];
			cashUpgrades = new int[0];
			investorUpgrades = new int[0];
			managers = new int[0];
			CardAmounts = new int[0];
			CardBoosterShowAmount = CardsBoost.CardsBoostWindowManager.INIT_CARDS_SHOWN;
			CardBoosterGetAmount = CardsBoost.CardsBoostWindowManager.INIT_CARDS_KEPT;
			CardAdsKept = CardsAd.CardsAdManager.INIT_CARDS_KEPT;
			AdsData = new AdsHandlerData();
			ProfitBooster = new ProfitBoosterData();
			DailyPurchases = new int[4];
			TutorialsCompleted = new int[0];
			style = (int)Styles.Male;
			MusicVolume = 1f;
			SfxVolume = 1f;
			notificationsEnabled = new bool[4] { true, true, true, true };
		}

		/// <summary>
		/// Reads a saved object back. Older saves lack newer fields, which keep their new-game
		/// defaults.
		/// </summary>
		public ProgressDataHandler(JObject savedData) : this()
		{
			using (JsonReader reader = savedData.CreateReader())
			{
				JsonSerializer.Create(readSettings).Populate(reader, this);
			}
		}

		/// <summary>
		/// Stamps lastSaveTs with the current UTC ticks, then serialises every saved field.
		/// </summary>
		public string ToJsonStr()
		{
			lastSaveTs = DateTime.UtcNow.Ticks;

			return JsonConvert.SerializeObject(this, writeSettings);
		}

		public void SetBusinessesLevels(int[] newLevels)
		{
			businessesLevels = newLevels;
		}

		public void SetCollectorsTimestamps(long[] newTimestamps)
		{
			businessesCollectTimestamps = newTimestamps;
		}

		public void SetCardAmounts(ObscuredInt[] newAmounts)
		{
			CardAmounts = new int[newAmounts.Length];

			for (int i = 0; i < newAmounts.Length; ++i)
			{
				CardAmounts[i] = newAmounts[i];
			}
		}

		public void SetCitySupporters(ObscuredDouble[] newSupporters)
		{
			citiesSupporters = new double[newSupporters.Length];

			for (int i = 0; i < newSupporters.Length; ++i)
			{
				citiesSupporters[i] = newSupporters[i];
			}
		}

		public void SetManagers(bool[] bought)
		{
			managers = toFlags(bought);
		}

		public void SetCashUpgrades(bool[] bought)
		{
			cashUpgrades = toFlags(bought);
		}

		public void SetInvestorUpgrades(bool[] bought)
		{
			investorUpgrades = toFlags(bought);
		}

		public void SetStyle(Styles newStyle)
		{
			style = (int)newStyle;
		}

		/// <summary>
		/// Records the streak length and the day it was counted on; a timestamp of 0 means now.
		/// </summary>
		public void UpdateDailyRewardTimestamp(int consecutiveDays, long timestamp = 0)
		{
			dailyRewardsDays = consecutiveDays;
			dailyRewardsLastLogIn = timestamp != 0 ? timestamp : DateTime.UtcNow.Ticks;
		}

		/// <summary>
		/// Copies bought flags as 1 (bought) or 0, the form the managers load.
		/// </summary>
		private static int[] toFlags(bool[] bought)
		{
			int[] flags = new int[bought.Length];

			for (int i = 0; i < bought.Length; ++i)
			{
				flags[i] = bought[i] ? 1 : 0;
			}

			return flags;
		}
	}
}
