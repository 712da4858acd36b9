namespace DordeRen.Data
{
    /// <summary>
    /// Theme skins; the name selects Themes/Skin{name}.xaml.
    /// </summary>
    public enum SkinType
    {
        Default
    }
}
