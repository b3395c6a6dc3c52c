/*
 * Names the applications an export can be made for.
 */
namespace  Zalvalix.DataModel.Export
{
  public enum AppName
  {
    ZalvalixPlan,
    BLK3D,
    SketchApp
  }
}
