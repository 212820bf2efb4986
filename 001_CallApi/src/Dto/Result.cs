
/*
 * Result envelope whose Code sign decides its state: 0 is OK, negative is error and positive is
 * warning. A bool converts implicitly: true gives an OK result and false gives an error with an
 * empty message.
 */
namespace CallApi.Dto
{
    public class Result
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public ResultType Type { get; set; }

        public bool IsOk()
        {
            return Code == 0;
        }
        public bool IsError()
        {
            return Code < 0;
        }
        public bool IsWarning()
        {
            return Code > 0;
        }

        /// <summary>
        /// Changes this instance in place, as HttpUtilities does after catching an exception.
        /// </summary>
        public void Error(string message)
        {
            Message = message;
            Type = ResultType.Error;
            Code = -1;
        }

        public void Warning(string message)
        {
            Message = message;
            Type = ResultType.Warning;
            Code = 1;
        }

        public static Result ErrorStatic(string message="")
        {
            return new Result { Message = message, Type = ResultType.Error, Code = -1 };
        }

        public static implicit operator Result(bool value)
        {
            return value ? new Result() : ErrorStatic();
        }

    }

    public class Result<T> : Result
    {
        public T Item { get; set; }

        /// <summary>
        /// Hides the base factory with new so the generic implicit conversion below returns a
        /// Result&lt;T&gt;; Item stays at its default.
        /// </summary>
        public new static Result<T> ErrorStatic(string message="")
        {
            return new Result<T> { Message = message, Type = ResultType.Error, Code = -1 };
        }

        public static implicit operator Result<T>(bool value)
        {
            return value ? new Result<T>() : ErrorStatic();
        }
    }
}
