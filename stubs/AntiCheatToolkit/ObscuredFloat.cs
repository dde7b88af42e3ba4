// Stand-in for the Anti-Cheat Toolkit's ObscuredFloat (no SDK here): behaves as a plain float.
using System;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    [JsonConverter(typeof(ObscuredJsonConverter))]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>, IComparable<float>, IComparable, IFormattable
    {
        /// <summary>
        /// Kept as the plain float in this stub; the toolkit's ObscuredFloat holds only an
        /// encrypted form and its key in its fields.
        /// </summary>
        private float hiddenValue;

        public ObscuredFloat(float value)
        {
            hiddenValue = value;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.hiddenValue;
        }

        public static ObscuredFloat operator ++(ObscuredFloat input)
        {
            return new ObscuredFloat(input.hiddenValue + 1);
        }

        public static ObscuredFloat operator --(ObscuredFloat input)
        {
            return new ObscuredFloat(input.hiddenValue - 1);
        }

        public override bool Equals(object obj)
        {
            if (obj is ObscuredFloat)
            {
                return Equals((ObscuredFloat)obj);
            }
            if (obj is float)
            {
                return hiddenValue == (float)obj;
            }
            return false;
        }

        public bool Equals(ObscuredFloat other)
        {
            return hiddenValue.Equals(other.hiddenValue);
        }

        public override int GetHashCode()
        {
            return hiddenValue.GetHashCode();
        }

        public int CompareTo(ObscuredFloat other)
        {
            return hiddenValue.CompareTo(other.hiddenValue);
        }

        public int CompareTo(float other)
        {
            return hiddenValue.CompareTo(other);
        }

        public int CompareTo(object obj)
        {
            if (obj is ObscuredFloat)
            {
                return CompareTo((ObscuredFloat)obj);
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
