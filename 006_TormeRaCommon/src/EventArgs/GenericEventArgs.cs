/*
 * Event payloads carrying one or two typed values, set once in the constructor and read-only
 * afterwards.
 */
namespace TormeRa.Common.EventArgs
{
    public class GenericEventArgs<T> : System.EventArgs
    {
        public GenericEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    public class GenericEventArgs<T1, T2> : System.EventArgs
    {
        public GenericEventArgs(T1 value1, T2 value2)
        {
            Value1 = value1;
            Value2 = value2;
        }

        public T1 Value1 { get; }

        public T2 Value2 { get; }
    }
}
