/*
 * Holds leaderboard entries keyed by int, the rank bounds seen so far, and the last target rank
 * and normalized position; InitRanksData resets them all.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WildWestSaga.Ranks
{
    public class RanksData
    {
        public List<KeyValuePair<int, RankInfo>> Ranks;
        public int RankMin;
        public int RankMax;
        public int LastTargetRank;
        public float LastNormalizedPosition;

        public RanksData()
        {
            InitRanksData();
        }

        public void InitRanksData()
        {
            // Inverted extremes, so the first rank compared replaces both.
            RankMin = int.MaxValue;
            RankMax = int.MinValue;
            LastTargetRank = -1;
            LastNormalizedPosition = 0.5f;
            Ranks = new List<KeyValuePair<int, RankInfo>>(64);
        }
    }
}
