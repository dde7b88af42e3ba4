/*
 * Serializable timing data for a profit booster.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;

namespace WildWestSaga
{
	[System.Serializable]
	public class ProfitBoosterData 
	{
		public int ClicksToSpeedCooldown;

		public long BoosterDurationInTicks;

		public long LastProfitSurgeTs;

		public bool IsBought;

		public ProfitBoosterData()
		{
		}

		public System.DateTime GetExpirationDateTime()
		{
			// Expiry equals the last surge ticks plus the duration ticks, plus
			// ClicksToSpeedCooldown seconds. For example, one hour of ticks and 30 gives the surge
			// time plus 1 h 30 s.
			System.DateTime surgeTime = new System.DateTime(
				LastProfitSurgeTs + BoosterDurationInTicks);
			surgeTime = surgeTime.AddSeconds(ClicksToSpeedCooldown);
			return surgeTime;
		}
	}
}
