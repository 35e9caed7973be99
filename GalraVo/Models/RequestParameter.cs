namespace GalraVo.Models
{
    /// <summary>
    /// One name and value pair of a request.
    /// </summary>
    public class RequestParameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public RequestParameter(string name, object value)
        {
            Name = name;
            Value = value;
        }
    }
}
