/*
 * Pairs a numeric error id with its message text, with no validation.
 */
namespace GalraVo.Configurations
{
    public class ErrorCode
    {
        public int ErrorId { get; set; }
        public string ErrorMessage { get; set; }
    }
}
