/*
 * Uses the same wrapper shape, reading the payload under the JSON key "Table" into TData.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class TableObject<TData>
    {
        
            [JsonProperty("Table")]
            public TData Table   { get; set; }   
        
    }
}
