/*
 * Holds a business's current collect time, cost and profit. Setting TimeToCollect also refreshes
 * TimeToCollectTicks: 2.5 s becomes 25,000,000 ticks at 10,000,000 ticks per second.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

namespace WildWestSaga.Businesses
{
    [Serializable]
    public class CollectorValues
    {

        [SerializeField]
        private ObscuredFloat timeToCollect;
        public InfiniteNumber Cost;
        public InfiniteNumber Profit;

        public ObscuredFloat TimeToCollect
        {
            get
            {
                return timeToCollect;
            }
            set
            {
                timeToCollect = value;
                TimeToCollectTicks = timeToCollect * TimeSpan.TicksPerSecond;
            }
        }
        public ObscuredDouble TimeToCollectTicks
        {
            get;
            private set;
        }
    }
}
