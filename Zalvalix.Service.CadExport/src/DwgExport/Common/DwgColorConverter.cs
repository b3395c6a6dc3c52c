/*
 * Maps sketch element colors to drawing colors: GetSketchColors builds the lookup table and the
 * ConvertColor extension method reads one entry from it. Black maps to ByLayer, so black elements
 * take the color of their layer rather than a fixed one.
 */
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
        public static Dictionary<SketchElementColor, TeighaColor> GetSketchColors()
        {
            // A new dictionary is built on every call, so callers may change the result without
            // affecting anyone else. A color with no entry makes ConvertColor throw
            // KeyNotFoundException.
            return new Dictionary<SketchElementColor, TeighaColor>
            {
                { SketchElementColor.Black, TeighaColor.ByLayer },
                { SketchElementColor.Orange, TeighaColor.Orange },
                { SketchElementColor.Yellow, TeighaColor.Yellow },
                { SketchElementColor.Blue, TeighaColor.Blue },
                { SketchElementColor.Green, TeighaColor.Green },
                { SketchElementColor.Grey, TeighaColor.Grey },
                { SketchElementColor.Red, TeighaColor.Red }
            };
        }

        public static TeighaColor ConvertColor(this SketchElementColor sketchColor)
        {
            return GetSketchColors()[sketchColor];
        }
    }
}
