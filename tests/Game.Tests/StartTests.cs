using UnityEngine;
using WildWestSaga;
using WildWestSaga.Businesses;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewGameOwnsTheFirstBusinessOnly()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                Play.NoErrors();

                BusinessHandler[] businesses = GameManager.Instance.GetCollectorsManager().Businesses;
                Assert.True(businesses[0].Unlocked);
                Assert.Equal(1, (int)businesses[0].LevelCount);
                for (int i = 1; i < businesses.Length; i++)
                {
                    Assert.False(businesses[i].Unlocked);
                }
                Assert.NotNull(GameObject.Find("TermsPopUp"));
            }
        }

        [Fact]
        public void SecondStartLoadsWhatTheFirstSaved()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                Play.StartMain();
                // Accepting the terms here is what keeps the popup away on the second start.
                GameManager.Instance.ChooseTerms(true);
                GameManager.Instance.GetMoneyHandler().AddCash(1000);
                Host.SendMessage("Business0", "UpgradeClicked", null);
                Host.Run(0.5f);
                double cash = GameManager.Instance.GetMoneyHandler().Cash.Amount;
                Host.Quit();
                Play.NoErrors();

                Host.Reset();
                Host.LogEnabled = false;
                Play.StartMain();

                // Level 2 is the starting level 1 plus the single upgrade bought before quitting.
                Assert.Equal(2, (int)GameManager.Instance.GetCollectorsManager().Businesses[0].LevelCount);
                // Precision 0 rounds both amounts to whole units, so fractions of cash earned
                // around quit and restart do not fail the check.
                Assert.Equal(cash, GameManager.Instance.GetMoneyHandler().Cash.Amount, 0);
                Assert.Null(GameObject.Find("TermsPopUp"));
                Play.NoErrors();
            }
        }
    }
}
