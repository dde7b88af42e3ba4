// Stand-in for the Anti-Cheat Toolkit's ObscuredBool (no SDK here): behaves as a plain bool.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredBool : IEquatable<ObscuredBool>, IComparable<ObscuredBool>, IComparable<bool>, IComparable
    {
        /// <summary>
        /// Kept as the plain bool in this stub; the toolkit's ObscuredBool stores it encrypted with
        /// a key.
        /// </summary>
        private bool hiddenValue;

        public ObscuredBool(bool value)
        {
            hiddenValue = value;
        }

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool(value);
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value.hiddenValue;
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredBool)
            {
                return Equals((ObscuredBool)obj);
            }
            if (obj is bool)
            {
                return hiddenValue == (bool)obj;
            }
            return false;
        }

        public bool Equals(ObscuredBool other)
        {
            return hiddenValue == other.hiddenValue;
        }

        public override int GetHashCode()
        {
            return hiddenValue.GetHashCode();
        }

        public int CompareTo(ObscuredBool other)
        {
            return hiddenValue.CompareTo(other.hiddenValue);
        }

        public int CompareTo(bool other)
        {
            return hiddenValue.CompareTo(other);
        }

        public int CompareTo(object obj)
        {
            if (obj is ObscuredBool)
            {
                return CompareTo((ObscuredBool)obj);
            }
            return hiddenValue.CompareTo(obj);
        }

        public override string ToString()
        {
            return hiddenValue.ToString();
        }
    }
}
