/*
 * Plain data holder that GetAllBusinessLevelBonusInfo fills with level thresholds and their bonus.
 */
namespace WildWestSaga.Businesses
{
  public class BusinessLevelBonusInfo
  {
    public int prevLvl;
    public int nextLvl;
    public int curLvl;
    public CollectorLevelBonus LevelBonus;

    public BusinessLevelBonusInfo()
    {}
  }
}
