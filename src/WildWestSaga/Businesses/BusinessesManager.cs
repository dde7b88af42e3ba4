namespace WildWestSaga.Businesses
{
  using System;
  using System.Collections.Generic;
  using Achievements;
  using CodeStage.AntiCheat.ObscuredTypes;
  using ScriptManagers;
  using UnityEngine;
  using WildWestSaga.PopUp;
  using WildWestSaga.Tutorial.Conditions;
  using WildWestSaga.Upgrades.ItemTypes;
  
  public class BusinessesManager : ManagerBase
  {
    public delegate void Action();
    
    public delegate void MoneyAction(BusinessHandler self, ObscuredDouble amount);
    
    public event MoneyAction CollectedEvent = delegate(BusinessHandler self, ObscuredDouble amount)
	{
	};
    
    public event MoneyAction LevelUpPreEvent = delegate(BusinessHandler self, ObscuredDouble amount)
	{
	};
    
    public event Action UpdatedLevelBonusesEvent = delegate()
	{
	};
    
    [Tooltip("Reference to the collector names list.")]
    [SerializeField]
    private NameList businessNamesList;
    
    [Tooltip("Reference to the cost multipliers list for each area.")]
    [SerializeField]
    private LongList areaCostMultipliers;
    
    [Tooltip("Reference to the level up sets handler to get the sets for the collectors.")]
    [SerializeField]
    private LevelUpSetsHandler levelUpSetsHandlerRef;

    [Tooltip("Reference to the scriptable object for all areas business ids.")]
    [SerializeField]
    private AllAreaBusinesses allAreaBusinesses;
    
    [Tooltip("Reference to the business icons of each business.")]
    [SerializeField]
    private GameObjectsArray businessIcons;

    [Tooltip("Reference to the scriptable object for all areas unlocks for businesses.")]
    [SerializeField]
    private AllAreasBusinessesUnlocks unlocks;

    [Tooltip("Reference to the scriptable object for all businesses base values.")]
    [SerializeField]
    public AllBusinessesBaseValues businessesValues;
    
    [Tooltip("Reference to the pop up showing bonuses for business levels.")]
    [SerializeField]
    private PopUpBusinessLevelsHandler popUpLevelBonuses;
    
    [Tooltip("Reference to the belt pop up showing bonuses for business levels.")]
    [SerializeField]
    private PopUpBusinessLevelsBeltHandler popUpLevelBeltBonuses;
    
    [HideInInspector]
    public bool IsBonusPopUpActive = true;

    public CollectorLevelBonusBeltHandler beltHandler;
    
    private long nextTapTs = 0L;
    private const int MAX_TAPS_PER_SECOND = 6;
    private long durationForNextTap;
    
    private LevelUpSetsHandler.LevelUpSet activeSet;
    [SerializeField]
    private CollectorLevelBonuses levelBonusesList;
    private int lastLevelIndex;
    
    [SerializeField]
    private BusinessHandler[] businesses;
    [SerializeField]
    private BusinessLevelUpAnimHandler bonusAnimHandler;
    public const int MASS_COLLECTOR_INDEX = 20000;


    private void Awake()
    {
      BusinessHandler.SetLevelUpSet(this.activeSet);

      // we default at area 0 as soon as possible to initialise all correctly
      this.SetCollectorAreas(0);

      for (int b = 0; b < this.businesses.Length; b++)
      {
        this.businesses[b].Initialise(b);
        this.businesses[b].CollectedEvent += this.onCollected;
        this.businesses[b].LevelUpEvent   += this.onLeveledUp;
        this.businesses[b].CheckMassBonusesEvent  += this.onCheckMassBonuses;
        this.businesses[b].LevelBonusEarnedEvent  += this.onCollectorLevelBonusEarned;
        this.businesses[b].OnCrossLevelBonus      += this.onCrossLevelBonusEarned;
        this.businesses[b].ShowLevelsEvent        += this.onShowLevels;
        this.businesses[b].CheckEnoughToSpendEvent      += this.onCheckEnoughToSpend;
        this.businesses[b].BusinessTappedEvent    += this.onBusinessTapped;
      }

      this.levelUpSetsHandlerRef.SetChangedEvent += this.onLevelUpSetChanged;

      this.nextTapTs = DateTime.UtcNow.Ticks;
      this.durationForNextTap = (TimeSpan.TicksPerSecond/MAX_TAPS_PER_SECOND);
    }

    private void Start()
    {
      this.businesses[0].ResetToStartingLevel();
      TutorialCondition.UpdateBusinessLevels(GetBusinessesTotalLevels());
    }

    private void Update()
    {
      updateCollectButtons();

      // Update the business values
      foreach (BusinessHandler business in this.businesses)
      {
        business.ManualUpdate();
      }
    }

    private void LateUpdate()
    {
      // Late update the business values
      foreach (BusinessHandler business in this.businesses)
      {
        business.ManualLateUpdate();
      }
    }

    // Collector properties
    public BusinessHandler[] Businesses
    {
      get
      {
        return this.businesses;
      }
    }

    public BusinessLevelBonusInfo GetAllBusinessLevelBonusInfo()
    {
      BusinessLevelBonusInfo levelBonusInfo = new BusinessLevelBonusInfo();

      if (lastLevelIndex >= this.levelBonusesList.LevelBonuses.Length)
      {
        levelBonusInfo.prevLvl = 0;
        levelBonusInfo.nextLvl = this.levelBonusesList.LevelBonuses[this.levelBonusesList.LevelBonuses.Length - 1].Level;
        levelBonusInfo.LevelBonus = null;
      }
      else
      {
        if (lastLevelIndex > 0)
        {
          levelBonusInfo.prevLvl = this.levelBonusesList.LevelBonuses[lastLevelIndex - 1].Level;
        }
        else
        {
          levelBonusInfo.prevLvl = 0;
        }

        levelBonusInfo.nextLvl = this.levelBonusesList.LevelBonuses[lastLevelIndex].Level;
        levelBonusInfo.LevelBonus = levelBonusesList.LevelBonuses[lastLevelIndex];
      }
      levelBonusInfo.curLvl = 0;

      for (byte i = 0; i < this.businesses.Length; i++)
      {
        if (this.businesses[i].TotalLevels >= levelBonusInfo.nextLvl)
        {
          levelBonusInfo.curLvl++;
        }
      }

      return levelBonusInfo;
    }

    public int[] GetLevelBonusesCount()
    {
      int nrBonusesEarned = this.lastLevelIndex;
      int nrBonusesTotal = this.levelBonusesList.LevelBonuses.Length;

      for (int i = 0; i < businesses.Length; i++)
      {
        int[] businessBonusCount = businesses[i].GetLevelBonusCount();
        nrBonusesEarned += businessBonusCount[0];
        nrBonusesTotal += businessBonusCount[1];
      }

      return new int[] { nrBonusesEarned, nrBonusesTotal };
    }
    
    public CollectorLevelBonus[] GetCollectorLevelBonuses()
    {
      CollectorLevelBonus[] retVal = new CollectorLevelBonus[this.businesses.Length + 1];
      int i = 0;
      for (; i < this.businesses.Length; i++)
      {
        retVal[i] = this.businesses[i].GetNextLevelBonus();
      }

      retVal[i] = this.lastLevelIndex < this.levelBonusesList.LevelBonuses.Length ? this.levelBonusesList.LevelBonuses[lastLevelIndex] : null;

      return retVal;
    }

    public CollectorLevelBonus[][] GetAllCollectorLevelBonuses()
    {
      CollectorLevelBonus[][] retVal = new CollectorLevelBonus[this.businesses.Length + 1][];
      int i = 0;
      for (; i < this.businesses.Length; i++)
      {
        retVal[i] = this.businesses[i].LevelBonusesList.LevelBonuses;
      }

      retVal[i] = this.levelBonusesList.LevelBonuses;

      return retVal;
    }

    public int[,] GetAllCollectorLevelBonusesBought()
    {
      int[,] retVal = new int[this.businesses.Length + 1, 2];
      int i = 0;
      for (; i < this.businesses.Length; i++)
      {
        int[] data = this.businesses[i].GetLevelBonusCount();
        retVal[i, 0] = data[0];
        retVal[i, 1] = data[1];
      }
      retVal[i, 0] = this.lastLevelIndex;
      retVal[i, 1] = this.levelBonusesList.LevelBonuses.Length;

      return retVal;
    }
    
    private int getLowestLevel()
    {
      int minLvlValue = this.businesses[0].TotalLevels;

      for (int i = 1; i < this.businesses.Length; i++)
      {
        if (minLvlValue > this.businesses[i].TotalLevels)
        {
          minLvlValue = this.businesses[i].TotalLevels;
        }
      }

      return minLvlValue;
    }

    private void checkForMassLevelUpBonuses()
    {
      if (this.lastLevelIndex < this.levelBonusesList.LevelBonuses.Length)
      {
        int minLvl = getLowestLevel();

        while (this.lastLevelIndex < this.levelBonusesList.LevelBonuses.Length && minLvl >= this.levelBonusesList.LevelBonuses[this.lastLevelIndex].Level)
        {
          int index = this.levelBonusesList.LevelBonuses[this.lastLevelIndex].ReferencesBusiness;

          if (index == MASS_COLLECTOR_INDEX)
          {
            // add to all businesses
            for (int i = 0; i < this.businesses.Length; i++)
            {
              this.businesses[i].AddLevelBonusAndUpdate(this.levelBonusesList.LevelBonuses[this.lastLevelIndex], false);
            }

            showBonusPopUpUnlocked(BusinessesManager.MASS_COLLECTOR_INDEX, this.levelBonusesList.LevelBonuses[lastLevelIndex]);
          }
          else
          {
            this.businesses[index].AddLevelBonusAndUpdate(this.levelBonusesList.LevelBonuses[this.lastLevelIndex], true);
          }

          lastLevelIndex++;
        }
      }
    }

    private void onBusinessTapped(int index)
    {
      if (DateTime.UtcNow.Ticks > this.nextTapTs)
      {
        this.businesses[index].StartWork();
        this.nextTapTs = DateTime.UtcNow.Ticks + this.durationForNextTap;

        AchievementsManager.Instance.GetAchievement(AchievementIds.Tap_Achievements).IncrementByOne();
      }
    }

    public static CardType GetCardTypeFromBusinessId(int id)
    {
      return (CardType) Enum.Parse(typeof(CardType), 'E' + id.ToString());
    }

    public double GetProfitsPerSecond()
    {
      double totalProfits = 0.0;

      for (int i = 0; i < this.businesses.Length; i++)
      {
        if (this.businesses[i].Autopilot)
        {
          totalProfits += (double)this.businesses[i].ProfitPerSec.Amount;
        }
      }

      if (Double.IsInfinity(totalProfits))
      {
        totalProfits = Double.MaxValue;
      }

      return totalProfits;
    }

    public double GetProfitsPerSecondForRunningBusinesses()
    {
      double totalProfits = 0.0;

      for (int i = 0; i < this.businesses.Length; i++)
      {
        if (this.businesses[i].isWorking)
        {
          totalProfits += (double)this.businesses[i].ProfitPerSec.Amount;
        }
      }

      if (Double.IsInfinity(totalProfits))
      {
        totalProfits = Double.MaxValue;
      }

      return totalProfits;
    }

    public double GetIncompleteProfitsFromRunningBusinesses()
    {
      double totalProfits = 0.0D;

      for (int i = 0; i < this.businesses.Length; i++)
      {
        if (this.businesses[i].isWorking)
        {
          totalProfits += this.businesses[i].IncompleteProfits();
        }
      }

      if (Double.IsInfinity(totalProfits))
      {
        totalProfits = Double.MaxValue;
      }

      return totalProfits;
    }

    public void PrintToFileProfitsPerSecond()
    {
      double totalProfits = 0.0;

      for (int i = 0; i < this.businesses.Length; i++)
      {
        if (businesses[i].Autopilot)
        {
          totalProfits += (double)businesses[i].ProfitPerSec.Amount;
          string fileName = Application.persistentDataPath + "/business_" + i + "_" + GetAllBusinessNames()[businesses[i].BusinessId] + ".txt";
#if !UNITY_EDITOR && !UNITY_IOS
          System.IO.File.AppendAllText(fileName,  businesses[i].ProfitPerSec.Amount.ToString() + Environment.NewLine);
#endif

        }
        else
        {
          string fileName = Application.persistentDataPath + "/business_" + i + "_" + GetAllBusinessNames()[businesses[i].BusinessId] + ".txt";
#if !UNITY_EDITOR && !UNITY_IOS
          System.IO.File.AppendAllText(fileName, "0" + Environment.NewLine);
#endif
        }
      }

      if (Double.IsInfinity(totalProfits))
      {
        totalProfits = Double.MaxValue;
      }
#if !UNITY_EDITOR && !UNITY_IOS
      System.IO.File.AppendAllText(Application.persistentDataPath + "/businesses_all.txt", totalProfits.ToString() + Environment.NewLine);
#endif
    }

    public void SetBusinessesLevels(int[] newLevels)
    {
      for (int i = 0; i < newLevels.Length; i++)
      {
        this.businesses[i].SetToLevel(newLevels[i]);
      }

      checkForMassLevelUpBonuses();
    }

    public void SetBusinessesTimestamps(long[] newBusinessesTimestamps)
    {
      for (int i = 0; i < this.businesses.Length; i++)
      {
        if (newBusinessesTimestamps[i] > 0)
        {
          this.businesses[i].SetCollectTS(newBusinessesTimestamps[i]);
        }
      }
    }

    public double CalculateOfflineProfits(TimeSpan duration, long lastTimestamp, long[] newBusinessesTimestamps, List<TimestampBonus> bonuses, Dictionary<string, float> activeBonuses)
    {
      //Sanity check: Sort the list by expiration 
      bonuses.Sort();

      //Calculate offline income for each business
      double totalOfflineIncome = 0.0;
      byte i;

      //Go through each business
      for (i = 0; i < this.businesses.Length; i++)
      {
        //Check if there was a collect time stamp for this business
        if (newBusinessesTimestamps[i] != default(long))
        {
          //Calculate the business's offline income
          double totalCyclesCompleted = 0.0d;
          TimeSpan businessNewDuration = new TimeSpan(newBusinessesTimestamps[i] - lastTimestamp);
          if (businessNewDuration.Ticks != 0)
          {
            totalCyclesCompleted = businesses[i].GetCyclesCompleted(businessNewDuration.TotalSeconds, duration);
            if (totalCyclesCompleted > 0)
            {
              double profitPerCycleNonBoosted = businesses[i].GetProfitPerCycle();
              foreach (KeyValuePair<string, float> pair in activeBonuses)
              {
                //Current Earned =    Earned Per Cycle without Multipliers   *     Cycles Completed      *   Sum of multipliers
                profitPerCycleNonBoosted = profitPerCycleNonBoosted / pair.Value;
              }
              totalOfflineIncome += totalCyclesCompleted * (profitPerCycleNonBoosted);

              double prevCyclesCompleted = 0;

              //Apply the bonuses
              for (byte bonusIndex = 0; bonusIndex < bonuses.Count; bonusIndex++)
              {
                //Calculate the income for that time frame
                TimeSpan bonusDuration = new TimeSpan(bonuses[bonusIndex].ExpirationTs - lastTimestamp);
                totalCyclesCompleted = businesses[i].GetCyclesCompleted(businessNewDuration.TotalSeconds, bonusDuration);

                float usedMultipliers = 1;
                //Get the total boost and subtract 1 from it to determine how much to add
                float totalBoost = getTotalBoost(bonuses, bonusIndex, activeBonuses, ref usedMultipliers) - 1;

                //Calculate the boosted earned over the boosted time
                double cyclesCompletedThisTimePeriod =  (totalCyclesCompleted - prevCyclesCompleted) * (profitPerCycleNonBoosted * totalBoost);

                //Save the boosted earned
                totalOfflineIncome += cyclesCompletedThisTimePeriod;

                //Use this as the starting point for the next calculation
                prevCyclesCompleted = totalCyclesCompleted;
              }
            }
          }
        }
      }

      return totalOfflineIncome;
    }

    private float getTotalBoost(List<TimestampBonus> bonuses, int i, Dictionary<string, float> activeBonuses, ref float usedMultipliers)
    {
      //Create a dictionary for the best multipliers
      Dictionary<string, float> possibleBoosts = new Dictionary<string, float>();

      //Loop trough the bonuses and create a dictionary with the bonuses
      for (int j = i; j < bonuses.Count; j++)
      {
        //Retrieve the bonus as a variable
        TimestampBonus bonus = bonuses[j];

        //Save the bonus multiplier
        float multiplier = bonus.Multiplier;

        //Check if the identifier for this boost already exists in the dictionary
        if (possibleBoosts.ContainsKey(bonus.Identifier))
        {
          //If so, check if this is a larger boost
          if (multiplier > possibleBoosts[bonus.Identifier])
          {
            possibleBoosts[bonus.Identifier] = multiplier;
          }
          continue;
        }
        else
        {
          if (activeBonuses.ContainsKey(bonus.Identifier))
          {
            usedMultipliers = usedMultipliers * activeBonuses[bonus.Identifier];
          }
          //Add the multiplier
          possibleBoosts.Add(bonus.Identifier, multiplier);
        }
      }

      //Multiply all possible boosts together. Return 1 if no boosts were found
      float bestMultiplier = 1;
      foreach (KeyValuePair<string, float> pair in possibleBoosts)
      {
        bestMultiplier *= pair.Value;
      }

      //return the combined value
      return bestMultiplier;
    }

    public void AddCashUpgrade(CashUpgrade upgradeRef)
    {
      switch (upgradeRef.UType)
      {
        case UpgradeType.Profit_Increase:
          grantProfitMultiplier(upgradeRef.IsMassUpgrade ? this.businesses.Length : upgradeRef.Index, upgradeRef.Value);
          break;
        case UpgradeType.Levels_Increase:
          grantFreeLevels(upgradeRef.IsMassUpgrade ? this.businesses.Length : upgradeRef.Index, (int)upgradeRef.Value);
          break;
        case UpgradeType.Time_Reduce:
          if (upgradeRef.IsMassUpgrade)
          {
            for (int i = 0; i < this.businesses.Length; i++)
            {
              this.businesses[i].UpgradeReduceTimeMultiplier(upgradeRef.Value);
            }
          }
          else
          {
            this.businesses[upgradeRef.Index].UpgradeReduceTimeMultiplier(upgradeRef.Value);
          }
          break;
        default:
          Debug.LogWarning("Unused cash upgrade type: " + upgradeRef.UType);
          break;
      }
    }

    public void AddPioneerUpgrade(InvestorUpgrade upgradeRef)
    {
      switch (upgradeRef.IUType)
      {
        case InvestorUpgradeType.Extra_Shops:
          grantFreeLevels(upgradeRef.AffectsAllBusinesses ? this.businesses.Length : upgradeRef.Business, (int)(float)upgradeRef.Value);
          break;
        case InvestorUpgradeType.Profit_Multiplier:
          grantProfitMultiplier(upgradeRef.AffectsAllBusinesses ? this.businesses.Length : upgradeRef.Business, (float)upgradeRef.Value);
          break;

        default:
          Debug.LogError("Uknown investor upgrade type: " + upgradeRef.IUType);
          break;
      }
    }
    
    private void grantFreeLevels(int businessIndex, int levels)
    {
      if (businessIndex >= this.businesses.Length)
      {
        for (int i = 0; i < this.businesses.Length; i++)
        {
          this.businesses[i].UpgradeFreeUpgrades(levels);
        }
      }
      else
      {
        this.businesses[businessIndex].UpgradeFreeUpgrades(levels);
      }
      checkForMassLevelUpBonuses();
    }
    
    public void CalculateCostsAndProfits()
    {
      for (int i = 0; i < this.businesses.Length; i++)
      {
        this.businesses[i].CalculateCostAndProfit();
      }
      
      GameManager.Instance.makeItRainBoosterManager.UpdateHandlersProfitUI();
    }
    
    public void SetAdsMultiplier(int newMultiplier)
    {
      BusinessHandler.SetAdProfitMultiplier(newMultiplier);
      CalculateCostsAndProfits();
    }

    public void SetProfitBoosterMultiplier(int newMultiplier)
    {
      BusinessHandler.SetProfitBoosterMultiplier(newMultiplier);
      CalculateCostsAndProfits();
    }

    public void SetRandomBonusMultiplier(int newMultiplier)
    {
      BusinessHandler.SetRandomBonusMultiplier(newMultiplier);
      CalculateCostsAndProfits();
    }

    public void SetPioneersEffectiveness(ObscuredDouble newMultiplier)
    {
      BusinessHandler.SetPioneerEffectiveness(newMultiplier);
      CalculateCostsAndProfits();
    }

    private void grantProfitMultiplier(int businessIndex, float modifier)
    {
      if (businessIndex >= this.businesses.Length)
      {
        for (int i = 0; i < this.businesses.Length; i++)
        {
          this.businesses[i].UpgradeIncreaseProfitMultiplier(modifier);
        }
      }
      else
      {
        this.businesses[businessIndex].UpgradeIncreaseProfitMultiplier(modifier);
      }
    }

    private void onCrossLevelBonusEarned(int collectorIndex, CollectorLevelBonus lvlBonus)
    {
      if (lvlBonus.ReferencesBusiness == BusinessesManager.MASS_COLLECTOR_INDEX)
      {
        // add to all businesses
        for (int i = 0; i < this.businesses.Length; i++)
        {
          this.businesses[i].AddLevelBonusAndUpdate(lvlBonus, false);
        }

        showBonusPopUpUnlocked(BusinessesManager.MASS_COLLECTOR_INDEX, lvlBonus);
      }
      else
      {
        this.businesses[lvlBonus.ReferencesBusiness].AddLevelBonusAndUpdate(lvlBonus, true);
      }
    }

    private void onShowLevels(BusinessHandler business)
    {
      this.popUpLevelBonuses.UpdateInfo(business, this);
      this.popUpLevelBonuses.Show();
    }

    public void ShowBeltPopUp()
    {
      this.popUpLevelBeltBonuses.UpdateInfo(this);
      this.popUpLevelBeltBonuses.Show();
    }
    
    private void onLeveledUp(BusinessHandler self, int count, ObscuredDouble amount)
    {
      if (count > 0)
      {
        AchievementsManager.Instance.AchievementsHelper.UnlockBusiness(self.BusinessId);
      }

      this.LevelUpPreEvent(self, amount);
      TutorialCondition.UpdateBusinessLevels(GetBusinessesTotalLevels());
    }

    private bool hasEnoughToLevelUp(ObscuredDouble amountRequired)
    {
      return ManagerBase.moneyHandler.HasEnoughCash(amountRequired);
    }

    private void onCheckMassBonuses()
    {
      this.checkForMassLevelUpBonuses();

      this.UpdatedLevelBonusesEvent();
    }

    private void onCollected(BusinessHandler self, ObscuredDouble amount)
    {
      this.CollectedEvent(self, amount);
    }

    private void onLevelUpSetChanged(LevelUpSetsHandler.LevelUpSet newSet)
    {
      this.activeSet = newSet;
      BusinessHandler.SetLevelUpSet(activeSet);
      this.CalculateCostsAndProfits();
    }
    
    private bool onCheckEnoughToSpend(ObscuredDouble cashAmount)
    {
      return ManagerBase.moneyHandler.HasEnoughCash(cashAmount);
    }
    
    public bool HasAnyManager()
    {
      for (int i = 0; i < this.businesses.Length; i++)
      {
        if (this.businesses[i].Autopilot)
        {
          return true;
        }
      }
      return false;
    }

    public int[] GetAreaBusinessIds(int area)
    {
      return this.allAreaBusinesses.Areas[area].BusinessesIds;
    }

    public string[] GetAllBusinessNames()
    {
      return this.businessNamesList.Names;
    }

    public AreaBusinesses[] GetBusinessToAllAreas()
    {
      return this.allAreaBusinesses.Areas;
    }
    
    public List<BusinessHandler> GetCollectorsByCost()
    {
      List<BusinessHandler> retList = new List<BusinessHandler>(this.businesses);
      retList.Sort();
      return retList;
    }

    public int[] GetBusinessesTotalLevels()
    {
      int[] retVal = new int[10];
      for (byte i = 0; i < retVal.Length; i++)
      {
        retVal[i] = this.businesses[i].TotalLevels;
      }

      return retVal;
    }

    public int[] GetBusinessesPaidLevels()
    {
      int[] retVal = new int[this.businesses.Length];
      for (int i = 0; i < retVal.Length; i++)
      {
        retVal[i] = this.businesses[i].LevelCount;
      }

      return retVal;
    }

    public long[] GetCollectTimestamps()
    {
      long[] retVal = new long[this.businesses.Length];
      for (int i = 0; i < retVal.Length; i++)
      {
        retVal[i] = this.businesses[i].GetCollectTimestamp();
      }

      return retVal;
    }
    
    public ObscuredDouble GetProfitAmountForDuration(bool offlineIncome, int seconds)
    {
      double result = 0.0;
      for (int i = 0; i < this.businesses.Length; i++)
      {
        if (offlineIncome)
        {
          if (this.businesses[i].Autopilot)
          {
            result += (double)this.businesses[i].ProfitPerSec.Amount * seconds;
          }
        }
        else
        {
          result += (double)this.businesses[i].ProfitPerSec.Amount * seconds;
        }
      }
      return result;
    }
    
    private void onCollectorLevelBonusEarned(int businessSlot, CollectorLevelBonus lvlBonus)
    {
      showBonusPopUpUnlocked(businessSlot, lvlBonus);
    }

    private void showBonusPopUpUnlocked(int businessSlot, CollectorLevelBonus levelBonus)
    {
      if (IsBonusPopUpActive)
      {
        if (businessSlot == BusinessesManager.MASS_COLLECTOR_INDEX)
        {
          this.bonusAnimHandler.PlayAnimation(BusinessLevelUpAnimHandler.MASS_COLLECTOR_INDEX, levelBonus.GetDescription());
        }
        else
        {
          this.bonusAnimHandler.PlayAnimation(businessSlot, levelBonus.GetDescription());
        }
      }
    }

    public void SetCollectorAreas(int newArea)
    {
      BusinessHandler.SetAreaCostMultiplier(this.areaCostMultipliers.Numbers[newArea]);

      int businessId;
      for (int i = 0; i < this.businesses.Length; i++)
      {
        businessId = this.allAreaBusinesses.Areas[newArea].BusinessesIds[i];

        this.businesses[i].SetBusiness(businessId, this.businessNamesList.Names[businessId]);
        this.businesses[i].SetAreaValues(this.businessesValues.BaseValues[businessId], this.unlocks.BusinessesUnlocks[newArea].BusinessesUnlocks[i], this.businessIcons.Prefabs[businessId], newArea);
      }
    }


    public void ManagerUnlocked(int businessIndex)
    {
      this.businesses[businessIndex].ManagerUnlocked();
    }

    public void AccountantUnlocked(int businessIndex)
    {
      this.businesses[businessIndex].AccountantUnlocked();
    }

    public void DiscountUnlocked(int businessIndex)
    {
      this.businesses[businessIndex].DiscountUnlocked();
    }



    public override void Reset(bool withGold)
    {
      if (!withGold)
      {
        for (int i = 0; i < this.businesses.Length; i++)
        {
          this.businesses[i].Reset();
        }

        this.businesses[0].ResetToStartingLevel();

        this.lastLevelIndex = 0;
      }
    }

    private void updateCollectButtons()
    {
      for (int i = 0; i < this.businesses.Length; i++)
      {
        this.businesses[i].CheckBuyAvailability(ManagerBase.moneyHandler.Cash);
      }
    }
  }
}
