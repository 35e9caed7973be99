/*
 * Holds one row identified by SoTK, MaCK and MaKhoanVay, with its other fields, aLevelText_VN and
 * aLevelText_EN included, as strings.
 */
namespace GalraVo.Models
{
    public class MarMorOrderInfo
    {
        public string SoTK { get; set; }
        public string MaCK { get; set; }
        public string MaKhoanVay { get; set; }
        public string SoduDauNgay { get; set; }
        public string Sodu { get; set; }
        public string aPayPending { get; set; }
        public string aMarMorRate { get; set; }
        public string aStartDate { get; set; }
        public string aLevelText_VN { get; set; }
        public string aLevelText_EN { get; set; }
        /// <summary>
        /// isSellable and aExtendable are strings, not booleans, so callers compare their text.
        /// </summary>
        public string isSellable { get; set; }
        public string aExtendable { get; set; }
    }
}
