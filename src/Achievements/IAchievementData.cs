namespace Achievements
{
    /// <summary>
    /// An achievement's stages and progress, whatever the type of its progress value.
    /// </summary>
    public interface IAchievementData
    {
        AchievementIds GetId();
        string GetPastTitle();
        int GetStagesReached();
        int GetStagesCount();
        int GetStagesClaimed();
        void SetProgress(object amount);
        void SetProgressIfGreater(object amount);
        void AddToProgress(object amount);
        void IncrementByOne();
        void Fulfill();
        void LoadProgress(IAchievementData newData);
    }
}
