/*
 * Selects one of the two plane axes, X or Y.
 */
namespace Zalvalix.Service.PdfExport.Helpers.LabelCollisionDetection
{
    public enum AxisReference
    {
        X,
        Y
    }
}
