using Achievements;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;
using WildWestSaga.SaveLoadData;
using Xunit;

namespace Game.Tests
{
    public class SaveAndAchievementTests
    {
        [Fact]
        public void SaveReadsBackWhatItWrote()
        {
            AchievementsManager achievements = new AchievementsManager();
            achievements.Initialise();
            achievements.GetAchievement(AchievementIds.Tap_Achievements).SetProgress(2500d);

            ProgressDataHandler saved = new ProgressDataHandler();
            saved.cash = 1234.5;
            saved.gold = 70;
            saved.SetBusinessesLevels(new int[] { 1, 25, 0 });
            saved.SetCardAmounts(new ObscuredInt[] { 0, 2, 1 });
            saved.SetManagers(new bool[] { true, false });
            saved.AchievementsProgress = achievements.Achievements;

            ProgressDataHandler loaded = new ProgressDataHandler(JObject.Parse(saved.ToJsonStr()));

            Assert.Equal(1234.5, (double)loaded.cash);
            Assert.Equal(70, (int)loaded.gold);
            Assert.Equal(new int[] { 1, 25, 0 }, loaded.businessesLevels);
            Assert.Equal(new int[] { 0, 2, 1 }, loaded.CardAmounts);
            // Managers are set as bools but read back as 0/1 ints, so true, false comes back as 1,
            // 0.
            Assert.Equal(new int[] { 1, 0 }, loaded.managers);
            Assert.True(loaded.lastSaveTs > 0);

            AchievementsManager restored = new AchievementsManager();
            restored.Initialise();
            restored.LoadAchievements(loaded.AchievementsProgress);
            Assert.Equal(2, restored.GetAchievement(AchievementIds.Tap_Achievements).GetStagesReached());
        }

        [Fact]
        public void BusinessLevelsReachTheStageOfTheirOwnTycoon()
        {
            AchievementsManager achievements = new AchievementsManager();
            achievements.Initialise();
            IAchievementData reached = null;
            achievements.StageChangedEvent += (data) => reached = data;

            // As BusinessHandler does for business 3.
            IAchievementData tycoon = achievements.GetAchievement((AchievementIds)((int)AchievementIds.Businesses_First + 3));
            tycoon.SetProgressIfGreater(300);

            Assert.Equal(AchievementIds.Business_3_Tycoon, tycoon.GetId());
            // StageChangedEvent must fire inside SetProgressIfGreater, or reached would still be
            // null here.
            Assert.Same(tycoon, reached);
            Assert.Equal(2, tycoon.GetStagesReached());
            Assert.Equal(0, achievements.GetAchievement(AchievementIds.Business_0_Tycoon).GetStagesReached());
        }
    }
}
