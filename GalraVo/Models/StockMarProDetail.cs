/*
 * Holds one row identified by MaCK, with KL, KLMuaChoVe, QuyenChoVe, GiaTriTT, GiaTriTS, TLSM,
 * TLSMQ and SMBTCK all kept as strings bound to JSON by property name.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class StockMarProDetail
    {
        public string MaCK { get; set; }
        public string KL { get; set; }
        public string KLMuaChoVe { get; set; }
        public string QuyenChoVe { get; set; }
        public string GiaTriTT { get; set; }
        public string GiaTriTS { get; set; }
        public string TLSM { get; set; }
        public string TLSMQ { get; set; }
        
        public string SMBTCK { get; set; }
        
    }
}
