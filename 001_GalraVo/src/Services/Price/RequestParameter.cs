namespace GalraVo.Services.Price
{
    /// <summary>
    /// One query-string name and value pair for PriceServices requests.
    /// </summary>
    public class RequestParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public RequestParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
