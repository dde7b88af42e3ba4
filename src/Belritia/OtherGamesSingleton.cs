using System.Collections.Generic;
using UnityEngine;

namespace Belritia
{
    /// <summary>
    /// The studio's other games, shown in the exit pop-up. Image links are relative to BaseURL.
    /// </summary>
    public class OtherGamesSingleton : MonoBehaviour
    {
        public static OtherGamesSingleton Singleton { get; private set; }

        public string BaseURL;
        [SerializeField] private GameData[] games;

        private void Awake()
        {
            Singleton = this;
        }

        /// <summary>
        /// Count games in random order; a list shorter than count repeats, so every slot is filled.
        /// </summary>
        public GameData[] GetRandomGames(int count)
        {
            List<GameData> shuffled = new List<GameData>(games);
            for (int i = shuffled.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                GameData swap = shuffled[i];
                shuffled[i] = shuffled[j];
                shuffled[j] = swap;
            }

            GameData[] result = new GameData[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = shuffled[i % shuffled.Count];
            }

            return result;
        }
    }
}
