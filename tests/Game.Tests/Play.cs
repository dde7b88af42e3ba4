using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using WildWestSaga;
using WildWestSaga.Businesses;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// What the tests share: a clean engine with its own persistentDataPath, and frames run
    /// until a condition holds.
    /// </summary>
    public static class Play
    {
        public static void Fresh()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-tests").FullName);
            Host.Reset();
            Host.LogEnabled = false;
            // The boosters' profit multipliers are static: they outlive a scene, not a process.
            BusinessHandler.SetAdProfitMultiplier(1);
            BusinessHandler.SetProfitBoosterMultiplier(1);
            BusinessHandler.SetRandomBonusMultiplier(1);
            // So are the card levels and the day's card purchases.
            WildWestSaga.Cards.CardsBoostManager.manager.ResetAllCards();
            WildWestSaga.Cards.CardsBoostManager.manager.ResetAllTripleCards();
            WildWestSaga.Cards.ShopPack.ResetDailyPurchases();
            // And the chosen style.
            typeof(WildWestSaga.Profile.StyleController).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // So is the stack of open windows (a window left open by a destroyed scene never closes).
            typeof(WildWestSaga.WindowHandlers.WindowHandlerBase).GetField("windowsList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// The Main scene from the example's builders, started as the Loading scene leaves it: map
        /// and card bundles requested first, from this test's server (without mapBundle, the map
        /// bundle waits for the test's own GameManager.LoadMaps()).
        /// </summary>
        public static void StartMain(bool mapBundle = true)
        {
            GameManager.AssetBundleMapHandler = mapBundle ? null : new Belritia.AssetBundleDownloader(GameManager.BASE_ASSETS_URL + "AssetBundles/");
            GameManager.AssetBundleCardHandler = null;
            if (mapBundle)
            {
                GameManager.LoadMaps();
            }
            GameManager.LoadCards();
            SceneManager.LoadScene("Main");
            Until(() => GameManager.Instance != null && GameManager.Instance.progressData != null);
            Host.Run(3f);
            Until(NetworkIdle);
        }

        /// <summary>
        /// The game's request queue is empty and no reply is awaited (frames run faster than the
        /// server answers).
        /// </summary>
        public static bool NetworkIdle()
        {
            object net = GameManager.Instance.netReqs.NetMan;
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            return !(bool)net.GetType().GetField("sendingRequest", flags).GetValue(net)
                && ((System.Collections.ICollection)net.GetType().GetField("RequestList", flags).GetValue(net)).Count == 0;
        }

        public static void NoErrors()
        {
            Assert.True(Host.LogErrors.Count == 0, string.Join("\n", Host.LogErrors));
        }

        /// <summary>
        /// The text of the Text on the named object, or null while it is hidden.
        /// </summary>
        public static string TextOf(string name)
        {
            GameObject go = GameObject.Find(name);
            return go == null ? null : go.GetComponent<UnityEngine.UI.Text>().text;
        }

        public static void Until(Func<bool> done, float seconds = 10f)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                Host.Frame(1f / 30f);
                Thread.Sleep(2);
            }
            Assert.True(done(), "condition not reached in " + seconds + " s\n" + string.Join("\n", Host.LogErrors));
        }
    }
}
