namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// Quarter of the full circle an angle lies in, counted counter-clockwise from the X-axis;
    /// the numeric value is the number of whole quarter turns (0 to 3).
    /// </summary>
    public enum AngleQuadrants
    {
        Quad1 = 0,
        Quad2 = 1,
        Quad3 = 2,
        Quad4 = 3
    }
}
