/*
 * Generic base giving each derived DTO an Id of type T.
 */
using TormeRa.Common;

namespace TormeRa.Dto
{
    public class BaseEntityDTO<T>
    {
        public T Id { get; set; }

    }
}
