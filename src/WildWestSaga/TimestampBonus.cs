/*
 * Holds a bonus multiplier with its identifier and expiry timestamp. Comparison uses only the
 * expiry, so sorting puts the soonest-expiring bonus first and ignores multiplier and id on ties.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace WildWestSaga
{
    public struct TimestampBonus : System.IComparable<TimestampBonus>
    {
        public long ExpirationTs;
        public float Multiplier;
        public string Identifier;

        public TimestampBonus(long newTs, float newMultiplier, string newId)
        {
            this.ExpirationTs = newTs;
            this.Multiplier = newMultiplier;
            this.Identifier = newId;
        }

        public int CompareTo(TimestampBonus other)
        {
            return ExpirationTs.CompareTo(other.ExpirationTs);
        }
    }
}
