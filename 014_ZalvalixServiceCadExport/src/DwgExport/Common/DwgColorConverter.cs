using System.Collections.Generic;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.CadExport.TeighaLib;

namespace Zalvalix.Service.CadExport.DwgExport.Common
{
    /// <summary>
    /// Keeps the default color formatting of sketch elements
    /// </summary>
    public static class DwgColorConverter
    {
        /// <summary>
        /// A new dictionary is built on every call, so callers may change it without side effects.
        /// </summary>
        public static Dictionary<SketchElementColor, TeighaColor> GetSketchColors()
        {
            return new Dictionary<SketchElementColor, TeighaColor>
            {
                { SketchElementColor.ByLayer, TeighaColor.ByLayer },
                { SketchElementColor.Dispose, TeighaColor.Orange },
                { SketchElementColor.Obstacle, TeighaColor.Yellow },
                { SketchElementColor.OutPolygon, TeighaColor.Blue },
                { SketchElementColor.InPolygon, TeighaColor.Green },
                { SketchElementColor.Maintenance, TeighaColor.Grey },
                { SketchElementColor.Measurement, TeighaColor.Red }
            };
        }

        public static TeighaColor ConvertColor(SketchElementColor sketchColor)
        {
            // A colour missing from the map throws KeyNotFoundException.
            return GetSketchColors()[sketchColor];
        }
    }
}
