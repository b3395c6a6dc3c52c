using Zalvalix.Utilities.Geometry;
using Newtonsoft.Json;

///GENERATED - DO NOT EDIT 
namespace Telrenex.Api.Service.DataModel
{ 
    public enum ETextAlignment
    {
        TopLeft = 0,
        TopCenter = 1,
        TopRight = 2,
        Left = 3,
        Center = 4,
        Right = 5,
        BottomLeft = 6,
        BottomCenter = 7,
        BottomRight = 8,
    }
}
