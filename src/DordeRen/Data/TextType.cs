namespace DordeRen.Data
{
    /// <summary>
    /// Kind of text a HitTextBox accepts.
    /// </summary>
    public enum TextType
    {
        Common,
        Int,
        Double
    }
}
