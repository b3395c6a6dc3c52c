/*
 * Holds label visibility switches, all off by default, and a font scale factor that starts at
 * zero.
 */
namespace Zalvalix.Service.SketchAndDoc
{
    public class DisplayOptions
    {
        public bool IsShowAreaLabels { get; set; } = false;
        public bool IsShowCircumferenceLabels { get; set; } = false;
        public bool IsShowDistanceLabels { get; set; } = false;
        public double FontScaleFactor { get; set; } = 0;
    }
}
