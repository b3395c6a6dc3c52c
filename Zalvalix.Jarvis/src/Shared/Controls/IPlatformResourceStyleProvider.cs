/*
 * Supplies a display scale factor and a fixed palette of named colours as BelnodexColor values.
 * Shared drawing code can take its colours from this interface instead of from platform resources.
 */
using Zalvalix.DataModel.Common.Settings;
using Telrenex.Api.AndroidWrapper.Controls;
using Telrenex.Api.Service;

namespace Zalvalix.Jarvis.Shared.Controls;

public interface IPlatformResourceStyleProvider
{
    float ProvideDisplayScaleFactor { get; }
        
    BelnodexColor TransparentColor { get; }

    BelnodexColor BlackColor { get; }
        
    BelnodexColor WhiteColor { get; }
        
    BelnodexColor AlrinorRedColor { get; }
        
    BelnodexColor FaluRedColor { get; }
        
    BelnodexColor WhiteSmokeColor { get; }
        
    BelnodexColor CharocalColor { get; }
        
    BelnodexColor NightRiderColor { get; }
        
    BelnodexColor DimGreyColor { get; }
        
    /// <summary>
    /// These underscore-prefixed members are get-only properties like the ones above, despite their
    /// field-style names.
    /// </summary>
    BelnodexColor _blueColor { get; }
        
    BelnodexColor _greyColor { get; }
        
    BelnodexColor _blurredDimGreyColor { get; }
        
    BelnodexColor _orangeColor { get; }
    BelnodexColor _greenColor { get; }
    BelnodexColor _yellowColor { get; }
    BelnodexColor _venetianRedColor { get; }
}
