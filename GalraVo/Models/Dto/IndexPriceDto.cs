using System;
using System.Collections.Generic;
using System.Globalization;
using GalraVo.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Pushed index changes, keyed by index code and then by IndexModel property name.
    /// </summary>
    [JsonConverter(typeof(IndexPriceConverter))]
    public class IndexPriceDto : Dictionary<string, Dictionary<string, string>>
    {
    }

    /// <summary>
    /// Reads the feed's "INDEX_FIELD" pairs, given as [key, value] arrays or as a flat object, or an
    /// already nested object, into an IndexPriceDto; feed keys it does not know are skipped.
    /// </summary>
    public class IndexPriceConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(IndexPriceDto);

        public override bool CanWrite => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.Null) return null;
            var result = new IndexPriceDto();
            if (token is JArray pairs)
            {
                foreach (var pair in pairs)
                    if (pair is JArray item && item.Count >= 2)
                        AddFeedValue(result, item[0].ToString(), item[1]);
            }
            else if (token is JObject fields)
            {
                foreach (var field in fields.Properties())
                {
                    if (field.Value is JObject nested)
                    {
                        foreach (var property in nested.Properties())
                            if (IndexPropertyHelper.PropertyIndex.ContainsKey(property.Name))
                                Add(result, field.Name, property.Name, property.Value);
                    }
                    else
                    {
                        AddFeedValue(result, field.Name, field.Value);
                    }
                }
            }
            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        private static void AddFeedValue(IndexPriceDto result, string feedKey, JToken value)
        {
            var separator = feedKey.IndexOf('_');
            if (separator <= 0) return;
            if (!IndexPropertyHelper.KeyIndex.TryGetValue(feedKey.Substring(0, separator), out var indexCode)) return;
            if (!IndexPropertyHelper.SubKeyIndex.TryGetValue(feedKey.Substring(separator + 1), out var propertyName)) return;
            Add(result, indexCode, propertyName, value);
        }

        private static void Add(IndexPriceDto result, string indexCode, string propertyName, JToken value)
        {
            if (value == null || value.Type == JTokenType.Null) return;
            if (!result.TryGetValue(indexCode, out var properties))
                result[indexCode] = properties = new Dictionary<string, string>();
            properties[propertyName] = value is JValue scalar
                ? Convert.ToString(scalar.Value, CultureInfo.InvariantCulture)
                : value.ToString(Formatting.None);
        }
    }
}
