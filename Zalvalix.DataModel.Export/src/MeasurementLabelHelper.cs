/*
 * Chooses the text of a length label by comparing a measured length with the length computed from
 * the drawing. The public overloads gather the measured value and its flag from a line, a polygon
 * or a bare number, and all of them call one private method. Unscaled sketches get the localized
 * NaN text. A measurement that matches the computed length within 0.001 shows alone. Otherwise the
 * computed length appears in parentheses unless calculated values are to be ignored.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Localization;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.DataModel.Export
{
  public class MeasurementLabelHelper
  {
    private const double Tolerance = 0.001;
    public static string GetMeasurementText(IBasicNumberLocalization numberLocalization, SketchLine line, ICoordinateConverter converter, bool isSketchScaled)
    {
      return GetMeasurementText(numberLocalization, line, line.GetProjectedLength(converter), isSketchScaled);
    }

    public static string GetMeasurementText(IBasicNumberLocalization numberLocalization, SketchLine line, double projectedLength, bool isSketchScaled)
    {
      return GetMeasurementText(numberLocalization, line, projectedLength, isSketchScaled, false);
    }

    public static string GetMeasurementText(IBasicNumberLocalization numberLocalization, SketchLine line, double projectedLength, bool isSketchScaled, bool ignoreCalculatedMeasurements)
    {
      var measurement = line.Measurement;
      var isMeasured = line.IsMeasured;
      return GetMeasurementText(numberLocalization, projectedLength, isSketchScaled, ignoreCalculatedMeasurements, measurement, isMeasured);
    }

    /// <summary>
    /// Sums only the measured sides, so unmeasured sides add nothing. The measured flag comes from
    /// the polygon itself, not from its lines.
    /// </summary>
    public static string GetPolygonMeasurementText(IBasicNumberLocalization numberLocalization, SketchPolygon polygon, double projectedLength, bool isSketchScaled, bool ignoreCalculatedMeasurements)
    {
      double actualMeasurement = 0d;

      foreach (var line in polygon.PolyLines)
      {
        if (line.IsMeasured)
        {
          actualMeasurement += line.Measurement;
        }
      }
      var measurement = actualMeasurement;
      var isMeasured = polygon.IsMeasured;
      return GetMeasurementText(numberLocalization, projectedLength, isSketchScaled, ignoreCalculatedMeasurements, measurement, isMeasured);
    }

    /// <summary>
    /// For a bare number, the scaled flag and the measured flag both follow whether the value is a
    /// number, and the computed length is NaN. A number therefore prints alone, and NaN prints the
    /// NaN text.
    /// </summary>
    public static string GetSimpleMeasurementText(IBasicNumberLocalization numberLocalization, double measurement)
    {
      var isMeasured = !Double.IsNaN(measurement);
      return GetMeasurementText(numberLocalization, Double.NaN, isMeasured, true, measurement, isMeasured);
    }

    private static string GetMeasurementText(IBasicNumberLocalization numberLocalization, double projectedLength,
      bool isSketchScaled, bool ignoreCalculatedMeasurements, double measurement, bool isMeasured)
    {
      var measurementText = numberLocalization.GetText(measurement, MeasureType.Length);
      var calculatedText = numberLocalization.GetText(projectedLength, MeasureType.Length);

      if (!isSketchScaled)
      {
        // An unscaled sketch gets the localized NaN text, whatever was measured.
        return numberLocalization.GetText(Double.NaN, MeasureType.Length); 
      }

      if (isMeasured)
      {
        // Example: measured 2.5 against computed 2.5004 differ by 0.0004 < 0.001, so only the
        // measured text shows. Against 2.6 the label reads "2.5 (2.6)" in localized form, or just
        // "2.5" when calculated values are ignored.
        if (CalulcationMatchesMeasurement(projectedLength, measurement))
        {
          return measurementText;
        }

        // A measured flag with a NaN value falls back to the computed text.
        if (Double.IsNaN(measurement))
        {
          return calculatedText;
        }

        if (!ignoreCalculatedMeasurements)
        {
          return $"{measurementText} ({calculatedText})";
        }
        return $"{measurementText}";
      }

      // Unmeasured lengths show only the computed value, wrapped in parentheses.
      if (!ignoreCalculatedMeasurements)
      {
        return $"({calculatedText})";
      }

      return numberLocalization.GetText(Double.NaN, MeasureType.Length);
    }

    /// <summary>
    /// NaN on either side makes the difference NaN and the comparison false.
    /// </summary>
    private static bool CalulcationMatchesMeasurement(double projectedLength, double measurement)
    {
      return Math.Abs(projectedLength - measurement) < Tolerance;
    }

  }
}
