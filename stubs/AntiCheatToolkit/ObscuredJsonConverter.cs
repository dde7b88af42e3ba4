// Stand-in for the Anti-Cheat Toolkit's obscured types in JSON (no SDK here): they save and load as their plain values.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Writes an obscured value as the plain number, bool or string and reads it back from one.
    /// </summary>
    public class ObscuredJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            Type type = Nullable.GetUnderlyingType(objectType) ?? objectType;
            return type == typeof(ObscuredInt) || type == typeof(ObscuredLong) || type == typeof(ObscuredFloat)
                || type == typeof(ObscuredDouble) || type == typeof(ObscuredBool) || type == typeof(ObscuredString);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
            }
            else if (value is ObscuredInt)
            {
                writer.WriteValue((int)(ObscuredInt)value);
            }
            else if (value is ObscuredLong)
            {
                writer.WriteValue((long)(ObscuredLong)value);
            }
            else if (value is ObscuredFloat)
            {
                writer.WriteValue((float)(ObscuredFloat)value);
            }
            else if (value is ObscuredDouble)
            {
                writer.WriteValue((double)(ObscuredDouble)value);
            }
            else if (value is ObscuredBool)
            {
                writer.WriteValue((bool)(ObscuredBool)value);
            }
            else
            {
                writer.WriteValue((string)(ObscuredString)value);
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            Type type = Nullable.GetUnderlyingType(objectType) ?? objectType;
            object raw = reader.Value;
            if (reader.TokenType == JsonToken.Null || reader.TokenType == JsonToken.Undefined)
            {
                if (type == typeof(ObscuredString) || type != objectType)
                {
                    return null;
                }
                return Activator.CreateInstance(type);
            }
            if (reader.TokenType == JsonToken.StartObject || reader.TokenType == JsonToken.StartArray)
            {
                throw new JsonSerializationException("Expected a plain value for " + type.Name + ", got " + reader.TokenType + ".");
            }

            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(ObscuredInt))
            {
                return new ObscuredInt(Convert.ToInt32(raw, inv));
            }
            if (type == typeof(ObscuredLong))
            {
                return new ObscuredLong(Convert.ToInt64(raw, inv));
            }
            if (type == typeof(ObscuredFloat))
            {
                return new ObscuredFloat(Convert.ToSingle(raw, inv));
            }
            if (type == typeof(ObscuredDouble))
            {
                return new ObscuredDouble(Convert.ToDouble(raw, inv));
            }
            if (type == typeof(ObscuredBool))
            {
                return new ObscuredBool(Convert.ToBoolean(raw, inv));
            }
            return new ObscuredString(Convert.ToString(raw, inv));
        }
    }
}
