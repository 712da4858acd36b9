namespace DordeRen.Data
{
    /// <summary>
    /// Result of an operation: its data, a message and the result type.
    /// </summary>
    public class OperationResult<T>
    {
        public T Data { get; set; }

        public string Message { get; set; }

        public ResultType ResultType { get; set; }
    }

    /// <summary>
    /// Builds the results of a check that passes or fails.
    /// </summary>
    public static class OperationResult
    {
        public static OperationResult<bool> Success()
        {
            return new OperationResult<bool> { Data = true, ResultType = ResultType.Success };
        }

        public static OperationResult<bool> Failed(string message)
        {
            return new OperationResult<bool> { Data = false, Message = message, ResultType = ResultType.Failed };
        }
    }
}
