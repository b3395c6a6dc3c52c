/*
 * Holds a mutable line style for drawing and converts it to and from the SketchLineStyle data
 * model. The colour is kept as an int: it is read through ColorConverter.TryGetIntColor and
 * written back as a string by GetLineStyle. The measured, selected and default flags exist only
 * here and are not carried into the model.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
	public class DrawingSketchLineStyle
	{
		private int _lineThickness;
		private int _lineColor;
		private bool _isLineMeasured;
		private bool _isLineSelected;
		private LineEndStyle _startLineStyle;
		private LineEndStyle _endLineStyle;
		private bool _isDefaultStyle;

		public DrawingSketchLineStyle()
		{
		}

		/// <summary>
		/// Copies all seven fields, so the copy can be changed without affecting the source style.
		/// </summary>
		public DrawingSketchLineStyle(DrawingSketchLineStyle style)
		{
			_lineThickness = style._lineThickness;
			_lineColor = style._lineColor;
			_isLineMeasured = style._isLineMeasured;
			_startLineStyle = style._startLineStyle;
			_endLineStyle = style._endLineStyle;
			_isLineSelected = style._isLineSelected;
			_isDefaultStyle = style._isDefaultStyle;
		}

		/// <summary>
		/// The selected and default flags are left false. The measured flag comes from the caller,
		/// not from the model style.
		/// </summary>
		public DrawingSketchLineStyle(SketchLineStyle style, bool isMeasured)
		{
			_lineThickness = style.LineThickness;
			_lineColor = ColorConverter.TryGetIntColor(style.LineColor);
			_isLineMeasured = isMeasured;
			_startLineStyle = style.StartLineStyle;
			_endLineStyle = style.EndLineStyle;
		}

		public int LineThickness
		{
			get { return _lineThickness; }
			set { _lineThickness = value; }
		}
		public int LineColor
		{
			get { return _lineColor; }
			set { _lineColor = value; }
		}

		public LineEndStyle StartLineStyle
		{
			get { return _startLineStyle; }
			set { _startLineStyle = value; }
		}

		public LineEndStyle EndLineStyle
		{
			get { return _endLineStyle; }
			set { _endLineStyle = value; }
		}

		public bool IsLineMeasured
		{
			get { return _isLineMeasured; }
			set { _isLineMeasured = value; }
		}

		public bool IsLineSelected
		{
			get { return _isLineSelected; }
			set { _isLineSelected = value; }
		}

		public bool IsDefaultStyle
		{
			get { return _isDefaultStyle; }
			set { _isDefaultStyle = value; }
		}

		/// <summary>
		/// Builds a new model style on each call. The measured, selected and default flags are
		/// dropped, so converting back through the model constructor loses them.
		/// </summary>
		public SketchLineStyle GetLineStyle()
		{
			return new SketchLineStyle
			{
				LineThickness = _lineThickness,
				LineColor = ColorConverter.GetColorString(_lineColor),
				StartLineStyle = _startLineStyle,
				EndLineStyle = _endLineStyle
			};
		}
	}
}
