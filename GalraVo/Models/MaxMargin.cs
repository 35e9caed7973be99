/*
 * Plain holder for a client's margin limits as whole numbers, together with an error code and
 * message.
 */
namespace GalraVo.Models
{
    public class MaxMargin
    {
        public string ClientCode { get; set; }
        public long DFPTS4P { get; set; }
        public long DFPTS4W { get; set; }
        public long DVSD4W { get; set; }
        public long DVSD { get; set; }
        public long ErrorCode { get; set; }
        public string ErrorMess { get; set; }
    }
}
