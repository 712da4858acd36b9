namespace DordeRen.Data
{
    /// <summary>
    /// Outcome of a check; None until one has run.
    /// </summary>
    public enum ResultType
    {
        None,
        Success,
        Failed
    }
}
