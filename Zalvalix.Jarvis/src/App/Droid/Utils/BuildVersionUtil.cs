/*
 * Converts an HTML string to styled text, using the overload that takes flags above API 23 and the
 * older deprecated one otherwise; null or empty input gives empty text.
 */
using Android.OS;
using Android.Text;

namespace Zalvalix.Jarvis.App.Droid.Utils;

internal class BuildVersionUtil
{
    public static ISpanned GetTextFromHtml(string text, FromHtmlOptions flags = FromHtmlOptions.SeparatorLineBreakList)
    {
        if (string.IsNullOrEmpty(text))
            return new SpannedString("");

        if (Build.VERSION.SdkInt > BuildVersionCodes.M)
        {
#pragma warning disable CA1416
            return Html.FromHtml(text, flags);
#pragma warning restore CA1416
        }

#pragma warning disable CS0618
        return Html.FromHtml(text);
#pragma warning restore CS0618
    }
}
