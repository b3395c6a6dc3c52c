using System;

namespace Zalvatia.Framework.Common.Wrappers
{
    public static class BitmapHelper
    {
        /// <summary>
        /// The largest size with the aspect ratio of originalSize that fits within maxSize.
        /// </summary>
        public static BitmapSize GetScaledSize(BitmapSize maxSize, BitmapSize originalSize)
        {
            double scale = Math.Min((double)maxSize.Width / originalSize.Width, (double)maxSize.Height / originalSize.Height);
            return new BitmapSize((int)Math.Round(originalSize.Width * scale), (int)Math.Round(originalSize.Height * scale));
        }
    }
}
