/*
 * Shared constants for the drawing: sheet sizes, names of the frame block, marker block and
 * layout, and the property set of each layer. Each layer entry bundles a name, color and linetype
 * in a TeighaLayerPropertyContext, which is later passed to layer creation.
 */
using Zalvalix.Service.CadExport.TeighaLib;

namespace Zalvalix.Service.CadExport.DwgExport.Common
{
    public class DwgConstants
    {
        /// <summary>
        /// Width and height pairs match the ISO 216 A4 and A3 sheets in meters, in landscape, so
        /// width is the longer side. A3Height equals A4Width.
        /// </summary>
        internal const double A4Width = 0.297;
        internal const double A4Height = 0.210;
        internal const double A3Width = 0.420;
        internal const double A3Height = 0.297;

        public const string FrameBlockName = "Paper_Space_Frame";
        public const string MarkerBlockName = "Marker";
        public const string LayoutName = "PaperSpaceLayout";

        /// <summary>
        /// Measured and sketched lines share a color and differ only in linetype, Continuous
        /// against Dashed, so the two kinds can be told apart in the drawing.
        /// </summary>
        internal static readonly TeighaLayerPropertyContext MeasuredLine = new TeighaLayerPropertyContext("ALRINOR_MEASURED_LINE", TeighaColor.White, TeighaLinetype.Continuous);
        internal static readonly TeighaLayerPropertyContext SketchLine = new TeighaLayerPropertyContext("ALRINOR_SKETCHED_LINE", TeighaColor.White, TeighaLinetype.Dashed);
        internal static readonly TeighaLayerPropertyContext Point = new TeighaLayerPropertyContext("ALRINOR_POINT", TeighaColor.DarkBlue, TeighaLinetype.Continuous);

        /// <summary>
        /// Name and description text get layers of their own, separate from the geometry, so each
        /// kind of label can be shown, hidden or recolored on its own.
        /// </summary>
        internal static readonly TeighaLayerPropertyContext LineName = new TeighaLayerPropertyContext("ALRINOR_LINE_NAME", TeighaColor.Yellow, TeighaLinetype.Continuous);
        internal static readonly TeighaLayerPropertyContext PointName = new TeighaLayerPropertyContext("ALRINOR_POINT_NAME", TeighaColor.Yellow, TeighaLinetype.Continuous);
        internal static readonly TeighaLayerPropertyContext LineDescription = new TeighaLayerPropertyContext("ALRINOR_LINE_DESCRIPTION", TeighaColor.White, TeighaLinetype.Continuous);
        internal static readonly TeighaLayerPropertyContext PointDescription = new TeighaLayerPropertyContext("ALRINOR_POINT_DESCRIPTION", TeighaColor.White, TeighaLinetype.Continuous);
        internal static readonly TeighaLayerPropertyContext LineLenght = new TeighaLayerPropertyContext("ALRINOR_LINE_LENGHT", TeighaColor.Green, TeighaLinetype.Continuous);

        /// <summary>
        /// Opening geometry is White, while its height and distance-from-ground labels are Green,
        /// like the line length layer.
        /// </summary>
        internal static readonly TeighaLayerPropertyContext Opening = new TeighaLayerPropertyContext("ALRINOR_OPENING", TeighaColor.White, TeighaLinetype.Continuous);
        internal static readonly TeighaLayerPropertyContext OpeningHeight = new TeighaLayerPropertyContext("ALRINOR_OPENING_HEIGHT", TeighaColor.Green, TeighaLinetype.Continuous);
        internal static readonly TeighaLayerPropertyContext OpeningDistanceFromGround = new TeighaLayerPropertyContext("ALRINOR_OPENING_GROUND_HEIGHT", TeighaColor.Green, TeighaLinetype.Continuous);
		internal static readonly TeighaLayerPropertyContext Marker = new TeighaLayerPropertyContext("ALRINOR_MARKER", TeighaColor.Grey, TeighaLinetype.Continuous);
		internal static readonly TeighaLayerPropertyContext MarkerDescription = new TeighaLayerPropertyContext("ALRINOR_MARKER_DESCRIPTION", TeighaColor.Grey, TeighaLinetype.Continuous);
		internal static readonly TeighaLayerPropertyContext Area = new TeighaLayerPropertyContext("ALRINOR_AREA", TeighaColor.White, TeighaLinetype.Continuous);
        internal static readonly TeighaLayerPropertyContext Circumference = new TeighaLayerPropertyContext("ALRINOR_CIRCUMFERENC", TeighaColor.White, TeighaLinetype.Continuous);
		internal static readonly TeighaLayerPropertyContext Text = new TeighaLayerPropertyContext("ALRINOR_TEXT", TeighaColor.White, TeighaLinetype.Continuous);

		//3D Model
		internal static readonly TeighaLayerPropertyContext ModelLine = new TeighaLayerPropertyContext("ALRINOR_MODEL_LINE", TeighaColor.White, TeighaLinetype.Continuous);
		internal static readonly TeighaLayerPropertyContext Wall = new TeighaLayerPropertyContext("ALRINOR_WALL", TeighaColor.Grey, TeighaLinetype.Continuous);
	}
}
