/*
 * Reads the battery charge as a whole percentage from the sticky battery-changed broadcast;
 * passing a null receiver only fetches the current value and registers nothing.
 */
using Android.App;
using Android.Content;
using System;

namespace Zalvalix.Common.Droid.Helper
{
    public class BatteryHelper
    {

        public static int RemainingChargePercent(Context context)
        {


            try
            {
                using (IntentFilter intentFilter = new IntentFilter("android.intent.action.BATTERY_CHANGED"))
                {
                    using (var batteryStatus = context.RegisterReceiver(null, intentFilter))
                    {
                        int level = batteryStatus.GetIntExtra("level", -1);
                        int scale = batteryStatus.GetIntExtra("scale", -1);
                        // Multiplying before dividing keeps precision: level 3 on scale 4 gives
                        // 300 / 4.0 = 75, and Floor drops any fraction, so 2 of 3 gives 66.
                        double batteryPercentage = Math.Floor(((level * 100) / (double)scale));
                        return (int)batteryPercentage;
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
