/*
 * Holds one set of account figures, SucMuaBayCK through TrangThai, all as strings, so any
 * arithmetic or comparison needs parsing first.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    /// <summary>
    /// RHienTai, RXL, RDB, RBB and LaiSuat are strings as well, so comparing them directly orders
    /// text rather than values; for example, "9" sorts after "10".
    /// </summary>
    public class ClientMarproDetails
    {
        public string SucMuaBayCK { get; set; }
        public string TienMat { get; set; }
        public string TienBanChoVe { get; set; }
        public string TienDangChuyen { get; set; }
        public string TienTreoMua { get; set; }
        public string DuNo { get; set; }
        public string LaiVayLuyKe { get; set; }
        public string SMCS { get; set; }
        public string TongHanMuc { get; set; }
        public string RHienTai { get; set; }
        public string STCanBoSung { get; set; }
        public string RXL { get; set; }
        public string RDB { get; set; }
        public string RBB { get; set; }
        public string LaiSuat { get; set; }
        
        public string TrangThai { get; set; }
    }
}
