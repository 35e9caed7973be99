namespace GalraVo.Models
{
    /// <summary>
    /// Generic server reply. Code here is an int, unlike JsonObject, where it is a string.
    /// </summary>
    public class ResponseModel<TData>
    {
        public int Code { get; set; }

        /// <summary>
        /// Thong bao
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Data
        /// </summary>
        public TData Data { get; set; }
    }
}
