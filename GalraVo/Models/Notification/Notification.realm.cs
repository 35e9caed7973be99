/*
 * Defines the notification record stored in Realm and filled from JSON with A-prefixed keys, plus
 * the response shape of a notification request. NotiModelExtension keeps every server field as a
 * string except its int ID, which is the Realm primary key. It adds [Ignored] properties that are
 * computed on each read for the view rather than stored. ScheduleDate feeds ScheduleDateTmp, which
 * in turn feeds TimeSent, so both depend on the schedule date being in a format DateHelper can
 * parse.
 */
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;
using Newtonsoft.Json;
using Realms;
using System;
using System.Linq;

namespace GalraVo.Models.Notification
{
    public class NotiModelExtension : RealmObject
    {
        /// <summary>
        /// AID must be unique among stored notifications because it is the Realm primary key.
        /// </summary>
        [PrimaryKey]
        [JsonProperty(PropertyName = "AID")]
        public int ID { get; set; }

        [JsonProperty(PropertyName = "ACLIENTCODE")]
        public string ClientCode { get; set; }

        [JsonProperty(PropertyName = "ATYPE")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "ATITLE")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "ACONTENT")]
        public string Content { get; set; }

        [JsonProperty(PropertyName = "ASUBCONTENT")]
        public string SubContent { get; set; }

        [JsonProperty(PropertyName = "AIMAGE")]
        public string Image { get; set; }

        [JsonProperty(PropertyName = "ASILENT")]
        public string Silent { get; set; }

        [JsonProperty(PropertyName = "AURL")]
        public string Url { get; set; }

        [Ignored]
        public bool IsShowIconNavigationNoti
        {
            get
            {
                // The icon is shown by default; only types listed in NotiTypeHasUrl also need a
                // non-empty Url, so such a type with a null or empty Url yields false.
                var value = true;
                if (TradingConstants.NotiTypeHasUrl.Contains(Type))
                {
                    value = !string.IsNullOrEmpty(Url);
                }
                return value;
            }
        }

        [JsonProperty(PropertyName = "ACREATEDATE")]
        public string CreateDate { get; set; }

        [JsonProperty(PropertyName = "ASCHEDULEDATE")]
        public string ScheduleDate { get; set; }

        [Ignored]
        public DateTime ScheduleDateTmp
        {
            get
            {
                // Parsed anew from the stored string on every read; nothing is cached.
                return DateHelper.ConvertStringToDateTime(ScheduleDate);
            }
        }

        [JsonProperty(PropertyName = "ATARGETAPP")]
        public string TargetApp { get; set; }

        [JsonProperty(PropertyName = "ASOURCE")]
        public string Source { get; set; }

        [JsonProperty(PropertyName = "ASENTDATE")]
        public string SentDate { get; set; }

        [Ignored]
        public string TimeSent
        {
            get
            {
                // Built from the schedule date, not from SentDate.
                return DateHelper.CheckTimeNoti(ScheduleDateTmp);
            }
        }

        [JsonProperty(PropertyName = "ANOTIFICATIONID")]
        public string NotificationID { get; set; }

        [JsonProperty(PropertyName = "ASTATUSCODE")]
        public string StatusCode { get; set; }

        [JsonProperty(PropertyName = "ASTATUSDETAIL")]
        public string StatusDetail { get; set; }

        [JsonProperty(PropertyName = "AREADSTATUS")]
        public string ReadStatus { get; set; }

        [JsonProperty(PropertyName = "ADATA")]
        public string Data { get; set; }

        [JsonProperty(PropertyName = "ATITLE_EN")]
        public string Title_EN { get; set; }

        [JsonProperty(PropertyName = "ACONTENT_EN")]
        public string Content_EN { get; set; }

        [JsonProperty(PropertyName = "ASUBCONTENT_EN")]
        public string SubContent_EN { get; set; }

        [JsonProperty(PropertyName = "RNUM")]
        public string Number { get; set; }

        private int _maxLinesLabelSubContent;
        [Ignored]
        public int MaxLinesLabelSubContent
        {
            // A zero backing value, the default before any set, reads as 2, so assigning 0 also
            // restores two lines.
            get => _maxLinesLabelSubContent == 0 ? 2 : _maxLinesLabelSubContent;
            set
            {
                _maxLinesLabelSubContent = value;
                // Raises the change notification by its literal name so bound labels refresh when
                // the line limit changes.
                RaisePropertyChanged("MaxLinesLabelSubContent");
            }
        }
    }

    /// <summary>
    /// Plain response model, not persisted; ErrorCode and CountOut arrive as numbers while MaxID
    /// stays a string.
    /// </summary>
    public class NotiResponseModel
    {
        [JsonProperty(PropertyName = "ClientCode")]
        public string ClientCode { get; set; }


        [JsonProperty(PropertyName = "IdNoti")]
        public string IDNoti { get; set; }

        [JsonProperty(PropertyName = "ErrorCode")]
        public long ErrorCode { get; set; }

        [JsonProperty(PropertyName = "ErrorMess")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "Appname")]
        public string AppName { get; set; }

        [JsonProperty(PropertyName = "Maxid")]
        public string MaxID { get; set; }

        [JsonProperty(PropertyName = "CountOut")]
        public long Count { get; set; }

        [JsonProperty(PropertyName = "Deviceid")]
        public string DeviceID { get; set; }

        [JsonProperty(PropertyName = "Useragent")]
        public string Useragent { get; set; }
    }
}
