/*
 * Splits a value into a whole unit, a whole sub-unit and a sub-sub-unit rounded to one decimal.
 * Each step multiplies the previous fractional part by the factor, which gives degrees, minutes
 * and seconds with a factor of 60. The sign is kept apart from the magnitude.
 */
using System;

namespace Zalvalix.DataModel.Export
{
  public class UnitDivider
  {
    private readonly double _factor;
    private readonly double _abs;
    private double _subUnit;
    private double _subSubUnit;

    public UnitDivider(double value, double factor)
    {
      _factor = factor;
      Sign = value >= 0d;
      _abs = GetAbsoluteNonZeroValue(value);
      _subUnit = Divide(_abs);
      _subSubUnit = Divide(_subUnit);
      // Example with factor 60: 10.99999 gives about 59.9994 minutes and 59.964 seconds. The
      // seconds round to 60.0, so they become 0 and the minutes carry to 60. The minutes then
      // reset to 0, and the unit becomes 11.
      if (Math.Round(_subSubUnit, 1) >= _factor)
      {
        _subSubUnit = 0d;
        _subUnit = Floor(_subUnit) + 1d;
        if (_subUnit >= _factor)
        {
          _subUnit = 0d;
          _abs = Floor(_abs) + 1d;
        }
      }
    }

    public int Unit => Floor(_abs);
    public int Sub => Floor(_subUnit);
    /// <summary>
    /// Rounded to one decimal; a value that would round up to a whole factor is carried into the sub-unit.
    /// </summary>
    public double SubSub => Math.Round(_subSubUnit, 1); 
    public bool Sign { get; }

    private double Divide(double value) => (value % 1d) * _factor;
    /// <summary>
    /// Magnitudes below one sub-sub-unit are raised to it, so an input of 0 at factor 60 gives Unit
    /// 0, Sub 0 and SubSub 1.0.
    /// </summary>
    private double GetAbsoluteNonZeroValue(double value) => Math.Max(Math.Abs(value), 1d / _factor / _factor);
    private int Floor(double value) => (int) Math.Floor(value);
  }
}
