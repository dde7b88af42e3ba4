using UnityEngine;
using WildWestSaga.Cards;
using WildWestSaga.Tutorial.Conditions;
using Xunit;

namespace Game.Tests
{
    public class TutorialTests
    {
        [Fact]
        public void NotificationConditionFindsItsInactiveTargetUnderTheCanvas()
        {
            Play.Fresh();
            GameObject canvas = new GameObject("Canvas");
            GameObject windows = new GameObject("Windows");
            windows.transform.SetParent(canvas.transform);
            // Deactivating the parent makes CardsWindow inactive too, and GameObject.Find skips
            // inactive objects, so the condition must reach it under the Canvas.
            windows.SetActive(false);
            GameObject cards = new GameObject("CardsWindow");
            cards.transform.SetParent(windows.transform);
            CardsManager manager = cards.AddComponent<CardsManager>();

            TutorialHasNotification condition = ScriptableObject.CreateInstance<TutorialHasNotification>();
            JsonUtility.FromJsonOverwrite("{\"gameObjectName\":\"CardsWindow\",\"scriptName\":\"CardsManager\",\"inCanvas\":true}", condition);
            condition.Init();

            // The target is found but stays unmet until HasUnlocked is set.
            Assert.False(condition.IsMet());
            manager.HasUnlocked = true;
            Assert.True(condition.IsMet());
        }
    }
}
