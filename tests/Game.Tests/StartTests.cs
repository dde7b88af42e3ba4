using UnityEngine;
using UnityEngine.SceneManagement;
using WildWestSaga;
using WildWestSaga.Businesses;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Main scene from the example's builders, started directly as the Loading scene would
    /// leave it (map and card bundles requested first).
    /// </summary>
    public class StartTests
    {
        private static void StartMain()
        {
            // A new server each test: the bundle handlers are made afresh, as in a new process.
            GameManager.AssetBundleMapHandler = null;
            GameManager.AssetBundleCardHandler = null;
            GameManager.LoadMaps();
            GameManager.LoadCards();
            SceneManager.LoadScene("Main");
            Play.Until(() => GameManager.Instance != null && GameManager.Instance.progressData != null);
            Host.Run(3f);
        }

        [Fact]
        public void NewGameOwnsTheFirstBusinessOnly()
        {
            Play.Fresh();
            using (GameServer.Server server = Example.Start.Prepare())
            {
                StartMain();
                Assert.True(Host.LogErrors.Count == 0, string.Join("\n", Host.LogErrors));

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
                StartMain();
                GameManager.Instance.ChooseTerms(true);
                GameManager.Instance.GetMoneyHandler().AddCash(1000);
                Host.SendMessage("Business0", "UpgradeClicked", null);
                Host.Run(0.5f);
                double cash = GameManager.Instance.GetMoneyHandler().Cash.Amount;
                Host.Quit();
                Assert.True(Host.LogErrors.Count == 0, string.Join("\n", Host.LogErrors));

                Host.Reset();
                Host.LogEnabled = false;
                StartMain();

                Assert.Equal(2, (int)GameManager.Instance.GetCollectorsManager().Businesses[0].LevelCount);
                Assert.Equal(cash, GameManager.Instance.GetMoneyHandler().Cash.Amount, 0);
                Assert.Null(GameObject.Find("TermsPopUp"));
                Assert.True(Host.LogErrors.Count == 0, string.Join("\n", Host.LogErrors));
            }
        }
    }
}
