/*
 * Wraps one string in a lowercase payload property for an H2Api request.
 */
namespace TormeRa.Dto.H2Api
{
    public class IntesaRequestDto
    {
        public string payload { get; set; }
    }
}
