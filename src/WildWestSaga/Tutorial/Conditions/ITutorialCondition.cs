/*
 * Tutorial condition contract: initialize, test IsMet, and start or stop listening.
 */
namespace WildWestSaga.Tutorial.Conditions
{
    public interface ITutorialCondition
    {
        void Init();
        bool IsMet();
        void StartListening();
        void StopListening();
    }
}
