/*
 * Groups sketch polygons into CombinedWallPolygon groups, once, when the container is constructed.
 * The polygons are walked in input order. A polygon not yet in any group starts a new group. Then
 * every polygon that has a line whose Id appears in the LinkedLines of the current polygon's
 * linked lines joins the current polygon's group, unless it is already in some group. Group
 * membership is found by a linear scan over all groups, so each polygon ends up in exactly one
 * group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Utilities.Geometry
{
    /// <summary>
    /// This class is meant to separate wall polygons from common PolyLines
    /// </summary>
    public class CombinedWallPolygonContainer
    {
        /// <summary>
        /// Filled only by the constructor; the getter hands out this same list, so callers can
        /// change it.
        /// </summary>
        private List<CombinedWallPolygon> _combinedWallPolygons;
        public List<CombinedWallPolygon> CombinedWallPolygons => _combinedWallPolygons;

        public CombinedWallPolygonContainer(List<SketchPolygon> sketchPolygons)
        {
            _combinedWallPolygons = new List<CombinedWallPolygon>();
            CombineLinkedSketchPolygons(sketchPolygons);
        }
  
        private void CombineLinkedSketchPolygons(List<SketchPolygon> sketchPolygons)
        {
            foreach (SketchPolygon polygon in sketchPolygons)
            {
                // When the polygon is already grouped, the out index names its group, so its own
                // links extend that group. For example, if A links B, then B joins A's group, and
                // B's links later also land in A's group.
                if (IsCurrentPolygonNotAdded(polygon, out int combinedPolygonIndex))
                {
                    _combinedWallPolygons.Add(new CombinedWallPolygon(polygon));
                    // The new group is the last entry, so its index is Count - 1; the out value of
                    // -1 is replaced here.
                    combinedPolygonIndex = _combinedWallPolygons.Count - 1;
                }

                if (polygon.HasLinkedLines)
                {
                    // Only lines flagged IsLinked are used as link sources; their LinkedLines hold
                    // Ids of lines in other polygons.
                    var linesWithLink = polygon.PolyLines.Where(sketchLine => sketchLine.IsLinked).ToList();
                    // Linked polygons already in any group are skipped, so a polygon stays in
                    // at most one group.
                    foreach (SketchPolygon linkedPolygon in sketchPolygons.Where(item => IsPolygonLinked(item, linesWithLink)).ToList())
                    {
                        if(IsCurrentPolygonNotAdded(linkedPolygon, out _))
                        {
                            _combinedWallPolygons[combinedPolygonIndex].AddPolygon(linkedPolygon);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true with index -1 when no group holds the polygon, and false with the first
        /// matching group's index otherwise. The true/false sense is inverted relative to
        /// IsPolygonAdded.
        /// </summary>
        private bool IsCurrentPolygonNotAdded(SketchPolygon polygon, out int combinedPolygonIndex)
        {
            for (int index = 0; index < _combinedWallPolygons.Count; index++)
            {
                if(_combinedWallPolygons[index].IsPolygonAdded(polygon))
                {
                    combinedPolygonIndex = index;
                    return false;
                }
            }

            combinedPolygonIndex = -1;
            return true;
        }

        /// <summary>
        /// Checks one direction only: true when any line of the given polygon has its Id listed in
        /// some source line's LinkedLines. It stops at the first match and returns false for a
        /// polygon without lines.
        /// </summary>
        private bool IsPolygonLinked(SketchPolygon polygon, List<SketchLine> linesWithLink)
        {
            foreach (SketchLine line in polygon.PolyLines)
            {
                foreach (SketchLine sketchLine in linesWithLink)
                {
                    if (sketchLine.LinkedLines.Contains(line.Id))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
