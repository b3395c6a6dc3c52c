/*
 * Plane for text and block references; DwgRawFactory uses XZplane.
 */
namespace Zalvalix.Service.CadExport.TeighaLib
{
	public enum TeighaPlane
	{
		XYplane,
		XZplane,
		YZplane
	}
}
