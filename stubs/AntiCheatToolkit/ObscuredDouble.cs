// Stand-in for the Anti-Cheat Toolkit's ObscuredDouble (no SDK here): behaves as a plain double.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredDouble : IEquatable<ObscuredDouble>, IComparable<ObscuredDouble>, IComparable<double>, IComparable, IFormattable
    {
        /// <summary>
        /// Kept as the plain double in this stub; the toolkit's ObscuredDouble holds only an
        /// encrypted form and its key in its fields.
        /// </summary>
        private double hiddenValue;

        public ObscuredDouble(double value)
        {
            hiddenValue = value;
        }

        public static implicit operator ObscuredDouble(double value)
        {
            return new ObscuredDouble(value);
        }

        public static implicit operator double(ObscuredDouble value)
        {
            return value.hiddenValue;
        }

        public static ObscuredDouble operator ++(ObscuredDouble input)
        {
            return new ObscuredDouble(input.hiddenValue + 1);
        }

        public static ObscuredDouble operator --(ObscuredDouble input)
        {
            return new ObscuredDouble(input.hiddenValue - 1);
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredDouble)
            {
                return Equals((ObscuredDouble)obj);
            }
            if (obj is double)
            {
                return hiddenValue == (double)obj;
            }
            return false;
        }

        public bool Equals(ObscuredDouble other)
        {
            return hiddenValue.Equals(other.hiddenValue);
        }

        public override int GetHashCode()
        {
            return hiddenValue.GetHashCode();
        }

        public int CompareTo(ObscuredDouble other)
        {
            return hiddenValue.CompareTo(other.hiddenValue);
        }

        public int CompareTo(double other)
        {
            return hiddenValue.CompareTo(other);
        }

        public int CompareTo(object obj)
        {
            if (obj is ObscuredDouble)
            {
                return CompareTo((ObscuredDouble)obj);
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
