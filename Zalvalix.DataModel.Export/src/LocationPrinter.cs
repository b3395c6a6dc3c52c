/*
 * Formats one coordinate value as a cardinal letter followed by degrees, minutes and seconds.
 * UnitDivider splits the value with a factor of 60. Zero parts are left out, and seconds show one
 * decimal.
 */
namespace Zalvalix.DataModel.Export
{
  public class LocationPrinter : UnitDivider
  {
    private const string DefaultLocationFormat = "{0}{1}{2}{3}";
    private const string DegreeFormat = " {0}°";
    private const string MinutesFormat = " {0}'";
    private const string SecondsFormat = " {0}\"";
    private const string NumberFormat = "##";
    private const string SecondsNumberFormat = "F1";

    private readonly string _positiveCardinal;
    private readonly string _negativeCardinal;

    public LocationPrinter(double value, string positiveCardinal, string negativeCardinal) : base(value, 60)
    {
      _positiveCardinal = positiveCardinal;
      _negativeCardinal = negativeCardinal;
    }

    /// <summary>
    /// Zero counts as positive, so a value of 0 takes the positive letter.
    /// </summary>
    public string CardinalDirection => Sign ? _positiveCardinal : _negativeCardinal;
    public string Degree => PrintIfNonZero(Unit, DegreeFormat);
    public string Minutes => PrintIfNonZero(Sub, MinutesFormat);
    public string Seconds => PrintIfNonZeroSeconds(SubSub, SecondsFormat);

    /// <summary>
    /// Example: 47.5 with N and S splits into 47 degrees, 30 minutes and 0 seconds and prints "N
    /// 47° 30'", since the zero seconds are dropped.
    /// </summary>
    public string Print()
    {
      return string.Format(DefaultLocationFormat, CardinalDirection, Degree, Minutes, Seconds);
    }

    private string PrintIfNonZeroSeconds(double value, string format)
    {
      // Written as a negated greater-than test, so NaN also prints nothing.
      if (!(value > 0d)) return string.Empty;
      return string.Format(format, value.ToString(SecondsNumberFormat));
    }

    private string PrintIfNonZero(int value, string format)
    {
      // A part of zero or less prints nothing; the "##" format writes whole numbers without
      // leading zeros.
      if (value <= 0) return string.Empty;
      return string.Format(format, value.ToString(NumberFormat));
    }
  }
}
