/*
 * Lists pose counts of one to three, or Manual; One has the numeric value zero.
 */
namespace Zalvalix.DataModel.Common.Settings
{
    public enum NumberOfPoses
    {
        One,
        Two,
        Three,
        Manual
    }
}
