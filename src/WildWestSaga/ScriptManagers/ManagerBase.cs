using UnityEngine;

namespace WildWestSaga.ScriptManagers
{
    /// <summary>
    /// Base of the game's managers. GameManager initialises them, resets them on a prestige reset
    /// and has them recalculate when the area changes. They share one MoneyHandler.
    /// </summary>
    public class ManagerBase : MonoBehaviour
    {
        protected static MoneyHandler moneyHandler;

        public static void SetMoneyHandler(MoneyHandler newMoneyHandler)
        {
            moneyHandler = newMoneyHandler;
        }

        public virtual void Initialise()
        {
        }

        public virtual void Reset(bool withGold)
        {
        }

        public virtual void RecalculateArea()
        {
        }
    }
}
