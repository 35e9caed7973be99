namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Futures gateway error code with its Vietnamese and English messages.
    /// </summary>
    public class ErrorCodeDto
    {
        public long ErrorId { get; set; }

        public string ErrorMessageVn { get; set; }

        public string ErrorMessageEn { get; set; }

        public string Aholder { get; set; }
    }
}
