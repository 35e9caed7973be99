using Newtonsoft.Json;

namespace GalraVo.Models.Configurations
{
    /// <summary>
    /// Account error code with Vietnamese and English messages, keyed by server id.
    /// </summary>
    public class AccountErrorCodeInfo
    {
        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty("AID")]
        public long Id { get; set; }

        /// <summary>
        /// Error Code
        /// </summary>
        [JsonProperty("AERRORCODE")]
        public long ErrorCode { get; set; }
        /// <summary>
        /// Error messsages
        /// </summary>
        [JsonProperty("AMESSAGEVN")]
        public string ErrorMessage_VN { get; set; }

        /// <summary>
        /// Error messsages
        /// </summary>
        [JsonProperty("AMESSAGEEN")]
        public string ErrorMessage_EN { get; set; }

        /// <summary>
        /// Remarks
        /// </summary>
        [JsonProperty("AREMARKS")]
        public string Remark { get; set; }



    }
}
