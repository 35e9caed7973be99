namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Margin state of the account: a code 0 to 4 and the server's text for it.
    /// </summary>
    public class MarginDto
    {
        public int StateCode { get; set; }
        public string State { get; set; }
    }
}
