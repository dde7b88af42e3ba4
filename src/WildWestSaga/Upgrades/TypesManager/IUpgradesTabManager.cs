/*
 * Declares what an upgrades tab must offer: buying by index, setting the bought entries from an
 * int array, and a button update that takes a MoneyHandler and returns a bool.
 */
namespace WildWestSaga.Upgrades.TypesManager
{
    interface IUpgradesTabManager
    {
        void Reset();
        bool UpdateButtons(MoneyHandler moneyHandler);
        void RefreshUpgrades();
        void ResetBoughtList();
        void BuyUpgrade(int index);
        void SetBoughtUpgrades(int[] newBought);
        void UpdateUpgrades();
    }

}
