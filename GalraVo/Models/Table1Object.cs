/*
 * Wraps a JSON object whose payload sits under the key "Table1" and deserializes that payload into
 * TData.
 */
using Newtonsoft.Json;
namespace GalraVo.Models
{
    public class Table1Object<TData>
    {
        [JsonProperty("Table1")]
        public TData Table1   { get; set; }   
    }
}
