namespace DordeRen.Data
{
    /// <summary>
    /// Progress of one step in a StepFrame.
    /// </summary>
    public enum StepStatus
    {
        Waiting,
        UnderWay,
        Complete
    }
}
