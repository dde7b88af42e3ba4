/*
 * Tracks player progress milestones and reports each one as a Unity Analytics custom event, at
 * most once per threshold, because the counters persist in prefs. Each public reporting method
 * reads its own counter and walks an ascending threshold table while the reported value reaches
 * the next threshold. Each step sends an event and saves the advanced counter, so the next call
 * resumes where the last one stopped. Awake must run first: it builds the tables, loads or records
 * the install time and the accumulated playing time, and starts the coroutine that adds to that
 * time. SendEvent attaches the playing minutes and the days since install to every event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

namespace WildWestSaga.Analytics {
    public class AnalyticsController : MonoBehaviour {
        /// <summary>
        /// TicTok both waits this many minutes and adds this many to the total, so changing it
        /// keeps the count consistent.
        /// </summary>
        int intervalMin = 2; // send playingTime analytic every 2min
        /// <summary>
        /// Install time in DateTime ticks, read back from prefs; SendEvent measures days since
        /// install from it.
        /// </summary>
        long initTimeTicks;
        long curTime;
        /// <summary>
        /// Accumulated playing minutes, loaded in GetInitTime and advanced by TicTok; sent with
        /// every event.
        /// </summary>
        int playingTimeMin;

        /// <summary>
        /// Ascending count thresholds shared by all card and gold methods.
        /// </summary>
        int[] targetsLog;
        /// <summary>
        /// Thresholds 10^3, 10^6, … shared by the pioneer, settler and cash methods.
        /// </summary>
        double[] targets10Pow;

		private void Awake()
		{
            // The tables are built first, so reporting methods called after Awake find them ready.
            targetsLog = TargetsLog();
            targets10Pow = Targets10Pow();

            // Loads playingTimeMin before the coroutine starts adding to it.
            GetInitTime();
            StartCoroutine(TicTok());
        }

        public void LifetimePioneers(double pioneers, int area)
        {
            // The stored counter is how many thresholds were already reported, and the loop sends
            // one event per newly reached threshold. Example: stored 0 and pioneers 2.5e6 sends
            // LTP01 (10^3) and LTP02 (10^6), stops at 10^9 and stores 2.
            int counter = GetPrefs("lifetimePionnersAnalytics");
            while (counter < targets10Pow.Length && pioneers >= targets10Pow[counter])
            {
                counter++;
                // counter has already advanced here, so label k marks the threshold 10^(3k).
                SendEvent("1-A" + area.ToString("D2") + "LTP" + counter.ToString("D2") + " lifetime pioneers power 3*" + counter + " at area " + area);
                SetPrefs("lifetimePionnersAnalytics", counter);
            }
        }

        public void SacrificedPioneers(double pioneers, int area)
        {
            // Same threshold walk as LifetimePioneers, under its own prefs key, so the two
            // progressions keep separate counters.
            int counter = GetPrefs("sacrificedPionnersAnalytics");
            while (counter < targets10Pow.Length && pioneers >= targets10Pow[counter])
            {
                counter++;
                SendEvent("1-A" + area.ToString("D2") + "SP" + counter.ToString("D2") + " sacrificed pioneers power 3*" + counter + " at area " + area);
                SetPrefs("sacrificedPionnersAnalytics", counter);
            }
        }

        public void CurrentSettlers(double settlers, int area)
        {
            // Same walk with its own counter; it compares the current settler count, so a later
            // drop in settlers never lowers the stored counter.
            int counter = GetPrefs("currentSettlersAnalytics");
            while (counter < targets10Pow.Length && settlers >= targets10Pow[counter])
            {
                counter++;
                SendEvent("1-A" + area.ToString("D2") + "CS" + counter.ToString("D2") + " current settlers power 3*" + counter + " at area " + area);
                SetPrefs("currentSettlersAnalytics", counter);
            }
        }

        public void LifetimeCash(double cash, int area)
        {
            // Same walk; here the label is padded to three digits, as in LC001.
            int counter = GetPrefs("lifetimeCashAnalytics");
            while (counter < targets10Pow.Length && cash >= targets10Pow[counter])
            {
                counter++;
                SendEvent("1-A" + area.ToString("D2") + "LC" + counter.ToString("D3") + " lifetime cash power 3*" + counter + " at area " + area);
                SetPrefs("lifetimeCashAnalytics", counter);
            }
        }

        public void Cities(int city)
        {
            // Integer division groups cities into blocks of 60: cities 0–59 give area 1, 60–119
            // give area 2, and city 125 gives area 3. Every event sent in one call carries this
            // same area.
            int area = city / 60 + 1;
            int counter = GetPrefs("citiesAnalytics");
            // Thresholds every 6 cities: 6, 12, …, 606.
            int[] targetsImportantCities = TargetsImportantCities();
            while (counter < targetsImportantCities.Length && city >= targetsImportantCities[counter])
            {
                // label is taken before the increment and cycles 1–10. Example: counter 11
                // (threshold 72) with city 72 gives label 2 and event 3-A02C02.
                int label = (counter % 10) + 1;
                counter++;
                SendEvent("3-A" + area.ToString("D2") + "C" + label.ToString("D2") + " important city " + label + " at area " + area);
                SetPrefs("citiesAnalytics", counter);
            }
        }

        public void TotalCards(int cards)
        {
            // Unlike the pioneer family, the event names the threshold value itself, read before
            // counter advances. Example: stored 0 and 25 cards sends 4-ALLC00010 and 4-ALLC00020,
            // stops at 30 and stores 2.
            int counter = GetPrefs("totalCardsAnalytics");
            while (counter < targetsLog.Length && cards >= targetsLog[counter])
            {

                SendEvent("4-ALLC" + targetsLog[counter].ToString("D5") + " total cards " + targetsLog[counter]);
                counter++;
                SetPrefs("totalCardsAnalytics", counter);
            }
        }

        public void LowCards(int cards)
        {
            // Same walk over targetsLog as TotalCards, with its own counter.
            int counter = GetPrefs("lowCardsAnalytics");
            while (counter < targetsLog.Length && cards >= targetsLog[counter])
            {

                SendEvent("4-LOWC" + targetsLog[counter].ToString("D5") + " low cards " + targetsLog[counter]);
                counter++;
                SetPrefs("lowCardsAnalytics", counter);
            }
        }

        public void MediumCards(int cards)
        {
            int counter = GetPrefs("medCardsAnalytics");
            while (counter < targetsLog.Length && cards >= targetsLog[counter])
            {

                SendEvent("4-MEDC" + targetsLog[counter].ToString("D5") + " med cards " + targetsLog[counter]);
                counter++;
                SetPrefs("medCardsAnalytics", counter);
            }
        }

        public void HighCards(int cards)
        {
            int counter = GetPrefs("highCardsAnalytics");
            while (counter < targetsLog.Length && cards >= targetsLog[counter])
            {

                SendEvent("4-HC" + targetsLog[counter].ToString("D5") + " high cards " + targetsLog[counter]);
                counter++;
                SetPrefs("highCardsAnalytics", counter);
            }
        }

        public void LeaderCards(int cards)
        {
            int counter = GetPrefs("leaderCardsAnalytics");
            while (counter < targetsLog.Length && cards >= targetsLog[counter])
            {

                SendEvent("4-LDC" + targetsLog[counter].ToString("D5") + " leader cards " + targetsLog[counter]);
                counter++;
                SetPrefs("leaderCardsAnalytics", counter);
            }
        }

        public void TripleCards(int cards)
        {
            int counter = GetPrefs("tripleCardsAnalytics");
            while (counter < targetsLog.Length && cards >= targetsLog[counter])
            {

                SendEvent("4-TRC" + targetsLog[counter].ToString("D5") + " triple cards " + targetsLog[counter]);
                counter++;
                SetPrefs("tripleCardsAnalytics", counter);
            }
        }

        public void GoldSpent(int goldSpent)
        {
            int counter = GetPrefs("goldSpentAnalytics");
            while (counter < targetsLog.Length && goldSpent >= targetsLog[counter])
            {

                // D5 pads to at least five digits, so thresholds above 99999 print wider, such as
                // 200000.
                SendEvent("4-TOKSP" + targetsLog[counter].ToString("D5") + " tokens spent " + targetsLog[counter]);
                counter++;
                SetPrefs("goldSpentAnalytics", counter);
            }
        }

        public void GoldBought(int goldBought)
        {
            int counter = GetPrefs("goldBoughtAnalytics");
            while (counter < targetsLog.Length && goldBought >= targetsLog[counter])
            {

                SendEvent("4-PAY" + targetsLog[counter].ToString("D5") + " tokens bought " + targetsLog[counter]);
                counter++;
                SetPrefs("goldBoughtAnalytics", counter);
            }
        }

        private double[] Targets10Pow()
        {
            // Entry i is 10^(3(i+1)), so index 0 is 1000 and index 100 is 10^303, still within
            // double range.
            double[] rez = new double[101];
            for (int i = 0; i < 101; i++)
            {
                rez[i] = Math.Pow(10, 3 * (i + 1));
            }
            return rez;
        }

        private int[] TargetsLog()
        {
            // The array has 80 slots; the loops below set 65 of them in ascending order, with
            // steps that widen as the values grow.
            int[] rez = new int[80];

            // 10 values from 10 to 100 step 10
            int arrPos = 0;
            for (int i = 10; i <= 100; i = i + 10)
            {
                rez[arrPos] = i;
                arrPos++;
            }

            // 9 values from 200 to 1000 step 100
            for (int i = 200; i <= 1000; i = i + 100)
            {
                rez[arrPos] = i;
                arrPos++;
            }

            // 18 values from 1500 to 10000 step 500
            for (int i = 1500; i <= 10000; i = i + 500)
            {
                rez[arrPos] = i;
                arrPos++;
            }

            // 10 values from 11000 to 20000 step 1000
            for (int i = 11000; i <= 20000; i = i + 1000)
            {
                rez[arrPos] = i;
                arrPos++;
            }

            // 8 values from 30000 to 100000 step 10000
            for (int i = 30000; i <= 100000; i = i + 10000)
            {
                rez[arrPos] = i;
                arrPos++;
            }

            // 9 values from 200000 to 1000000 step 100000
            for (int i = 200000; i <= 1000000; i = i + 100000)
            {
                rez[arrPos] = i;
                arrPos++;
            }

            // last value 2147483647 = MaxValue
            rez[arrPos] = int.MaxValue;

            return rez;
        }

        private int[] TargetsImportantCities()
        {
            int[] rez = new int[101];
            for (int i = 0; i < 101; i++)
            {
                // Gives 6, 12, …, 606.
                rez[i] = (i + 1) * 6;
            }
            return rez;
        }

        public void SendEvent(string name)
        {
            int daysFromInstall;
            long currentTime = DateTime.UtcNow.Ticks;
            TimeSpan elapsedSpanFromInstall = new TimeSpan(currentTime - this.initTimeTicks);
            // Partial days round up: 1.2 days gives 2, and no elapsed time gives 0.
            daysFromInstall = Mathf.CeilToInt((float)elapsedSpanFromInstall.TotalDays);

            Dictionary<string, object> analyticData = new Dictionary<string, object>();
            analyticData.Add("playingTime", this.playingTimeMin);
            analyticData.Add("daysFromInstall", daysFromInstall);

            // The whole milestone string is the event name; the dictionary carries only the two
            // context values.
            UnityEngine.Analytics.Analytics.CustomEvent(name, analyticData);
        }

        // setup the login time on the first start
        private void GetInitTime()
        {
            // Only the first run records the install time, and later runs read it back. Ticks
            // exceed the int range, so they are stored as a string and parsed to long.
            if (!HasKey("initTimeAnalytics"))
            {
                SetPrefs("initTimeAnalytics", DateTime.UtcNow.Ticks.ToString());
            }
            this.initTimeTicks = long.Parse(GetPrefsString("initTimeAnalytics"));

            // also get the total playing time
            if (!HasKey("playingTimeAnalytics"))
            {
                // A fresh install starts with 0 playing minutes.
                SetPrefs("playingTimeAnalytics", 0);
            }
            this.playingTimeMin = GetPrefs("playingTimeAnalytics");
        }

        // add intervalMin to the playing time every intervalMin minutes
        IEnumerator TicTok()
        {
            // Runs while the object lives and counts only full intervals, so time played after the
            // last tick is not added. WaitForSeconds uses scaled time, so a zero time scale stalls
            // the count.
            while (true)
            {
                // wait intervalMin minutes
                yield return new WaitForSeconds(intervalMin * 60);
                playingTimeMin = playingTimeMin + intervalMin;
                // Saving on every tick carries the total across sessions.
                SetPrefs("playingTimeAnalytics", playingTimeMin);
            }
        }

        private int GetPrefs(string name)
        {
            // Missing keys read as 0, which is where every threshold walk starts.
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(name, 0);
        }

        private string GetPrefsString(string name)
        {
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(name, "0");
        }

        private void SetPrefs(string name, int val)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(name, val);
        }

        private void SetPrefs(string name, string val)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(name, val);
        }

        private bool HasKey(string name)
        {
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(name);
        }
    }
}
