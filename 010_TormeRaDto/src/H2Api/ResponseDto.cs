/*
 * Generic envelope with error text, an integer code and a typed msg.
 */
namespace TormeRa.Dto.H2Api
{
    public class ResponseDto<T>
    {
        public string error { get; set; }
        public T msg { get; set; }
        public int code { get; set; }
    }
}
