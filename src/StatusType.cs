namespace DordeRen.Controls
{
    /// <summary>
    /// State shown by a StatusLight.
    /// </summary>
    public enum StatusType
    {
        Working,
        Idle,
        Uninitialized,
        UnWorking
    }
}
