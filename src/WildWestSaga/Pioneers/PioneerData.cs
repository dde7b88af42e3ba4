/*
 * Holds serializable pioneer and settler progress counters and derives lifetime totals from them.
 * The empty constructor assigns nothing. Initialise gives every InfiniteNumber field a fresh
 * value, with TargetPioneers starting at 500, and gives CitiesSettlers a one-element array.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace WildWestSaga.Pioneers
{
    [Serializable]
    public class PioneerData
    {
        public InfiniteNumber CurrentPioneers;
        public InfiniteNumber ClaimPioneers;
        public InfiniteNumber SacrificedPioneers;
        /// <summary>
        /// Kept apart from SacrificedPioneers; both are added into the lifetime sacrificed total.
        /// </summary>
        public InfiniteNumber CurrentSacrificedPioneers;
        public float BonusPerPioneer;
        [Tooltip(
            "Bonus profit per investor. Meaning a fraction of percentage (eg. 2 is 0.02%)")]
        public float InitialBonusPerPioneer;

        [Tooltip(
            "Bonus profit per supporter. Meaning a fraction of percentage (eg. 2 is 0.02%)")]
        public float BonusPerSettler;

        public int CityIndex;
        public ObscuredDouble[] CitiesSettlers;
        public InfiniteNumber TargetPioneers;
        public InfiniteNumber TargetCash;
        public InfiniteNumber AreaTotalEarningsOnReset;
        public InfiniteNumber Settlers;

        public PioneerData()
        {
        }
        public void Initialise()
        {
            CurrentPioneers = new InfiniteNumber();
            ClaimPioneers = new InfiniteNumber();
            SacrificedPioneers = new InfiniteNumber();
            CurrentSacrificedPioneers = new InfiniteNumber();
            TargetPioneers = new InfiniteNumber(500);
            TargetCash = new InfiniteNumber();
            AreaTotalEarningsOnReset = new InfiniteNumber();
            Settlers = new InfiniteNumber();
            CitiesSettlers = new ObscuredDouble[1];
        }

        /// <summary>
        /// Converts each Amount to double and adds current pioneers to both sacrificed counters.
        /// For example, 10 current, 4 sacrificed and 1 currently sacrificed give 15.
        /// </summary>
        public double GetLifetimePioneers()
        {
            return (double)CurrentPioneers.Amount + GetLifetimeSacrificedPioneers();
        }

        /// <summary>
        /// This sum is also the sacrificed part of GetLifetimePioneers.
        /// </summary>
        public double GetLifetimeSacrificedPioneers()
        {
            return (double)SacrificedPioneers.Amount +
                   (double)CurrentSacrificedPioneers.Amount;
        }
    }
}
