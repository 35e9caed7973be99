/*
 * Generic JSON envelope pairing a string Code and Message with a typed Data payload.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    internal class JsonObject<T>
    {
        [JsonProperty("Code")]
        public string Code { get; set; }

        [JsonProperty("Message")]
        public string Message { get; set; }

        [JsonProperty("Data")]
        public T Data { get; set; }
    }
}
