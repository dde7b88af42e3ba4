/*
 * Base tutorial condition asset: IsMet is true by default, and Init, StartListening and
 * StopListening do nothing, so subclasses override only what they need. Game state for the checks
 * lives in static fields shared by every condition. Outside code must push it in through the
 * Update methods before the checks that read it run. Arrays are stored by reference, so later
 * edits to the caller's array show up without another Update.
 */
namespace WildWestSaga.Tutorial.Conditions
{
    using UnityEngine;

    public class TutorialCondition : ScriptableObject, ITutorialCondition
    {
        protected static MoneyHandler money;
        protected static int[] businessLevels;
        protected static bool[] managersBought;
        protected static double pioneersClaimable;
        protected static int resetsCount;

        public virtual void Init() { }

        public virtual bool IsMet()
        {
            return true;
        }

        public static void UpdateMoney(MoneyHandler newMoney)
        {
            money = newMoney;
        }

        public static void UpdateBusinessLevels(int[] newBusinessLevels)
        {
            businessLevels = newBusinessLevels;
        }
        public static void UpdateManagersBought(bool[] newManagersBought)
        {
            managersBought = newManagersBought;
        }

        public static void UpdateClaimablePioneers(double newPioneersAmount)
        {
            pioneersClaimable = newPioneersAmount;
        }
        public static void UpdateResetsCount(int newResetsCount)
        {
            resetsCount = newResetsCount;
        }

        public virtual void StartListening() { }
        public virtual void StopListening() { }
    }
}
