/*
 * Exposes the visible area as a ViewDimension.
 */
namespace Telrenex.Api.Service
{
    public interface IViewDimensionInfo
    {
        ViewDimension VisibileArea { get; }
    }
}
