// Stand-in for the Anti-Cheat Toolkit's ObscuredString (no SDK here): behaves as a plain string.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public sealed class ObscuredString : IEquatable<ObscuredString>, IComparable<ObscuredString>, IComparable<string>, IComparable
    {
        /// <summary>
        /// Stored as the plain string in this stub; the toolkit's ObscuredString holds it encrypted
        /// with a key.
        /// </summary>
        private string hiddenValue;

        public ObscuredString(string value)
        {
            hiddenValue = value;
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return (object)value == null ? null : value.hiddenValue;
        }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            return string.Equals((string)a, (string)b);
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredString)
            {
                return Equals((ObscuredString)obj);
            }
            if (obj is string)
            {
                return hiddenValue == (string)obj;
            }
            return false;
        }

        public bool Equals(ObscuredString other)
        {
            return (object)other != null && hiddenValue == other.hiddenValue;
        }

        public override int GetHashCode()
        {
            return hiddenValue == null ? 0 : hiddenValue.GetHashCode();
        }

        public int CompareTo(ObscuredString other)
        {
            return string.CompareOrdinal(hiddenValue, (string)other);
        }

        public int CompareTo(string other)
        {
            return string.CompareOrdinal(hiddenValue, other);
        }

        public int CompareTo(object obj)
        {
            return string.CompareOrdinal(hiddenValue, obj == null ? null : obj.ToString());
        }

        public override string ToString()
        {
            return hiddenValue;
        }
    }
}
