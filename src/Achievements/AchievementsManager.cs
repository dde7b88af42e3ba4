using System;
using System.Collections.Generic;

namespace Achievements
{

    /// <summary>
    /// Owns one AchievementDataDouble per AchievementIds value and relays their stage and trophy
    /// callbacks through three public delegate fields. It also keeps the claimed-stage totals that
    /// drive Perfectionist, and maps each trophy name to a store achievement id. Unity's serializer
    /// does not handle Dictionary fields, so of the collections here only the Achievements array
    /// can be serialized with the class; lookups go through AchievementsDict.
    /// </summary>
    [Serializable]
    public class AchievementsManager
    {

        /// <summary>
        /// Backing field for Instance. The constructor is also public, so calling new produces a
        /// separate set of achievement objects with their own callbacks. Events raised by that set
        /// never reach the subscribers of Instance.
        /// </summary>
        private static AchievementsManager instance;
        /// <summary>
        /// Signature for the stage-reached and stage-claimed relays. The argument is the
        /// achievement whose stage changed or was claimed.
        /// </summary>
        public delegate void ActionAchievement(IAchievementData achievement);
        /// <summary>
        /// Signature for the trophy relay. The middle string, trophyType, receives the trophy name
        /// that onTrophyEarned forwards (Bronze, Silver or Gold). Together with the first argument
        /// it indexes AchievementsID_Dict. For example,
        /// AchievementsID_Dict[AchievementIds.Piano_Player]["Silver"] gives
        /// "PLAY_GAMES_ACHIEVEMENT_ID_008".
        /// </summary>
        public delegate void ActionTrophy(AchievementIds achievementId, string trophyType, double achProgress);

        /// <summary>
        /// Raised after the totals have been recounted. These are plain delegate fields, not
        /// events, so any caller can invoke them, and a single = assignment replaces every other
        /// subscriber; subscribe with += instead.
        /// </summary>
        public ActionAchievement StageChangedEvent;
        /// <summary>
        /// Raised when an achievement reports a claim. Nothing here recounts the totals first, so
        /// StagesCompleted still holds the value from the last checkStages when these handlers run.
        /// </summary>
        public ActionAchievement StageClaimedEvent;
        /// <summary>
        /// Receives the trophies earned by every achievement, along with the progress value that
        /// achievement passed on.
        /// </summary>
        public ActionTrophy EarnedTrophyEvent;

        public AchievementHelperData AchievementsHelper;

        /// <summary>
        /// These are the same objects as the values of AchievementsDict. The as-casts require
        /// AchievementDataDouble to be a reference type, so the elements are shared references, not
        /// copies, and progress changed through either collection shows in the other. Assigning a
        /// new object to an element would give it no callbacks and leave the dictionary holding the
        /// old one.
        /// </summary>
        public AchievementDataDouble[] Achievements;

        /// <summary>
        /// Filled in the constructor with one entry per AchievementIds value and not added to
        /// anywhere else in this class. Every declared value is therefore a key. A value cast from
        /// an integer outside the enum throws KeyNotFoundException on lookup.
        /// </summary>
        private Dictionary<AchievementIds, IAchievementData> AchievementsDict;
        /// <summary>
        /// Maps each achievement to a second dictionary from trophy name to store id. The inner
        /// keys are compared as exact strings, so they must match the trophy names passed to Setup
        /// in Initialise letter for letter.
        /// </summary>
        public Dictionary<AchievementIds, Dictionary<string, string>> AchievementsID_Dict;

        /// <summary>
        /// The order of steps matters: store ids first, then one data object per enum value, then
        /// the array and the callback wiring. No stage tables are loaded here. Initialise must run
        /// before the achievements have titles, goals or trophies.
        /// </summary>
        public AchievementsManager()
        {
            AchievementsHelper = new AchievementHelperData(20);

            // 32 is only the starting capacity. Initialise looks up 38 named ids, so the
            // dictionary grows past 32 during the loop below; the number is not a limit.
            AchievementsDict = new Dictionary<AchievementIds, IAchievementData>(32);

            AchievementsID_Dict = new Dictionary<AchievementIds, Dictionary<string, string>>();
            // Must run exactly once per instance. Each Add inside throws ArgumentException for a
            // key that is already present, so a second call on the same instance fails at its
            // first Add.
            Init_Platform_Achievement_IDs();

            // Enum.GetValues returns values sorted by magnitude. A value that two enum names share
            // (Businesses_First) appears twice, and its second object replaces the first.
            var EnumValues = Enum.GetValues(typeof(AchievementIds));
            foreach (AchievementIds achId in EnumValues)
            {
                // Each object is created with its own enum value. Initialise later passes an id to
                // Setup again.
                AchievementsDict[achId] = new AchievementDataDouble(achId);
            }

            // One slot per dictionary entry, which means one per distinct enum value.
            this.Achievements = new AchievementDataDouble[AchievementsDict.Count];
            int idx = 0;
            // Dictionary enumeration order is not part of its contract. Code that indexes
            // Achievements should not assume the slots follow the enum's order. GetTrophiesEarned
            // and GetTrophiesAll list trophies in whatever order this loop produces.
            foreach (KeyValuePair<AchievementIds, IAchievementData> kvp in AchievementsDict)
            {
                // The cast cannot yield null, because every value was created as an
                // AchievementDataDouble just above.
                this.Achievements[idx] = kvp.Value as AchievementDataDouble;
                // Callbacks are attached once, here, to these exact instances. That is why
                // LoadAchievements hands saved entries to LoadProgress on the existing objects
                // instead of swapping the saved objects into the dictionary or the array. Swapping
                // them in would leave the wired instances behind.
                this.Achievements[idx].AddStageReachedCallback(onStageReached);
                this.Achievements[idx].AddStageClaimedCallback(onStageClaimed);
                this.Achievements[idx].AddTrophyEarnedCallback(onTrophyEarned);
                idx += 1;
            }
        }

        /// <summary>
        /// Created on first access and kept in a static field. The getter only constructs the
        /// object. It does not call Initialise or LoadAchievements, so callers must run those
        /// before stage tables or saved progress exist.
        /// </summary>
        public static AchievementsManager Instance
        {
            get
            {
                // Building the objects and the store-id maps is put off until something first asks
                // for the manager.
                if (instance == null)
                {
                    instance = new AchievementsManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Both stay 0 until checkStages first runs, because the constructor does not call it.
        /// After that they are recomputed from scratch on every call.
        /// </summary>
        public int StagesCompleted { get; private set; }
        public int StagesTotal { get; private set; }

        /// <summary>
        /// Relays an achievement's trophy callback with its arguments unchanged. The trophy-type
        /// string becomes ActionTrophy's middle argument.
        /// </summary>
        private void onTrophyEarned(AchievementIds achievementId, string achievementTrophyType, double progress)
        {
            // With no subscribers the delegate field is null, and invoking it would throw
            // NullReferenceException. This check turns "nobody is listening" into a no-op; the
            // other two relays guard in the same way.
            if (EarnedTrophyEvent != null)
            {
                EarnedTrophyEvent.Invoke(achievementId, achievementTrophyType, progress);
            }
        }

        /// <summary>
        /// Recount first, then notify. This way StageChangedEvent handlers already see
        /// StagesCompleted and StagesTotal updated for the stage just reached.
        /// </summary>
        private void onStageReached(IAchievementData obj) {
            // checkStages also pushes the new total into Perfectionist. If that push makes
            // Perfectionist reach a stage, it calls back into this method. The nested recount
            // starts from zero, so it yields the same totals instead of counting anything twice.
            checkStages();
            dispatchStageReached(obj);
        }

        /// <summary>
        /// Recount first, then relay, so StagesCompleted, which counts claimed stages, and
        /// Perfectionist's progress include the stage just claimed.
        /// </summary>
        private void onStageClaimed(IAchievementData obj) {
            checkStages();
            if (StageClaimedEvent != null)
            {
                StageClaimedEvent.Invoke(obj);
            }
        }

        /// <summary>
        /// Called only from onStageReached, after the recount.
        /// </summary>
        private void dispatchStageReached(IAchievementData achievement)
        {
            if (StageChangedEvent != null)
            {
                StageChangedEvent.Invoke(achievement);
            }
        }

        /// <summary>
        /// Rebuilds the totals across every achievement. StagesCompleted sums GetStagesClaimed, so
        /// a stage that has been reached but not yet claimed does not count. Initialise writes
        /// 20-entry tables for 35 achievements, 8 for Businessman and 1 each for Facebook and
        /// Belritia_Like, which makes 710 entries in all. It is public, and is called from
        /// onStageReached, onStageClaimed and LoadAchievements.
        /// </summary>
        public void checkStages() {
            // Both totals are reset before summing. This makes repeated or nested calls give the
            // same result instead of adding onto the previous one.
            this.StagesCompleted = 0;
            this.StagesTotal = 0;
            foreach (KeyValuePair<AchievementIds, IAchievementData> kvp in AchievementsDict)
            {
                StagesCompleted += kvp.Value.GetStagesClaimed();
                StagesTotal += kvp.Value.GetStagesCount();
            }
            // Perfectionist's progress is the claimed-stage count across all achievements,
            // including its own claimed stages. Because this runs on every recount, the value is
            // assigned rather than incremented.
            GetAchievement(AchievementIds.Perfectionist).SetProgress(this.StagesCompleted);
        }

        /// <summary>
        /// Asks every achievement to run its own checkStages. LoadAchievements calls this after
        /// restoring saved values. The cast never yields null, for the same reason as in the
        /// constructor.
        /// </summary>
        public void checkAchievementProgress() {
            foreach (KeyValuePair<AchievementIds, IAchievementData> kvp in AchievementsDict) {
                (kvp.Value as AchievementDataDouble).checkStages();
            }
        }

        /// <summary>
        /// Fills every achievement's stage tables through Setup. Each block has the same shape:
        /// fetch the object by enum name, set the integer id, build titles, descriptions, targets,
        /// a trophy map and a progress table, then call Setup. Neither the constructor nor Instance
        /// calls this method.
        /// </summary>
        public void Initialise()
        {
            #region Setup_Achievement_Lists
            // AchievementData_Tap_Achievements
            AchievementDataDouble AchievementData_Tap_Achievements = AchievementsDict[AchievementIds.Tap_Achievements] as AchievementDataDouble;
            // id is cast to AchievementIds and handed to Setup, while the object being configured
            // was fetched from the dictionary by enum name. The two refer to the same achievement
            // only while the enum's numeric values run 0 to 37 in the order of these blocks. If
            // the enum is reordered or a value is inserted, each object would be given the id of a
            // different achievement, so renumber these integers together with the enum.
            int id = 0;
            // In each block, the four per-stage arrays (titles, descriptions, targets, progress)
            // are written with the same length. That length is 20 in most blocks, 8 for
            // Businessman, and 1 for Facebook and Belritia_Like. If you change the length of one,
            // change all four.
            string[] achTitles = new string[] { "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap", "True Tap" };
            // {x} stays in the text as a placeholder; the strings reach Setup unformatted.
            string[] achDescriptions = new string[] { "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)", "Tap {x} times on the Piano or Businesses (in total)" };
            int[] achTargets = new int[] { 3, 4, 5, 7, 9, 12, 15, 20, 25, 33, 42, 54, 69, 89, 114, 146, 187, 240, 307, 394 };
            // Maps an integer position to a trophy name. In every block the keys stay below that
            // block's stage count (0 to 19, or 0 to 7 for Businessman) and rise in the order
            // Bronze, Silver, Gold. The names must be spelled exactly like the inner keys of
            // AchievementsID_Dict for the same achievement, or the store-id lookup fails.
            // Dictionary.Add throws on a repeated key, so two trophies cannot share a position.
            Dictionary<int, string> trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(5, "Bronze");
            trophiesTypes.Add(13, "Silver");
            trophiesTypes.Add(16, "Gold");
            // In every block, both the targets and the progress values rise from one stage to the
            // next. Here the progress runs from 1000 to 7727935.
            double[] achProgressPerStage = new double[] { 1000, 2000, 2666, 4888, 6960, 12094, 17948, 30165, 45941, 75629, 117067, 190242, 297485, 479547, 754660, 1210396, 1912382, 3057616, 4842951, 7727935 };
            AchievementData_Tap_Achievements.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Businesses_Net_Worth
            AchievementDataDouble AchievementData_Businesses_Net_Worth = AchievementsDict[AchievementIds.Businesses_Net_Worth] as AchievementDataDouble;
            id = 1;
            achTitles = new string[] { "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender", "The Magnificent Spender" };
            achDescriptions = new string[] { "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses", "Spend {x} Wild Dollars to increase the level of your Businesses" };
            achTargets = new int[] { 1, 2, 3, 4, 6, 8, 11, 15, 21, 29, 40, 55, 75, 103, 141, 193, 264, 361, 493, 674 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(1, "Bronze");
            trophiesTypes.Add(9, "Silver");
            trophiesTypes.Add(15, "Gold");
            // These goals are far beyond any integer type. long tops out near 9.2e18, which this
            // table passes at its third entry (8.47e19), and the last entry is 9.38e274. double
            // can hold them, since its maximum is about 1.8e308, but it keeps only about 15 to 17
            // significant digits. For example, 1e20 + 1 == 1e20 in double, so small increments to
            // a running value of this size are lost.
            achProgressPerStage = new double[] { 10000000, 11100000000, 8.47e19, 1.16e26, 2.98e32, 1.62e39, 3.73e46, 1.27e55, 9.81e64, 1.96e76, 1.12e89, 2e103, 1.21e119, 2.69e136, 2.35e155, 8.68e175, 1.44e198, 1.13e222, 4.47e247, 9.38e274 };
            AchievementData_Businesses_Net_Worth.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Piano_Player
            AchievementDataDouble AchievementData_Piano_Player = AchievementsDict[AchievementIds.Piano_Player] as AchievementDataDouble;
            id = 2;
            achTitles = new string[] { "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock", "Honky Tonk Around The Clock" };
            achDescriptions = new string[] { "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds", "Play the Piano for {x} seconds" };
            achTargets = new int[] { 1, 3, 4, 6, 9, 13, 18, 26, 36, 51, 71, 100, 140, 196, 274, 383, 536, 749, 1047, 1463 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(0, "Bronze");
            trophiesTypes.Add(5, "Silver");
            trophiesTypes.Add(11, "Gold");
            achProgressPerStage = new double[] { 1111, 9999, 29549, 58487, 105144, 172429, 269231, 402108, 581215, 815968, 1117802, 1497901, 1968259, 2540386, 3225508, 4033721, 4973794, 6052556, 7274576, 8641727 };
            AchievementData_Piano_Player.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);



            // AchievementData_Businessman
            AchievementDataDouble AchievementData_Businessman = AchievementsDict[AchievementIds.Businessman] as AchievementDataDouble;
            // Businessman is the short one, with eight stages. Its arrays have 8 entries, its
            // trophy keys stay within 0 to 7, and Gold sits on the last position.
            id = 3;
            achTitles = new string[] { "The Business Whisperer", "The Business Whisperer", "The Business Whisperer", "The Business Whisperer", "The Business Whisperer", "The Business Whisperer", "The Business Whisperer", "The Business Whisperer" };
            achDescriptions = new string[] { "Unlock {x} Businesses", "Unlock {x} Businesses", "Unlock {x} Businesses", "Unlock {x} Businesses", "Unlock {x} Businesses", "Unlock {x} Businesses", "Unlock {x} Businesses", "Unlock {x} Businesses" };
            // Targets double at each stage, from 10 to 1280.
            achTargets = new int[] { 10, 20, 40, 80, 160, 320, 640, 1280 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(2, "Bronze");
            trophiesTypes.Add(4, "Silver");
            trophiesTypes.Add(7, "Gold");
            achProgressPerStage = new double[] { 5, 8, 10, 12, 14, 16, 18, 20 };
            AchievementData_Businessman.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Town_Marshal
            AchievementDataDouble AchievementData_Town_Marshal = AchievementsDict[AchievementIds.Town_Marshal] as AchievementDataDouble;
            id = 4;
            achTitles = new string[] { "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge", "Justice Comes To Dodge" };
            achDescriptions = new string[] { "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags", "Tap on {x} Loot Bags" };
            achTargets = new int[] { 12, 15, 21, 28, 38, 51, 68, 91, 122, 163, 218, 291, 388, 518, 691, 921, 1228, 1637, 2183, 2910 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(0, "Bronze");
            trophiesTypes.Add(5, "Silver");
            trophiesTypes.Add(12, "Gold");
            achProgressPerStage = new double[] { 10, 30, 80, 163, 314, 555, 937, 1515, 2371, 3606, 5354, 7781, 11099, 15569, 21512, 29320, 39467, 52522, 69163, 90195 };
            AchievementData_Town_Marshal.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Great_Founder
            AchievementDataDouble AchievementData_Great_Founder = AchievementsDict[AchievementIds.Great_Founder] as AchievementDataDouble;
            id = 5;
            achTitles = new string[] { "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won", "That’s How The West Was Won" };
            achDescriptions = new string[] { "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times ", "Go West {x} times " };
            achTargets = new int[] { 80, 100, 120, 140, 160, 180, 200, 220, 250, 280, 310, 350, 390, 440, 490, 550, 620, 700, 790, 890 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(0, "Bronze");
            trophiesTypes.Add(4, "Silver");
            trophiesTypes.Add(18, "Gold");
            achProgressPerStage = new double[] { 5, 20, 58, 90, 110, 140, 180, 220, 260, 300, 330, 360, 390, 420, 450, 480, 510, 540, 566, 590 };
            AchievementData_Great_Founder.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Great_Family
            AchievementDataDouble AchievementData_Great_Family = AchievementsDict[AchievementIds.Great_Family] as AchievementDataDouble;
            id = 6;
            achTitles = new string[] { "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie", "Big House On The Prairie" };
            achDescriptions = new string[] { "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members", "Acquire {x} Family members" };
            achTargets = new int[] { 5, 10, 11, 17, 22, 31, 42, 58, 80, 111, 153, 212, 294, 407, 565, 783, 1086, 1506, 2088, 2896 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(0, "Bronze");
            trophiesTypes.Add(8, "Silver");
            trophiesTypes.Add(13, "Gold");
            achProgressPerStage = new double[] { 1, 2, 3, 4, 6, 8, 11, 15, 20, 27, 35, 47, 62, 82, 108, 142, 187, 246, 324, 426 };
            AchievementData_Great_Family.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Cards_Collected
            AchievementDataDouble AchievementData_Cards_Collected = AchievementsDict[AchievementIds.Cards_Collected] as AchievementDataDouble;
            id = 7;
            achTitles = new string[] { "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind", "All Of A Kind" };
            achDescriptions = new string[] { "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)", "Collect {x} Cards (same Cards of different levels are counted separately)" };
            achTargets = new int[] { 1, 2, 3, 5, 7, 11, 16, 24, 35, 52, 76, 112, 164, 240, 351, 513, 750, 1096, 1602, 2341 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(0, "Bronze");
            trophiesTypes.Add(5, "Silver");
            trophiesTypes.Add(10, "Gold");
            achProgressPerStage = new double[] { 15, 30, 67, 124, 211, 337, 513, 752, 1066, 1470, 1977, 2601, 3354, 4247, 5289, 6485, 7838, 9346, 11003, 12800 };
            AchievementData_Cards_Collected.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Unique_Cards_Collected
            AchievementDataDouble AchievementData_Unique_Cards_Collected = AchievementsDict[AchievementIds.Unique_Cards_Collected] as AchievementDataDouble;
            id = 8;
            achTitles = new string[] { "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud", "Fine Card Stud" };
            achDescriptions = new string[] { "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)", "Collect {x} Cards (all Cards of the same kind count as one)" };
            achTargets = new int[] { 1, 2, 3, 4, 6, 8, 12, 16, 23, 32, 45, 62, 87, 120, 167, 232, 322, 447, 620, 860 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(7, "Bronze");
            trophiesTypes.Add(15, "Silver");
            trophiesTypes.Add(18, "Gold");
            achProgressPerStage = new double[] { 5, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 120, 150, 200, 250, 300, 350, 400, 500, 600 };
            AchievementData_Unique_Cards_Collected.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Great_Leader
            AchievementDataDouble AchievementData_Great_Leader = AchievementsDict[AchievementIds.Great_Leader] as AchievementDataDouble;
            id = 9;
            achTitles = new string[] { "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion", "Westward Expansion" };
            achDescriptions = new string[] { "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers", "Collect {x} Pioneers" };
            achTargets = new int[] { 3, 10, 11, 15, 19, 24, 31, 39, 50, 63, 80, 101, 128, 162, 205, 259, 328, 415, 525, 664 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(4, "Bronze");
            trophiesTypes.Add(12, "Silver");
            trophiesTypes.Add(16, "Gold");
            // Same magnitude concern as Businesses_Net_Worth. The values run from 1110 to 4.44e111
            // and leave long's range at the seventh entry, 2.77e21.
            achProgressPerStage = new double[] { 1110, 111000, 56300000, 50500000000, 8.88e13, 3.31e17, 2.77e21, 5.49e25, 2.69e30, 3.38e35, 1.12e41, 1.02e47, 2.62e53, 1.92e60, 4.17e67, 2.72e75, 5.46e83, 3.43e92, 6.86e101, 4.44e111 };
            AchievementData_Great_Leader.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);



            // AchievementData_Mayor
            AchievementDataDouble AchievementData_Mayor = AchievementsDict[AchievementIds.Mayor] as AchievementDataDouble;
            id = 10;
            achTitles = new string[] { "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home", "Home Sweet Home" };
            achDescriptions = new string[] { "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers", "Collect {x} Settlers" };
            achTargets = new int[] { 3, 10, 12, 16, 21, 27, 35, 45, 58, 75, 97, 125, 161, 207, 266, 342, 440, 566, 728, 936 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(6, "Bronze");
            trophiesTypes.Add(11, "Silver");
            trophiesTypes.Add(15, "Gold");
            // Runs from 600 to 1.19e111 and leaves long's range at the ninth entry, 1.05e20.
            achProgressPerStage = new double[] { 600, 48000, 1940000, 18500000, 458000000, 38700000000, 1.26e13, 1.71e16, 1.05e20, 3.1e24, 4.66e29, 3.73e35, 1.67e42, 4.36e49, 6.9e57, 6.85e66, 4.41e76, 1.9e87, 5.66e98, 1.19e111 };
            AchievementData_Mayor.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Facebook_Like
            AchievementDataDouble AchievementData_Facebook = AchievementsDict[AchievementIds.Facebook] as AchievementDataDouble;
            // A single stage with a single trophy. Only Gold exists, at key 0, and
            // AchievementsID_Dict lists only Gold for this achievement, so looking up Bronze or
            // Silver for it throws KeyNotFoundException.
            id = 11;
            achTitles = new string[] { "The Tycoon Social Club" };
            achDescriptions = new string[] { "Like Wild West Saga on Facebook" };
            achTargets = new int[] { 100 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(0, "Gold");
            achProgressPerStage = new double[] { 1 };
            AchievementData_Facebook.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Belritia_Like
            AchievementDataDouble AchievementData_Belritia_Like = AchievementsDict[AchievementIds.Belritia_Like] as AchievementDataDouble;
            // Same single-stage, Gold-only shape as Facebook, with a matching single entry in
            // AchievementsID_Dict.
            id = 12;
            achTitles = new string[] { "The Good, The Bad and the Developer" };
            achDescriptions = new string[] { "Like Belritia on Facebook " };
            achTargets = new int[] { 70 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(0, "Gold");
            achProgressPerStage = new double[] { 1 };
            AchievementData_Belritia_Like.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Always_Here
            AchievementDataDouble AchievementData_Always_Here = AchievementsDict[AchievementIds.Always_Here] as AchievementDataDouble;
            id = 13;
            achTitles = new string[] { "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return", "To You I Will Always Return" };
            achDescriptions = new string[] { "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days", "Play the game for a total of {x} days" };
            achTargets = new int[] { 3, 5, 6, 9, 12, 17, 23, 31, 42, 57, 77, 104, 140, 188, 253, 340, 457, 615, 826, 1166 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(4, "Bronze");
            trophiesTypes.Add(13, "Silver");
            trophiesTypes.Add(16, "Gold");
            achProgressPerStage = new double[] { 1, 2, 3, 4, 6, 8, 12, 16, 23, 32, 45, 62, 87, 120, 167, 232, 322, 447, 620, 860 };
            AchievementData_Always_Here.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Perfectionist
            AchievementDataDouble AchievementData_Perfectionist = AchievementsDict[AchievementIds.Perfectionist] as AchievementDataDouble;
            // checkStages sets this achievement's progress to the claimed-stage count across all
            // achievements.
            id = 14;
            achTitles = new string[] { "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More", "For A Few Achievements More" };
            achDescriptions = new string[] { "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages", "Complete {x} Achievement stages" };
            achTargets = new int[] { 2, 3, 5, 7, 10, 14, 19, 26, 36, 49, 68, 94, 131, 183, 257, 364, 517, 740, 1064, 1539 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(1, "Bronze");
            trophiesTypes.Add(9, "Silver");
            trophiesTypes.Add(13, "Gold");
            // checkStages compares these values against the claimed-stage count. Worked check with
            // the tables in this method: 710 stages exist in all, and 20 of them are
            // Perfectionist's own, so the other achievements can supply at most 690. The last
            // value, 697, can only be met once at least 7 of Perfectionist's own stages are also
            // claimed. The first value, 40, needs 40 claims from anywhere. Adding or removing
            // stages in other blocks changes what these numbers demand.
            achProgressPerStage = new double[] { 40, 80, 94, 123, 147, 175, 203, 233, 264, 297, 331, 366, 403, 441, 480, 521, 563, 606, 651, 697 };
            AchievementData_Perfectionist.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Collateral_Damage_Specialist
            AchievementDataDouble AchievementData_Collateral_Damage_Specialist = AchievementsDict[AchievementIds.Collateral_Damage_Specialist] as AchievementDataDouble;
            id = 15;
            achTitles = new string[] { "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall", "Legends Of The Fall" };
            achDescriptions = new string[] { "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers", "Spend {x} Pioneers" };
            achTargets = new int[] { 2, 3, 4, 6, 8, 11, 15, 20, 27, 36, 48, 64, 86, 115, 154, 206, 275, 367, 490, 653 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(0, "Bronze");
            trophiesTypes.Add(11, "Silver");
            trophiesTypes.Add(15, "Gold");
            // Runs from 100000 to 5.27e110 and leaves long's range at the sixth entry, 1.03e19.
            achProgressPerStage = new double[] { 100000, 2000000, 1970000000, 1.69e12, 3.07e15, 1.03e19, 5.71e22, 4.96e26, 6.62e30, 1.43e35, 6.26e39, 8.34e44, 4.72e50, 1.27e57, 1.69e64, 1.15e72, 4.12e80, 7.98e89, 8.6e99, 5.27e110 };
            AchievementData_Collateral_Damage_Specialist.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);



            // AchievementData_Treasury_Manager
            AchievementDataDouble AchievementData_Treasury_Manager = AchievementsDict[AchievementIds.Treasury_Manager] as AchievementDataDouble;
            id = 16;
            achTitles = new string[] { "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars", "A Tapful Of Dollars" };
            achDescriptions = new string[] { "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins", "Win {x} Gold Coins" };
            achTargets = new int[] { 3, 5, 7, 11, 16, 24, 35, 51, 75, 109, 159, 232, 338, 493, 719, 1048, 1527, 2225, 3242, 4724 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(1, "Bronze");
            trophiesTypes.Add(11, "Silver");
            trophiesTypes.Add(14, "Gold");
            achProgressPerStage = new double[] { 500, 800, 1100, 1625, 2319, 3365, 4843, 6998, 10092, 14567, 21018, 30331, 43767, 63157, 91135, 131509, 189767, 273835, 395144, 570193 };
            AchievementData_Treasury_Manager.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);



            // AchievementData_Advertising
            AchievementDataDouble AchievementData_Advertising = AchievementsDict[AchievementIds.Advertising] as AchievementDataDouble;
            id = 17;
            achTitles = new string[] { "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye", "Eagle Eye" };
            achDescriptions = new string[] { "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads", "Watch {x} Ads" };
            achTargets = new int[] { 10, 15, 22, 32, 46, 67, 96, 139, 200, 288, 415, 597, 859, 1236, 1778, 2558, 3679, 5293, 7613, 10951 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(4, "Bronze");
            trophiesTypes.Add(9, "Silver");
            trophiesTypes.Add(15, "Gold");
            achProgressPerStage = new double[] { 10, 15, 22, 32, 46, 67, 97, 140, 202, 292, 421, 608, 877, 1266, 1827, 2637, 3805, 5491, 7924, 11434 };
            AchievementData_Advertising.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_0_Tycoon
            AchievementDataDouble AchievementData_Business_0_Tycoon = AchievementsDict[AchievementIds.Business_0_Tycoon] as AchievementDataDouble;
            id = 18;
            achTitles = new string[] { "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza", "Potty Palooza" };
            achDescriptions = new string[] { "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse", "Reach level {x} in the Outhouse" };
            // All twenty Business_N_Tycoon blocks use this same level table, from 1 to 90.
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(4, "Bronze");
            trophiesTypes.Add(11, "Silver");
            trophiesTypes.Add(18, "Gold");
            achProgressPerStage = new double[] { 99, 193, 349, 521, 732, 963, 1218, 1486, 1764, 2043, 2319, 2584, 2833, 3060, 3262, 3435, 3577, 3686, 3762, 3805 };
            AchievementData_Business_0_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_1_Tycoon
            AchievementDataDouble AchievementData_Business_1_Tycoon = AchievementsDict[AchievementIds.Business_1_Tycoon] as AchievementDataDouble;
            id = 19;
            achTitles = new string[] { "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave", "A Rootin’ Tootin’ Shave" };
            achDescriptions = new string[] { "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop", "Reach level {x} in the Barber Shop" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(1, "Bronze");
            trophiesTypes.Add(8, "Silver");
            trophiesTypes.Add(16, "Gold");
            achProgressPerStage = new double[] { 99, 255, 421, 659, 933, 1263, 1635, 2052, 2503, 2985, 3487, 4002, 4520, 5031, 5526, 5996, 6433, 6830, 7180, 7479 };
            AchievementData_Business_1_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_2_Tycoon
            AchievementDataDouble AchievementData_Business_2_Tycoon = AchievementsDict[AchievementIds.Business_2_Tycoon] as AchievementDataDouble;
            id = 20;
            achTitles = new string[] { "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla", "Starch Hoopla" };
            achDescriptions = new string[] { "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry", "Reach level {x} in the Chinese Laundry" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(4, "Bronze");
            trophiesTypes.Add(10, "Silver");
            trophiesTypes.Add(18, "Gold");
            achProgressPerStage = new double[] { 99, 284, 455, 725, 1031, 1411, 1845, 2340, 2887, 3482, 4116, 4780, 5464, 6156, 6845, 7519, 8167, 8778, 9343, 9852 };
            AchievementData_Business_2_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_3_Tycoon
            AchievementDataDouble AchievementData_Business_3_Tycoon = AchievementsDict[AchievementIds.Business_3_Tycoon] as AchievementDataDouble;
            id = 21;
            achTitles = new string[] { "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun", "Jane's Got A New Gun" };
            achDescriptions = new string[] { "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store", "Reach level {x} in the General Store" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(2, "Bronze");
            trophiesTypes.Add(8, "Silver");
            trophiesTypes.Add(15, "Gold");
            achProgressPerStage = new double[] { 99, 251, 416, 649, 918, 1241, 1604, 2009, 2446, 2911, 3394, 3887, 4381, 4866, 5334, 5776, 6184, 6552, 6874, 7145 };
            AchievementData_Business_3_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_4_Tycoon
            AchievementDataDouble AchievementData_Business_4_Tycoon = AchievementsDict[AchievementIds.Business_4_Tycoon] as AchievementDataDouble;
            id = 22;
            achTitles = new string[] { "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses", "Beer For My Horses" };
            achDescriptions = new string[] { "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery", "Reach level {x} in the Livery" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(1, "Bronze");
            trophiesTypes.Add(5, "Silver");
            trophiesTypes.Add(13, "Gold");
            achProgressPerStage = new double[] { 99, 251, 416, 649, 918, 1241, 1604, 2009, 2446, 2911, 3394, 3887, 4381, 4866, 5334, 5776, 6184, 6552, 6874, 7145 };
            AchievementData_Business_4_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_5_Tycoon
            AchievementDataDouble AchievementData_Business_5_Tycoon = AchievementsDict[AchievementIds.Business_5_Tycoon] as AchievementDataDouble;
            id = 23;
            achTitles = new string[] { "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be", "A Better Place To Be" };
            achDescriptions = new string[] { "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon", "Reach level {x} in the Saloon" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(1, "Bronze");
            trophiesTypes.Add(6, "Silver");
            trophiesTypes.Add(14, "Gold");
            achProgressPerStage = new double[] { 99, 275, 445, 705, 1001, 1366, 1780, 2251, 2768, 3327, 3919, 4535, 5165, 5798, 6423, 7029, 7607, 8146, 8638, 9075 };
            AchievementData_Business_5_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_6_Tycoon
            AchievementDataDouble AchievementData_Business_6_Tycoon = AchievementsDict[AchievementIds.Business_6_Tycoon] as AchievementDataDouble;
            id = 24;
            achTitles = new string[] { "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel", "Fire And Steel" };
            achDescriptions = new string[] { "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop", "Reach level {x} in the Blacksmith Shop" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(1, "Bronze");
            trophiesTypes.Add(7, "Silver");
            trophiesTypes.Add(14, "Gold");
            achProgressPerStage = new double[] { 99, 243, 407, 632, 893, 1203, 1551, 1936, 2351, 2789, 3241, 3700, 4156, 4601, 5026, 5424, 5788, 6112, 6391, 6621 };
            AchievementData_Business_6_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_7_Tycoon
            AchievementDataDouble AchievementData_Business_7_Tycoon = AchievementsDict[AchievementIds.Business_7_Tycoon] as AchievementDataDouble;
            id = 25;
            achTitles = new string[] { "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules", "My Hotel, My Rules" };
            achDescriptions = new string[] { "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel", "Reach level {x} in the Hotel" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(1, "Bronze");
            trophiesTypes.Add(6, "Silver");
            trophiesTypes.Add(14, "Gold");
            achProgressPerStage = new double[] { 99, 204, 362, 545, 767, 1015, 1289, 1582, 1887, 2199, 2509, 2812, 3100, 3368, 3611, 3824, 4004, 4150, 4259, 4332 };
            AchievementData_Business_7_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_8_Tycoon
            AchievementDataDouble AchievementData_Business_8_Tycoon = AchievementsDict[AchievementIds.Business_8_Tycoon] as AchievementDataDouble;
            id = 26;
            achTitles = new string[] { "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On", "Life Goes On" };
            achDescriptions = new string[] { "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home", "Reach level {x} in the Funeral Home" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(1, "Bronze");
            trophiesTypes.Add(7, "Silver");
            trophiesTypes.Add(15, "Gold");
            achProgressPerStage = new double[] { 99, 210, 369, 558, 786, 1043, 1328, 1634, 1955, 2284, 2614, 2938, 3249, 3540, 3806, 4043, 4246, 4413, 4542, 4633 };
            AchievementData_Business_8_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_9_Tycoon
            AchievementDataDouble AchievementData_Business_9_Tycoon = AchievementsDict[AchievementIds.Business_9_Tycoon] as AchievementDataDouble;
            id = 27;
            achTitles = new string[] { "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect", "Placebo Effect" };
            achDescriptions = new string[] { "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business", "Reach level {x} in the Snake Oil Business" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(1, "Bronze");
            trophiesTypes.Add(6, "Silver");
            trophiesTypes.Add(14, "Gold");
            achProgressPerStage = new double[] { 99, 238, 401, 620, 876, 1177, 1514, 1885, 2283, 2701, 3131, 3565, 3994, 4410, 4805, 5171, 5503, 5795, 6043, 6244 };
            AchievementData_Business_9_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_10_Tycoon
            AchievementDataDouble AchievementData_Business_10_Tycoon = AchievementsDict[AchievementIds.Business_10_Tycoon] as AchievementDataDouble;
            id = 28;
            achTitles = new string[] { "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living", "Cows Make A Living" };
            achDescriptions = new string[] { "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch", "Reach level {x} in the Cattle Ranch" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(0, "Bronze");
            trophiesTypes.Add(5, "Silver");
            trophiesTypes.Add(13, "Gold");
            achProgressPerStage = new double[] { 99, 258, 425, 666, 943, 1278, 1656, 2079, 2539, 3030, 3543, 4070, 4601, 5126, 5636, 6122, 6575, 6988, 7354, 7668 };
            AchievementData_Business_10_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_11_Tycoon
            AchievementDataDouble AchievementData_Business_11_Tycoon = AchievementsDict[AchievementIds.Business_11_Tycoon] as AchievementDataDouble;
            id = 29;
            achTitles = new string[] { "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill", "In For The Kill" };
            achDescriptions = new string[] { "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting", "Reach level {x} in the Bounty Hunting" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(2, "Bronze");
            trophiesTypes.Add(8, "Silver");
            trophiesTypes.Add(16, "Gold");
            achProgressPerStage = new double[] { 99, 229, 391, 601, 848, 1135, 1456, 1807, 2180, 2570, 2968, 3366, 3757, 4132, 4484, 4807, 5096, 5345, 5552, 5715 };
            AchievementData_Business_11_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_12_Tycoon
            AchievementDataDouble AchievementData_Business_12_Tycoon = AchievementsDict[AchievementIds.Business_12_Tycoon] as AchievementDataDouble;
            id = 30;
            achTitles = new string[] { "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind", "Faster Than The Wind" };
            achDescriptions = new string[] { "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express", "Reach level {x} in the Pony Express" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(2, "Bronze");
            trophiesTypes.Add(8, "Silver");
            trophiesTypes.Add(16, "Gold");
            achProgressPerStage = new double[] { 99, 223, 384, 587, 827, 1104, 1412, 1747, 2102, 2470, 2844, 3215, 3577, 3921, 4242, 4533, 4790, 5009, 5187, 5322 };
            AchievementData_Business_12_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_13_Tycoon
            AchievementDataDouble AchievementData_Business_13_Tycoon = AchievementsDict[AchievementIds.Business_13_Tycoon] as AchievementDataDouble;
            id = 31;
            achTitles = new string[] { "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought", "What Hath God Wrought" };
            achDescriptions = new string[] { "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office", "Reach level {x} in the Telegraph Office" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(2, "Bronze");
            trophiesTypes.Add(7, "Silver");
            trophiesTypes.Add(15, "Gold");
            achProgressPerStage = new double[] { 99, 241, 405, 627, 886, 1192, 1535, 1914, 2321, 2750, 3192, 3640, 4084, 4516, 4927, 5311, 5660, 5969, 6234, 6451 };
            AchievementData_Business_13_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_14_Tycoon
            AchievementDataDouble AchievementData_Business_14_Tycoon = AchievementsDict[AchievementIds.Business_14_Tycoon] as AchievementDataDouble;
            id = 32;
            achTitles = new string[] { "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express", "Overland Express" };
            achDescriptions = new string[] { "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service", "Reach level {x} in the Stagecoach Service" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(2, "Bronze");
            trophiesTypes.Add(9, "Silver");
            trophiesTypes.Add(16, "Gold");
            achProgressPerStage = new double[] { 99, 258, 425, 666, 944, 1280, 1659, 2084, 2546, 3040, 3556, 4087, 4622, 5152, 5667, 6158, 6616, 7034, 7405, 7724 };
            AchievementData_Business_14_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_15_Tycoon
            AchievementDataDouble AchievementData_Business_15_Tycoon = AchievementsDict[AchievementIds.Business_15_Tycoon] as AchievementDataDouble;
            id = 33;
            achTitles = new string[] { "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer", "Steamer Beamer" };
            achDescriptions = new string[] { "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business", "Reach level {x} in the Steamboat Business" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(1, "Bronze");
            trophiesTypes.Add(7, "Silver");
            trophiesTypes.Add(15, "Gold");
            achProgressPerStage = new double[] { 99, 267, 435, 686, 973, 1323, 1720, 2167, 2656, 3181, 3734, 4306, 4886, 5465, 6032, 6578, 7092, 7567, 7995, 8369 };
            AchievementData_Business_15_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_16_Tycoon
            AchievementDataDouble AchievementData_Business_16_Tycoon = AchievementsDict[AchievementIds.Business_16_Tycoon] as AchievementDataDouble;
            id = 34;
            achTitles = new string[] { "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza", "Gambling Extravaganza" };
            achDescriptions = new string[] { "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall", "Reach level {x} in the Gambling Hall" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(2, "Bronze");
            trophiesTypes.Add(9, "Silver");
            trophiesTypes.Add(17, "Gold");
            achProgressPerStage = new double[] { 99, 236, 399, 616, 870, 1168, 1502, 1869, 2262, 2675, 3099, 3526, 3948, 4356, 4743, 5101, 5425, 5709, 5950, 6144 };
            AchievementData_Business_16_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_17_Tycoon
            AchievementDataDouble AchievementData_Business_17_Tycoon = AchievementsDict[AchievementIds.Business_17_Tycoon] as AchievementDataDouble;
            id = 35;
            achTitles = new string[] { "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy", "Material Cowboy" };
            achDescriptions = new string[] { "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank", "Reach level {x} in the Bank" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(3, "Bronze");
            trophiesTypes.Add(10, "Silver");
            trophiesTypes.Add(17, "Gold");
            achProgressPerStage = new double[] { 99, 225, 386, 591, 834, 1115, 1428, 1769, 2131, 2507, 2890, 3272, 3644, 4000, 4333, 4636, 4905, 5135, 5324, 5470 };
            AchievementData_Business_17_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_18_Tycoon
            AchievementDataDouble AchievementData_Business_18_Tycoon = AchievementsDict[AchievementIds.Business_18_Tycoon] as AchievementDataDouble;
            id = 36;
            achTitles = new string[] { "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul", "Black Gold Soul" };
            achDescriptions = new string[] { "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well", "Reach level {x} in the Drake Well" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(3, "Bronze");
            trophiesTypes.Add(9, "Silver");
            trophiesTypes.Add(17, "Gold");
            achProgressPerStage = new double[] { 99, 258, 425, 666, 944, 1280, 1659, 2084, 2546, 3040, 3556, 4087, 4622, 5152, 5667, 6158, 6616, 7034, 7405, 7724 };
            AchievementData_Business_18_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);




            // AchievementData_Business_19_Tycoon
            AchievementDataDouble AchievementData_Business_19_Tycoon = AchievementsDict[AchievementIds.Business_19_Tycoon] as AchievementDataDouble;
            id = 37;
            achTitles = new string[] { "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza", "A Digger's Bonanza" };
            achDescriptions = new string[] { "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine", "Reach level {x} in the Goldmine" };
            achTargets = new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 12, 15, 18, 22, 26, 31, 37, 44, 53, 63, 75, 90 };
            trophiesTypes = new Dictionary<int, string>();
            trophiesTypes.Add(3, "Bronze");
            trophiesTypes.Add(10, "Silver");
            trophiesTypes.Add(17, "Gold");
            achProgressPerStage = new double[] { 99, 272, 441, 698, 991, 1351, 1759, 2222, 2729, 3277, 3856, 4457, 5071, 5686, 6292, 6879, 7436, 7954, 8425, 8841 };
            AchievementData_Business_19_Tycoon.Setup(
                id: (AchievementIds)id,
                titles: achTitles, descriptions: achDescriptions, targets: achTargets,
                trophiesTypes: trophiesTypes,
                progressPerStage: achProgressPerStage);
            #endregion Setup_Achievement_Lists

        }


        /// <summary>
        /// Restores saved progress into the live objects. Entries are matched by Id, not by
        /// position, so the saved array may be in any order or cover only some achievements. A null
        /// array skips the restore but still runs the recount and the stage checks, so the totals
        /// are set either way.
        /// </summary>
        public void LoadAchievements(AchievementDataDouble[] newAchievements)
        {
            if (newAchievements != null) {
                foreach (AchievementDataDouble achievement in newAchievements)
                {
                    // An Id outside the enum throws KeyNotFoundException, and a null element
                    // throws NullReferenceException. Either one stops the loop, so later entries
                    // are not restored and the recount below does not run. A repeated Id calls
                    // LoadProgress twice on the same object, in array order.
                    AchievementsDict[achievement.Id].LoadProgress(achievement);
                }
            }
            // Recount first so Perfectionist receives the restored claimed-stage total before
            // every achievement re-checks itself. In the reverse order Perfectionist would run its
            // check against the total from before the load.
            checkStages();
            checkAchievementProgress();
        }

        /// <summary>
        /// Throws KeyNotFoundException for a value outside AchievementIds; every declared value is
        /// present.
        /// </summary>
        public IAchievementData GetAchievement(AchievementIds achId)
        {
            return AchievementsDict[achId];
        }

        /// <summary>
        /// Trophies already reached, collected achievement by achievement in Achievements order. A
        /// new list is built on every call.
        /// </summary>
        public List<TrophyInfo> GetTrophiesEarned()
        {
            List<TrophyInfo> data = new List<TrophyInfo>();
            // The byte counter requires Achievements.Length to be at most 255, and the array holds
            // one entry per AchievementIds value. With 256 or more entries, i would wrap back to 0
            // and the loop would not end.
            for (byte i = 0; i < Achievements.Length; i++)
            {
                data.AddRange(Achievements[i].GetTrophiesReached());
            }
            return data;
        }

        /// <summary>
        /// Every trophy of every achievement, reached or not, in the same order as
        /// GetTrophiesEarned.
        /// </summary>
        public List<TrophyInfo> GetTrophiesAll()
        {
            List<TrophyInfo> data = new List<TrophyInfo>();
            // Same byte-counter limit as GetTrophiesEarned: at most 255 achievements.
            for (byte i = 0; i < Achievements.Length; i++)
            {
                data.AddRange(Achievements[i].GetTrophiesAll());
            }
            return data;
        }


        /// <summary>
        /// Fills AchievementsID_Dict with store ids numbered 001 to 110 in block order: 36
        /// achievements with three trophies each and two with Gold only. The method is public, but
        /// the constructor already calls it, and a second call throws on the first duplicate key.
        /// Only trophy names listed here can be resolved to a store id.
        /// </summary>
        public void Init_Platform_Achievement_IDs()
        {
            // The inner keys are the same Bronze, Silver and Gold strings used in the trophy maps
            // in Initialise. A spelling change on either side breaks the lookup.
            AchievementsID_Dict.Add(AchievementIds.Tap_Achievements, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_001" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_002" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_003" } });

            AchievementsID_Dict.Add(AchievementIds.Businesses_Net_Worth, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_004" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_005" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_006" } });

            AchievementsID_Dict.Add(AchievementIds.Piano_Player, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_007" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_008" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_009" } });

            AchievementsID_Dict.Add(AchievementIds.Businessman, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_010" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_011" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_012" } });

            AchievementsID_Dict.Add(AchievementIds.Town_Marshal, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_013" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_014" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_015" } });

            AchievementsID_Dict.Add(AchievementIds.Great_Founder, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_016" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_017" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_018" } });

            AchievementsID_Dict.Add(AchievementIds.Great_Family, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_019" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_020" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_021" } });

            AchievementsID_Dict.Add(AchievementIds.Cards_Collected, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_022" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_023" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_024" } });

            AchievementsID_Dict.Add(AchievementIds.Unique_Cards_Collected, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_025" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_026" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_027" } });

            AchievementsID_Dict.Add(AchievementIds.Great_Leader, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_028" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_029" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_030" } });

            AchievementsID_Dict.Add(AchievementIds.Mayor, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_031" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_032" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_033" } });

            // Gold only, matching the single Gold trophy set up for Facebook in Initialise.
            AchievementsID_Dict.Add(AchievementIds.Facebook, new Dictionary<string, string>() {
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_034" } });

            // Gold only, matching the single Gold trophy set up for Belritia_Like in Initialise.
            AchievementsID_Dict.Add(AchievementIds.Belritia_Like, new Dictionary<string, string>() {
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_035" } });

            AchievementsID_Dict.Add(AchievementIds.Always_Here, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_036" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_037" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_038" } });

            AchievementsID_Dict.Add(AchievementIds.Perfectionist, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_039" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_040" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_041" } });

            AchievementsID_Dict.Add(AchievementIds.Collateral_Damage_Specialist, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_042" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_043" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_044" } });

            AchievementsID_Dict.Add(AchievementIds.Treasury_Manager, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_045" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_046" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_047" } });

            AchievementsID_Dict.Add(AchievementIds.Advertising, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_048" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_049" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_050" } });

            AchievementsID_Dict.Add(AchievementIds.Business_0_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_051" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_052" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_053" } });

            AchievementsID_Dict.Add(AchievementIds.Business_1_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_054" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_055" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_056" } });

            AchievementsID_Dict.Add(AchievementIds.Business_2_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_057" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_058" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_059" } });

            AchievementsID_Dict.Add(AchievementIds.Business_3_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_060" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_061" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_062" } });

            AchievementsID_Dict.Add(AchievementIds.Business_4_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_063" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_064" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_065" } });

            AchievementsID_Dict.Add(AchievementIds.Business_5_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_066" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_067" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_068" } });

            AchievementsID_Dict.Add(AchievementIds.Business_6_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_069" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_070" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_071" } });

            AchievementsID_Dict.Add(AchievementIds.Business_7_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_072" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_073" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_074" } });

            AchievementsID_Dict.Add(AchievementIds.Business_8_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_075" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_076" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_077" } });

            AchievementsID_Dict.Add(AchievementIds.Business_9_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_078" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_079" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_080" } });

            AchievementsID_Dict.Add(AchievementIds.Business_10_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_081" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_082" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_083" } });

            AchievementsID_Dict.Add(AchievementIds.Business_11_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_084" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_085" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_086" } });

            AchievementsID_Dict.Add(AchievementIds.Business_12_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_087" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_088" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_089" } });

            AchievementsID_Dict.Add(AchievementIds.Business_13_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_090" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_091" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_092" } });

            AchievementsID_Dict.Add(AchievementIds.Business_14_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_093" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_094" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_095" } });

            AchievementsID_Dict.Add(AchievementIds.Business_15_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_096" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_097" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_098" } });

            AchievementsID_Dict.Add(AchievementIds.Business_16_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_099" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_100" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_101" } });

            AchievementsID_Dict.Add(AchievementIds.Business_17_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_102" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_103" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_104" } });

            AchievementsID_Dict.Add(AchievementIds.Business_18_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_105" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_106" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_107" } });

            AchievementsID_Dict.Add(AchievementIds.Business_19_Tycoon, new Dictionary<string, string>() {
                    { "Bronze", "PLAY_GAMES_ACHIEVEMENT_ID_108" },
                    { "Silver", "PLAY_GAMES_ACHIEVEMENT_ID_109" },
                    { "Gold", "PLAY_GAMES_ACHIEVEMENT_ID_110" } });

        }

    }
}
