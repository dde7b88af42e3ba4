// Stand-in for the Anti-Cheat Toolkit's ObscuredLong (no SDK here): behaves as a plain long.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredLong : IEquatable<ObscuredLong>, IComparable<ObscuredLong>, IComparable<long>, IComparable, IFormattable
    {
        /// <summary>
        /// Kept as the plain long in this stub; the toolkit's ObscuredLong holds only an encrypted
        /// form and its key in its fields.
        /// </summary>
        private long hiddenValue;

        public ObscuredLong(long value)
        {
            hiddenValue = value;
        }

        public static implicit operator ObscuredLong(long value)
        {
            return new ObscuredLong(value);
        }

        public static implicit operator long(ObscuredLong value)
        {
            return value.hiddenValue;
        }

        public static ObscuredLong operator ++(ObscuredLong input)
        {
            return new ObscuredLong(input.hiddenValue + 1);
        }

        public static ObscuredLong operator --(ObscuredLong input)
        {
            return new ObscuredLong(input.hiddenValue - 1);
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredLong)
            {
                return Equals((ObscuredLong)obj);
            }
            if (obj is long)
            {
                return hiddenValue == (long)obj;
            }
            return false;
        }

        public bool Equals(ObscuredLong other)
        {
            return hiddenValue.Equals(other.hiddenValue);
        }

        public override int GetHashCode()
        {
            return hiddenValue.GetHashCode();
        }

        public int CompareTo(ObscuredLong other)
        {
            return hiddenValue.CompareTo(other.hiddenValue);
        }

        public int CompareTo(long other)
        {
            return hiddenValue.CompareTo(other);
        }

        public int CompareTo(object obj)
        {
            if (obj is ObscuredLong)
            {
                return CompareTo((ObscuredLong)obj);
            }
            return hiddenValue.CompareTo(obj);
        }

        public override string ToString()
        {
            return hiddenValue.ToString();
        }

        public string ToString(string format)
        {
            return hiddenValue.ToString(format);
        }

        public string ToString(IFormatProvider provider)
        {
            return hiddenValue.ToString(provider);
        }

        public string ToString(string format, IFormatProvider provider)
        {
            return hiddenValue.ToString(format, provider);
        }
    }
}
