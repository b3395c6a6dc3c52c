using System.Collections.Generic;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.Service.RealityCapture.Drawing
{
    /// <summary>
    /// Grid beside a measured scene line, in picture coordinates. Every row holds one point per
    /// ruler mark, so a column joins the points of the same index in the first and last row.
    /// </summary>
    public class PerspectiveGrid
    {
        public List<PerspectiveGridRow> Rows { get; } = new List<PerspectiveGridRow>();
    }

    public class PerspectiveGridRow
    {
        public List<Point2D> Points { get; } = new List<Point2D>();
    }
}
