///GENERATED - DO NOT EDIT 
namespace Telrenex.Api.Service
{
    public enum EInputType
    {
        SingleTapEvent = 1,
        DoubleTapEvent = 2,
        MoveEvent = 3,
        ZoomEvent = 4,
        RotateEvent = 5,
        TiltEvent = 6,
        NoContactEvent = 7,
        ContactEvent = 8,
        HoverEvent = 9,
    }
}
