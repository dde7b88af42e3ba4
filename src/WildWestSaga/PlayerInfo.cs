/*
 * Exposes the device's unique identifier from Unity's SystemInfo as the player id.
 */
using UnityEngine;

namespace WildWestSaga
{
    public class PlayerInfo
    {
        public PlayerInfo()
        {
        }

        public static string GetId()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }
}
