/*
 * Reads a row id and the Info array of key and value string pairs into an ObservableCollection.
 * RowID binds by its own property name.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace GalraVo.Models.Derivatves
{
    public class QuoteDSList
    {
        public string RowID { get; set; }

        [JsonProperty("Info")]
        public ObservableCollection<QuoteDS> QuoteDSListAll { get; set; }
    }

    public class QuoteDS
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
