// Stand-in for the Anti-Cheat Toolkit's ObscuredInt (no SDK here): behaves as a plain int.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>, IComparable<int>, IComparable, IFormattable
    {
        /// <summary>
        /// Kept as the plain int in this stub; the toolkit's ObscuredInt holds only an encrypted
        /// form and its key in its fields.
        /// </summary>
        private int hiddenValue;

        public ObscuredInt(int value)
        {
            hiddenValue = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.hiddenValue;
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return new ObscuredInt(input.hiddenValue + 1);
        }

        public static ObscuredInt operator --(ObscuredInt input)
        {
            return new ObscuredInt(input.hiddenValue - 1);
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredInt)
            {
                return Equals((ObscuredInt)obj);
            }
            if (obj is int)
            {
                return hiddenValue == (int)obj;
            }
            return false;
        }

        public bool Equals(ObscuredInt other)
        {
            return hiddenValue == other.hiddenValue;
        }

        public override int GetHashCode()
        {
            return hiddenValue.GetHashCode();
        }

        public int CompareTo(ObscuredInt other)
        {
            return hiddenValue.CompareTo(other.hiddenValue);
        }

        public int CompareTo(int other)
        {
            return hiddenValue.CompareTo(other);
        }

        public int CompareTo(object obj)
        {
            if (obj is ObscuredInt)
            {
                return CompareTo((ObscuredInt)obj);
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
