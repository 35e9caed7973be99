/*
 * Turns index market data from JSON into a list of IndexModel items; IndexModel adds bindable
 * background colours to the inherited index fields. The converter accepts either a JSON array of
 * index objects or a flat string dictionary. For a dictionary, it picks one of two key tables from
 * IndexPropertyHelper and builds each index by composing key names. Any failure on the dictionary
 * path is logged through CrashesHelper and gives null.
 */
using System.Collections.Generic;
using System.Drawing;
using GalraVo.Helpers;
using GalraVo.Models.Dto;
using GalraVo.Resources;
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class IndexModel : IndexDto
    {
        /// <summary>
        /// Colours use System.Drawing.Color and start as Color.Empty, so IsEmpty is true until a
        /// colour is assigned.
        /// </summary>
        private Color _colorTotalQtyBg = Color.Empty;
        private Color _colorTotalValBg = Color.Empty;
        private Color _colorChangeBg = Color.Empty;
        private Color _colorChangePercentBg = Color.Empty;
        public Color ColorChangeBg
        {
            get { return _colorChangeBg; }
            set { SetProperty(ref _colorChangeBg, value); }
        }

        public Color ColorTotalQtyBg
        {
            get { return _colorTotalQtyBg; }
            set { SetProperty(ref _colorTotalQtyBg, value); }
        }

        public Color ColorTotalValBg
        {
            get { return _colorTotalValBg; }
            set { SetProperty(ref _colorTotalValBg, value); }
        }

        public Color ColorChangePercentBg
        {
            get { return _colorChangePercentBg; }
            set { SetProperty(ref _colorChangePercentBg, value); }
        }
    }

    /// <summary>
    /// The attribute makes Newtonsoft.Json route every deserialization of IndexModelExtend through
    /// IndexConverter.
    /// </summary>
    [JsonConverter(typeof(IndexConverter))]
    public class IndexModelExtend : List<IndexModel>
    {
    }

    public class IndexConverter : JsonConverter
    {
        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            // Array input is read as a plain list of IndexModel; any
            // other token falls through to the dictionary path.
            if (reader.TokenType == JsonToken.StartArray)
            {
                var list = new IndexModelExtend();
                list.AddRange(serializer.Deserialize<List<IndexModel>>(reader));
                return list;
            }
            try
            {
                // A token that cannot be read as a string-to-string object throws here, lands in
                // the catch below and results in null.
                var data = serializer.Deserialize(reader, typeof(Dictionary<string, string>));
                if (data == null)
                {
                    return null;
                }
                var dic = data as Dictionary<string, string>;

                //Check if dictionary is HNX or HSX
                //HSX
                if (dic.ContainsKey("STAT_ControlCode"))
                {
                    return ConvertDicToList(IndexPropertyHelper.KeyIndexHsx, IndexPropertyHelper.SubKeyIndexHsx, dic);
                }
                //HNX
                else
                {
                    return ConvertDicToList(IndexPropertyHelper.KeyIndexHnx, IndexPropertyHelper.SubKeyIndexHnx, dic);
                }
            }
            catch (System.Exception ex)
            {
                // This also catches KeyNotFoundException from ConvertDicToList, so one missing
                // composed key discards the whole list rather than leaving a gap.
                CrashesHelper.TrackError(ex);
            }
            return null;
        }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Only reading is supported; serializing an IndexModelExtend through this converter
            // throws.
            throw new System.NotSupportedException();
        }

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(IndexModelExtend);
        }
        /// <summary>
        /// Builds one IndexModel per keyIndex entry, in that dictionary's enumeration order. Each
        /// field is read from the key formed by the index prefix, an underscore and the sub-key
        /// name: prefix P with sub-key S reads dic["P_S"]. The sub-key's number, 0 to 7, picks the
        /// field, and any other number is ignored.
        /// </summary>
        private List<IndexModel> ConvertDicToList(Dictionary<int, string> keyIndex, Dictionary<int, string> subKeyIndex,
            Dictionary<string, string> dic)
        {
            var indices = new IndexModelExtend();
            foreach (var indexKey in keyIndex)
            {
                IndexModel index = new IndexModel();
                index.IndexCode = IndexPropertyHelper.KeyIndex[indexKey.Value];
                foreach (var subKeyIndexs in subKeyIndex)
                {
                    var key = indexKey.Value + "_" + subKeyIndexs.Value;
                    switch (subKeyIndexs.Key)
                    {
                        case 0:
                            index.IndexValue = dic[key];
                            break;
                        case 1:
                            index.TotalQty = dic[key];
                            break;
                        case 2:
                            // TotalValue is the raw text followed by a space and the
                            // AppResources._1143 string.
                            index.TotalValue = dic[key] + " " + AppResources._1143;
                            break;
                        case 3:
                            index.ChangePercent = dic[key];
                            break;
                        case 4:
                            index.Change = dic[key];
                            break;
                        case 5:
                            index.CountInc = dic[key];
                            break;
                        case 6:
                            index.CountEqual = dic[key];
                            break;
                        case 7:
                            index.CountDown = dic[key];
                            break;
                    }
                }
                indices.Add(index);
            }
            // Declared as List<IndexModel> but built as IndexModelExtend, so ReadJson returns the
            // type the converter was asked for.
            return indices;
        }
    }
}
