/*
 * Maps each FontSizes value to a scale factor against the default of 1.0, from 0.75 for Small up
 * to 1.5 for Largest.
 */
using System;

namespace Zalvalix.Service.SketchAndDoc.Helper
{
    public class FontUtility
    {
        #region Public Static Methods

        public static double FontScaleFactor(FontSizes fontSizes)
        {
            switch (fontSizes)
            {
                case FontSizes.Small:
                    return 0.75;
                case FontSizes.Default:
                    return 1.0;
                case FontSizes.Large:
                    return 1.25;
                case FontSizes.Largest:
                    return 1.5;
                default:
                    // Any value outside the four named sizes, such as a cast integer, throws here.
                    throw new ArgumentOutOfRangeException(nameof(fontSizes), fontSizes, null);
            }
        }

        #endregion
    }
}
