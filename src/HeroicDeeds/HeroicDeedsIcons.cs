using System;
using UnityEngine;

namespace HeroicDeeds
{
	/// <summary>
	/// Provides a list of heroic deeds icons with which we match the
	/// index of the achievement to show the proper icon for it.
	/// </summary>
    [CreateAssetMenu(menuName = "Heroic Deeds/Icons List")]
	public class HeroicDeedsIcons : ScriptableObject
    {
        #region Member Variables

        /// <summary>
        /// Icons for each deed
        /// </summary>
        [Tooltip("Icons for each deed")]
        public Sprite[] DeedsIcons;

		#endregion Member Variables
	}

	/// <summary>
	/// Structure for holding a specific deed with its icon sprite.
	/// </summary>
	[Serializable]
	public class DeedWithIcon
	{
		/// <summary>
		/// Pairs a deed id with its sprite for use in serialized lists.
		/// </summary>
		public Achievements.AchievementIds DeedId;
		public UnityEngine.Sprite DeedSprite;
	}
}
