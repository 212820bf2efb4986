
/*
 * Result envelope where Code 0 means success and any other code means failure, with static
 * factories for error and warning results. The generic subclass adds an Item payload. Typed
 * converts an untyped result into it and copies Code and Message.
 */
namespace CallApi.Dto
{
    public class LoginUnificataCommonResultDTO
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
            // Any nonzero code counts, so a Warning built with code 3 also gives IsError true.
            return Code != 0;
        }

        public static LoginUnificataCommonResultDTO Error(int code, string message = null)
        {
            return new LoginUnificataCommonResultDTO
            {
                Code = code,
                Message = message,
                Type = ResultType.Error
            };
        }

        public static LoginUnificataCommonResultDTO Ok()
        {
            // Every property keeps its default, so Code is 0 and IsOk holds.
            return new LoginUnificataCommonResultDTO();
        }

        public LoginUnificataCommonResultDTO<T> Typed<T>()
        {
            // Type is not copied, so an error converted here loses its ResultType but keeps Code,
            // and IsError still works.
            return new LoginUnificataCommonResultDTO<T>
            {
                Code = Code,
                Message = Message
            };
        }
        public LoginUnificataCommonResultDTO<T> Typed<T>(T value)
        {
            return new LoginUnificataCommonResultDTO<T>
            {
                Code = Code,
                Message = Message,
                Item = value
            };
        }
    }

    public class LoginUnificataCommonResultDTO<T> : LoginUnificataCommonResultDTO
    {
        public T Item { get; set; }

        /// <summary>
        /// Only the generic class offers Warning; the base class has none.
        /// </summary>
        public static LoginUnificataCommonResultDTO<T> Warning(int code, string message = null)
        {
            return new LoginUnificataCommonResultDTO<T>
            {
                Code = code,
                Message = message,
                Type = ResultType.Warning
            };
        }

        public static LoginUnificataCommonResultDTO<T> Error(int code, string message = null)
        {
            return new LoginUnificataCommonResultDTO<T>
            {
                Code = code,
                Message = message,
                Type = ResultType.Error
            };
        }
    }
}
