/*
 * Describes one stock entry under the Mor_Stock_ prefix, with its ids, balance, price and exchange
 * all as strings bound to JSON by property name.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class Mor_StockInfo
    {
        public string Mor_Stock_ID { get; set; }
        public string Mor_Stock_Asecabb { get; set; }
        public string Mor_Stock_Avai_bal { get; set; }
        
        public string Mor_Stock_aType { get; set; }
        public string Mor_Stock_asttid { get; set; }
        public string Mor_Stock_asttlegid { get; set; }
        public string Mor_Stock_asttseq { get; set; }
        public string Mor_Stock_asttdte { get; set; }
        public string Mor_Stock_price { get; set; }
        /// <summary>
        /// Mor_Stock_exchage is spelled as shown, and the JSON key must use that spelling for the
        /// value to bind.
        /// </summary>
        public string Mor_Stock_exchage { get; set; }
        public string Mor_Stock_aType2 { get; set; }
        
        /// <summary>
        /// Mor_Stock_Selectable is a string, not a bool, so callers compare its text.
        /// </summary>
        public string Mor_Stock_Selectable { get; set; }
        
        public string Mor_Stock_MortQtty { get; set; }
        
        public string Mor_Stock_ASPECIALRATE { get; set; }
    }
}
