using System;
using Android.Graphics;
using Android.Widget;
using Zalvalix.DataModel.Export;
using Zalvatia.Framework.Logging;
using Application = Android.App.Application;
using View = Android.Views.View;

namespace Zalvatia.Framework.Droid.Wrappers
{
	public class TextMeter : ITextMeter
	{
		private static ILogger Logger = LogManager.GetLogger(typeof(TextMeter));

		/// <summary>
		/// Height comes straight from the measurement; only width gets the PDF corrections. On
		/// failure, width and height are 0.
		/// </summary>
		public bool TryMeasureTextWidthPdf(string text, double fontSize, string fontName, out double width, out double height)
		{
			if (CalcTextDimensions(text, fontSize, fontName, out width, out height))
			{
				AddPdfCharCorrection(text, ref width);

				// PDFs usually require a small spacing at the end of the string, let's add a 1px space per ten characters (due to the font size 9)
				width += width / fontSize;

				return true;
			} 
				return false;
		}

		private static void AddPdfCharCorrection(string text, ref double width)
		{
			foreach (char item in text)
			{
				if (item.Equals('-') || char.IsWhiteSpace(item))
				{
					width += 1;
				}
			}
		}

		private static bool CalcTextDimensions(string text, double fontSize, string fontName, out double width, out double height)
		{
			try
			{
				// Android SDK documentation recommends the creation of a TextView over calling the Measure-Methods directly
				// https://developer.android.com/guide/topics/ui/how-android-draws
				using (Typeface typeface = Typeface.Create(fontName, TypefaceStyle.Normal))
				{
					using (TextView textview = new TextView(Application.Context))
					{
						textview.Typeface = typeface;
						textview.SetText(text, TextView.BufferType.Normal);
						// Px means fontSize is taken as raw pixels, not scaled by display density.
						textview.SetTextSize(Android.Util.ComplexUnitType.Px, (float)fontSize);
						// Unspecified lets the text take its natural width with no wrapping limit.
						int measureSpecWidth = View.MeasureSpec.MakeMeasureSpec(0, Android.Views.MeasureSpecMode.Unspecified);
						int measureSpecHeight = View.MeasureSpec.MakeMeasureSpec(0, Android.Views.MeasureSpecMode.Unspecified);
						textview.Measure(measureSpecWidth, measureSpecHeight);
						width = textview.MeasuredWidth;
						height = textview.MeasuredHeight;
						return true;
					}
				}
			}
			catch (Exception e)
			{
				Logger.Warn($"Failed to measure the string size. Font={fontName}, Text={text}", e);
				width = 0;
				height = 0;
			}

			return false;
		}

		public bool TryMeasureTextWidthDwg(string text, double dwgTextSize, out double width, out double height)
		{
			// DWG text is always measured as Arial at 9 px and then scaled. For example, width 45
			// at DWG size 2.5 gives 45 × 1.4 × 2.5 / 9 = 17.5.
			double pdfTextSize = 9;
			string pdfFontFamily = "Arial";

			bool success = CalcTextDimensions(text, pdfTextSize, pdfFontFamily, out double pdfWidth, out double pdfHeight);

			width = ConvertPaperUnitsToDxf(pdfWidth, dwgTextSize, pdfTextSize);
			height = ConvertPaperUnitsToDxf(pdfHeight, dwgTextSize, pdfTextSize);

			return success;
		}

		private double ConvertPaperUnitsToDxf(double length, double dwgTextSize, double pdfTextSize)
		{
			var scaleFactor = 1.4;

			// apply the new text scaling factor times the text size and divide by the default pdf text size to get the length in the dwg
			double scalingFactor = scaleFactor * dwgTextSize / pdfTextSize;

			//we have no information about the viewports etc.
			return Math.Max(length * scalingFactor, 0);
		}
	}
}
