/*
 * Abstracts the CAD drawing backend that the export factories call. It covers the library
 * lifecycle, the creation, saving and closing of a drawing, and the adding of lines, polylines,
 * arcs, text and block references. It also offers building and combining 3D solids, and creating
 * layers, layouts and viewports. Overloads add an optional plane for text and block references and
 * an optional destination block name. In the shown factories, layers are added before entities
 * refer to them, and lengths and positions are passed already converted into local units.
 */
using System.Collections.Generic;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.CadExport.TeighaLib
{
	public interface ITeighaCore
	{
		string ModelSpaceName { get; }

		string PaperSpaceName { get; }

		string PaperSpace0Name { get; }

		void TeighaCoreInit();

		void TeighaCoreFinish();

		int GetVersion();

		/// <summary>
		/// The unit given here is the one the drawing is created in.
		/// </summary>
		void NewDrawing(LengthUnit unit);

		void CloseDrawing();

		void SaveDxf(string path);

		void SaveDwg(string path);

		void AddPolyLine(IList<Point3D> points, string layer);

		void AddPolyLine(IList<Point3D> points, string layer, string destinationBlock);

		void AddLine(Point3D startPoint, Point3D endPoint, string layer, TeighaColor color, TeighaLineWeight lineWeight);

		void AddLine(Point3D startPoint, Point3D endPoint, string layer, TeighaColor color, TeighaLineWeight lineWeight, string destinationBlock);

		void AddArc(Point3D center, double radius, double startAngle, double endAngle, string layer);

		void AddArc(Point3D center, double radius, double startAngle, double endAngle, string layer, string destinationBlock);

        /// <summary>
        /// Returned entity infos are the operands that the unite, intersect and subtract methods
        /// take. Color defaults to ByLayer.
        /// </summary>
        TeighaEntityObjectInfo Create3DSolid(List<Point3D> points, double extrudedHeight, string layer, TeighaColor color = TeighaColor.ByLayer);

        TeighaEntityObjectInfo Unite3DSolids(TeighaEntityObjectInfo firstEntity, TeighaEntityObjectInfo secondEntity);

        TeighaEntityObjectInfo Intersect3DSolids(TeighaEntityObjectInfo firstEntity, TeighaEntityObjectInfo secondEntity);

        TeighaEntityObjectInfo Subtract3DSolids(TeighaEntityObjectInfo firstEntity, TeighaEntityObjectInfo secondEntity);

        void AddText(Point3D position, double orientation, string text, string layer, double textSize);

		/// <summary>
		/// DwgRawFactory passes XZplane here, so its text stands upright instead of lying flat.
		/// </summary>
		void AddText(Point3D position, double orientation, string text, string layer, double textSize, TeighaPlane plane);

		void AddText(Point3D position, double orientation, string text, string layer, double textSize, TeighaPlane plane, string destinationBlock);

		void LoadBlock(string path, string blockName, string layer);

		void AddBlockRef(Point3D point,
			double orientation,
			double scale,
			string sourceBlock);

		/// <summary>
		/// DwgRawFactory places its references with orientation 0, its BlockRefScaleFactor as
		/// scale, and XZplane.
		/// </summary>
		void AddBlockRef(Point3D point,
			double orientation,
			double scale,
			string sourceBlock,
			TeighaPlane plane);

		void AddBlockRef(Point3D point,
			double orientation,
			double scale,
			string sourceBlock,
			TeighaPlane plane,
			string destinationBlock);

		void SubstituteText(string searchText, string newText, string blockName);

		//Layouts

		void AddLayer(string name, TeighaColor color, TeighaLinetype linetype, TeighaLineWeight lineWeight);

		void AddLayout(string layoutName, double width, double height);

		void AddViewPort(Point3D viewCenter, double viewHeight, string viewType, Point3D positionInLayout, double widthInLayout, double heightInLayout);

		/// <summary>
		/// SceneDwg3DFactory passes the origin as center, with width and height already converted
		/// into local units.
		/// </summary>
		void SetActiveViewPort(Point3D centerPoint, double width, double height);
	}
}
