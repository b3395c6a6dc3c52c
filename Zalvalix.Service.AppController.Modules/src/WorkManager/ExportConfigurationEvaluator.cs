/*
 * Works out which export formats to offer for the tiles currently selected in a work manager list.
 * EvaluateExports filters the selected tiles and routes by count: none gives an empty
 * configuration, one goes to the single-select path, and several go to the multi-select path. Both
 * paths get per-type flags from GetConfigForType, which maps a sketch type to a new
 * AvailableExportConfiguration. The multi-select path collects every sketch type present among the
 * tiles and combines their configurations so that a format stays enabled only if every type allows
 * it. Group project selections and selections without any sketch yield a configuration with
 * nothing set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class ExportConfigurationEvaluator
    {
        public AvailableExportConfiguration EvaluateExports(IList<WorkManagerListTile> items)
        {
            // The selection flag on each tile decides membership; the order of the input list is
            // kept but plays no part in the result.
            var selectedTiles = items.Where(item => item.IsSelected).ToList();
            if (selectedTiles.Count == 0)
            {
                return new AvailableExportConfiguration();
            }
            if (selectedTiles.Count == 1)
            {
                return EvaluateSingleSelectedExportConfiguration(selectedTiles.First());
            }
            return EvaluateMultiSelectExportConfiguration(selectedTiles);
        }

        public AvailableExportConfiguration EvaluateMultiSelectExportConfiguration(IList<WorkManagerListTile> selectedTiles)
        {
            // Any group project in the selection switches exports off for the whole selection,
            // whatever the other tiles contain.
            if (selectedTiles.Any(t => t.Item.ListType == WorkManagerListType.GroupProject))
            {
                return new AvailableExportConfiguration();
            }
            var allSelectedTypes = new List<SketchType>();
            // Each sketch type is listed once, however many tiles share it, so five tiles of the
            // same type reduce to a single entry here.
            foreach (SketchType type in Enum.GetValues(typeof(SketchType)))
            {
                if (selectedTiles.Any(t => IsOfType(type, t)))
                {
                    allSelectedTypes.Add(type);
                }
            }
            
            // Reached when no selected tile has a reachable sketch; IsOfType returns false for
            // those tiles, so they add no type.
            if (allSelectedTypes.Count == 0)
            {
                return new AvailableExportConfiguration();
            }
            // The first type's configuration becomes the accumulator, and each later type can only
            // switch flags off. For example, TriangleProfile plus RectangleProfile keeps JPG, both
            // PDFs, DXF 2D, DWG 2D and both raw formats, but drops DXF 3D and DWG 3D.
            // TriangleBased plus DistoScan leaves only PDF pro. Because AND does not depend on
            // order, the enum order of the loop does not change the result.
            AvailableExportConfiguration result = null;
            foreach (var type in allSelectedTypes)
            {
                var config = GetConfigForType(type);
                if (result == null)
                {
                    // Changing this object in place is fine, because GetConfigForType returns a
                    // new instance on every call.
                    result = config;
                    continue;
                }
                result.IsJpgEnabled = result.IsJpgEnabled && config.IsJpgEnabled;
                result.IsPdfBasicEnabled = result.IsPdfBasicEnabled && config.IsPdfBasicEnabled;
                result.IsPdfProEnabled = result.IsPdfProEnabled && config.IsPdfProEnabled;
                result.IsDwg2DEnabled = result.IsDwg2DEnabled && config.IsDwg2DEnabled;
                result.IsDwg3DEnabled = result.IsDwg3DEnabled && config.IsDwg3DEnabled;
                result.IsDwgRawEnabled = result.IsDwgRawEnabled && config.IsDwgRawEnabled;
                result.IsDxf2DEnabled = result.IsDxf2DEnabled && config.IsDxf2DEnabled;
                result.IsDxf3DEnabled = result.IsDxf3DEnabled && config.IsDxf3DEnabled;
                result.IsDxfRawEnabled = result.IsDxfRawEnabled && config.IsDxfRawEnabled;
            }
            return result;
        }

        public AvailableExportConfiguration EvaluateSingleSelectedExportConfiguration(WorkManagerListTile tile)
        {
            var type = tile.Item.ListType;
            // Only sketch and plan list types offer exports in single selection; every other list
            // type gets an empty configuration.
            if (type != WorkManagerListType.Sketch && type != WorkManagerListType.Plan)
            {
                return new AvailableExportConfiguration();
            }
            var sketchType = tile.Item.File.Document.Sketch.SketchType;
            return GetConfigForType(sketchType);
        }

        /// <summary>
        /// Starts from a new default configuration and turns on only the formats listed for the
        /// given type. A sketch type without a case here comes back with no flags set.
        /// </summary>
        private static AvailableExportConfiguration GetConfigForType(SketchType sketchType)
        {
            var config = new AvailableExportConfiguration();
            switch (sketchType)
            {
                case SketchType.TriangleBased:
                case SketchType.SketchOnPhoto:
                case SketchType.SketchOnPlan:
                    config.IsJpgEnabled = true;
                    config.IsPdfBasicEnabled = true;
                    config.IsPdfProEnabled = true;
                    break;
                case SketchType.TriangleProfile:
                    config.IsJpgEnabled = true;
                    config.IsPdfBasicEnabled = true;
                    config.IsPdfProEnabled = true;
                    config.IsDxf2DEnabled = true;
                    config.IsDxf3DEnabled = true;
                    config.IsDwg2DEnabled = true;
                    config.IsDwg3DEnabled = true;
                    config.IsDwgRawEnabled = true;
                    config.IsDxfRawEnabled = true;
                    break;
                case SketchType.RectangleProfile:
                    config.IsJpgEnabled = true;
                    config.IsPdfBasicEnabled = true;
                    config.IsPdfProEnabled = true;
                    config.IsDxf2DEnabled = true;
                    config.IsDwg2DEnabled = true;
                    config.IsDwgRawEnabled = true;
                    config.IsDxfRawEnabled = true;
                    break;
                case SketchType.Free:
                case SketchType.Ellipse:
                    config.IsJpgEnabled = true;
                    config.IsPdfBasicEnabled = true;
                    config.IsPdfProEnabled = true;
                    config.IsDxf2DEnabled = true;
                    config.IsDxf3DEnabled = true;
                    config.IsDwg2DEnabled = true;
                    config.IsDwg3DEnabled = true;
                    break;
                // DistoScan is the only listed type without JPG and basic PDF; it keeps PDF pro
                // and the two raw CAD formats.
                case SketchType.DistoScan:
                    config.IsPdfProEnabled = true;
                    config.IsDxfRawEnabled = true;
                    config.IsDwgRawEnabled = true;
                    break;
            }
            return config;
        }

        private bool IsOfType(SketchType type, WorkManagerListTile selectedTile)
        {
            // Each link from the tile down to its sketch is checked, so a tile without a loaded
            // document counts as matching no type.
            if (selectedTile.Item != null && selectedTile.Item.File != null &&
                selectedTile.Item.File.Document != null && selectedTile.Item.File.Document.Sketch != null)
            {
                var sketchType = selectedTile.Item.File.Document.Sketch.SketchType;
                return sketchType == type;
            }
            return false;
        }
    }
}
