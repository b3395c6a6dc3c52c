namespace DistoAppKia.Helpers
{
    /// <summary>
    /// Thickness ids of sketch lines, thinnest first, as stored in their styles; 0 is the default
    /// style's thickness.
    /// </summary>
    public static class SketchLineThickness
    {
        public const int ThicknessLevel1 = 0;
        public const int ThicknessLevel2 = 1;
        public const int ThicknessLevel3 = 2;
        public const int ThicknessLevel4 = 3;
        public const int ThicknessLevel5 = 4;
        public const int ThicknessLevel6 = 5;
    }
}
