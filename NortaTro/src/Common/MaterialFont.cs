namespace NortaTro.Common
{
    /// <summary>
    /// Glyphs of the MaterialDesignIcons font.
    /// </summary>
    public static class MaterialFont
    {
        public const string Close = "\U000F0156";
    }
}
