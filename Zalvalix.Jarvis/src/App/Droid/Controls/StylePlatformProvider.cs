/*
 * Supplies the shared UI layer with display density and named colors read from Android resources.
 * Each color property resolves its color resource against the application context on every access
 * and wraps the packed ARGB int in a new BelnodexColor. Nothing is cached, so a changed resource
 * value or theme is picked up on the next read.
 */
using System;
using AndroidX.Core.Content;
using Telrenex.Api.Service;

namespace Zalvalix.Jarvis.App.Droid.Controls
{
    using Zalvalix.Jarvis.Shared.Controls;

    public class StylePlatformProvider : IPlatformResourceStyleProvider
    {
        public Single ProvideDisplayScaleFactor
        {
            // Density is the screen's dpi divided by the 160-dpi baseline, so a 320-dpi screen
            // gives 2.0 and a dp value is multiplied by it to get pixels.
            get { return Android.App.Application.Context.Resources.DisplayMetrics.Density; }
        }

        public BelnodexColor TransparentColor
        {
            get { return GetResourceColor(Resource.Color.transparent); }
        }

        public BelnodexColor BlackColor
        {
            get { return GetResourceColor(Resource.Color.black); }
        }

        public BelnodexColor WhiteColor
        {
            get { return GetResourceColor(Resource.Color.white); }
        }

        public BelnodexColor AlrinorRedColor
        {
            get { return GetResourceColor(Resource.Color.alrinor_red); }
        }

        public BelnodexColor FaluRedColor
        {
            get { return GetResourceColor(Resource.Color.falu_red); }
        }

        public BelnodexColor WhiteSmokeColor
        {
            get { return GetResourceColor(Resource.Color.white_smoke); }
        }

        public BelnodexColor CharocalColor
        {
            get { return GetResourceColor(Resource.Color.charocal); }
        }

        public BelnodexColor NightRiderColor
        {
            get { return GetResourceColor(Resource.Color.night_rider); }
        }

        public BelnodexColor DimGreyColor
        {
            get { return GetResourceColor(Resource.Color.dim_grey); }
        }

        /// <summary>
        /// These underscore-named properties follow the same pattern as the colors above and are
        /// public like them, so their names must stay as they are for any code that reads them.
        /// </summary>
        public BelnodexColor _blueColor
        {
            get { return GetResourceColor(Resource.Color.blue); }
        }

        public BelnodexColor _greyColor
        {
            get { return GetResourceColor(Resource.Color.grey); }
        }

        public BelnodexColor _blurredDimGreyColor
        {
            get { return GetResourceColor(Resource.Color.blurredDimGreyColor); }
        }

        public BelnodexColor _orangeColor
        {
            get { return GetResourceColor(Resource.Color.orange); }
        }

        public BelnodexColor _greenColor
        {
            get { return GetResourceColor(Resource.Color.green); }
        }

        public BelnodexColor _yellowColor
        {
            get { return GetResourceColor(Resource.Color.yellow); }
        }

        public BelnodexColor _venetianRedColor
        {
            get { return GetResourceColor(Resource.Color.venetian_red); }
        }


        /// <summary>
        /// ContextCompat.GetColor returns the color as an ARGB int and throws
        /// Resources.NotFoundException when the id does not resolve to a color resource.
        /// </summary>
        private BelnodexColor GetResourceColor(int resId)
        {
            return new BelnodexColor(ContextCompat.GetColor(Android.App.Application.Context, resId));
        }
    }
}
