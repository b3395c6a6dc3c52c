namespace DistoAppKia.Helpers
{
    /// <summary>
    /// Colour ids of sketch lines and points, as stored in their styles; 0 (black) is the default
    /// style's colour.
    /// </summary>
    public static class SketchLineColor
    {
        public const int Black = 0;
        public const int Grey = 1;
        public const int Orange = 2;
        public const int Green = 3;
        public const int Blue = 4;
        public const int Yellow = 5;
        public const int Red = 6;
    }
}
