/*
 * Receives level bonus data as three arrays: levels, time reducers and collect boosters.
 */
namespace WildWestSaga.Businesses
{
    public interface ILevelBonuses
    {
        void SetLevelsForLevelBonuses(int[] levels);
        void SetTimeReducersForLevelBonuses(float[] timeReducers);
        void SetCollectBoostForLevelBonuses(float[] collectBoosters);
    }
}
