/*
 * Names pixel channel formats by explicit integer codes that are not contiguous: 3 to 9 and 17 are
 * skipped.
 */
using Newtonsoft.Json;

namespace Telrenex.Api.Service
{
    public enum ColorChannel
    {
        Rgb = 1,
        Argb = 2,
        Rgb16 = 10,
        Argb16 = 11,
        Alpha = 12,
        H8 = 13,
        H16 = 14,
        Hfloat = 15,
        Float64 = 16,
        GrayScale8 = 18,
        GrayScale16 = 19
    }
}
