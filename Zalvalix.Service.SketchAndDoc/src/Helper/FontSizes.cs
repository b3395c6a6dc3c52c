/*
 * Declares four font size steps, Small to Largest, numbered 0 to 3 by default.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Localization;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.SketchAndDoc.Helper
{
	public enum FontSizes
	{
		Small,
		Default,
		Large,
		Largest
	}
}
