/*
 * Describes the JSON shape of a notification-detail response: NotiDetailTable holds the rows under
 * a "Table" key, and each NotiDetailModel row maps A-prefixed keys onto readable property names.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GalraVo.Models.Notification
{
    public class NotiDetailTable
    {
        public IEnumerable<NotiDetailModel> Table { get; set; }
    }

    public class NotiDetailModel
    {
        /// <summary>
        /// ID and Type are ints here, so the incoming AID and ATYPE values must convert to numbers,
        /// unlike NotiModelExtension where Type is a string.
        /// </summary>
        [JsonProperty(PropertyName = "AID")]
        public int ID { get; set; }

        [JsonProperty(PropertyName = "ATYPE")]
        public int Type { get; set; }

        [JsonProperty(PropertyName = "ATITLE")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "ACONTENT")]
        public string Content { get; set; }

        [JsonProperty(PropertyName = "ASUBCONTENT")]
        public string SubContent { get; set; }

        [JsonProperty(PropertyName = "ATITLE_EN")]
        public string Title_EN { get; set; }

        [JsonProperty(PropertyName = "ACONTENT_EN")]
        public string Content_EN { get; set; }

        [JsonProperty(PropertyName = "ASUBCONTENT_EN")]
        public string SubContent_EN { get; set; }

        /// <summary>
        /// Sent and create dates stay as unparsed strings.
        /// </summary>
        [JsonProperty(PropertyName = "ASENTDATE")]
        public string SentDate { get; set; }

        [JsonProperty(PropertyName = "ACREATEDATE")]
        public string CreateDate { get; set; }
    }
}
