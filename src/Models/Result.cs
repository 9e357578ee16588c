namespace MobileApp.Models
{
    /// <summary>
    /// The server's answer envelope. A refusal has IsSuccess false and says why in Message.
    /// </summary>
    public class Result
    {
        public bool IsSuccess { get; set; }
        public bool IsFailure => !IsSuccess;
        public string Message { get; set; }
        public ErrorInfo ErrorInfo { get; set; }
    }

    public class Result<T> : Result
    {
        public T Data { get; set; }
    }

    public enum ErrorCode
    {
        None,
        Validation,
        NotFound,
        Unauthorized,
        Error
    }
}
