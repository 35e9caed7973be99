/*
 * Holds seven string fields, SoTK through TraNoMarginPending, each bound to JSON by property name.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class InitOrderForm
    {
        public string SoTK { get; set; }
        public string TienDuocVay { get; set; }
        public string Tilevay { get; set; }
        public string TienDuocVayDauNgay { get; set; }
        public string HanMuc { get; set; }
        public string DuNoMargin { get; set; }
        
        public string TraNoMarginPending { get; set; }
    }
}
