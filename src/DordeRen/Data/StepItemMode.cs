namespace DordeRen.Data
{
    /// <summary>
    /// Position of a StepPolygon in a sequence, which decides its outline.
    /// </summary>
    public enum StepItemMode
    {
        FirstItem,
        DefaultItem,
        LastItem
    }
}
