using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using WildWestSaga;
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
        }

        /// <summary>
        /// The Main scene from the example's builders, started as the Loading scene leaves it: map
        /// and card bundles requested first, from this test's server.
        /// </summary>
        public static void StartMain()
        {
            GameManager.AssetBundleMapHandler = null;
            GameManager.AssetBundleCardHandler = null;
            GameManager.LoadMaps();
            GameManager.LoadCards();
            SceneManager.LoadScene("Main");
            Until(() => GameManager.Instance != null && GameManager.Instance.progressData != null);
            Host.Run(3f);
        }

        public static void Until(Func<bool> done, float seconds = 10f)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                Host.Frame(1f / 30f);
                Thread.Sleep(2);
            }
            Assert.True(done(), "condition not reached in " + seconds + " s");
        }
    }
}
