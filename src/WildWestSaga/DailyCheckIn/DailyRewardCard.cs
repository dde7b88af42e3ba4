/*
 * Holds a reward card's image references and a disabled flag. Awake resets the flag to false, and
 * ChangeRewardStatus sets it before calling ApplyAvailabilityStatus.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WildWestSaga.Tutorial;

namespace WildWestSaga.DailyCheckIn
{
    [Serializable]
    public class DailyRewardCard : MonoBehaviour
    {
        public Image BackgroundImage;
        public Image RewardImage;
        public Image DisabledLayerImage;
        public Image BorderImage;
        [SerializeField]
        private bool disabled;

        private void Awake()
        {
            disabled = false;
        }

        public void ChangeRewardStatus(bool status)
        {
            disabled = status;
            ApplyAvailabilityStatus();
        }

        public void ApplyAvailabilityStatus()
        {
        }
    }
}
