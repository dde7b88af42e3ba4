using System;

namespace WildWestSaga.Ads
{
	/// <summary>
	/// Class that holds the data for the Ads Component. This will be serialized and saved as JSON.
	/// It will keep track when the bonus and the ad expires.
	/// </summary>
	[Serializable]
	public class AdsHandlerData
	{
		/// <summary>
		/// Timestamp in ticks when the bonus ends (used for saving data).
		/// </summary>
		public long BonusExpirationTs;
		/// <summary>
		/// Timestamp in ticks when the player earns the next bonus (or increases it).
		/// </summary>
		public long AdExpirationTs;
	}
}
