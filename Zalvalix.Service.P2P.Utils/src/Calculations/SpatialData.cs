namespace Zalvalix.Service.P2P.Utils.Calculations
{
    /// <summary>
    /// Planar east/north coordinates with an optional height. Read dHeight only when bHeightValid
    /// is true.
    /// </summary>
    public struct GM_POINT
    {
      public double dE;
      public double dN;
      public double dHeight;

      /** True, if 'dHeight' contains a valid height value. */
      public bool bHeightValid;
    }

    internal struct GM_PARAMETER_FLAGS
    {
      public short nEFlag;
      public short nNFlag;
      public short nOFlag;
      public short nSFlag;
    }

    /// <summary>
    /// dSlopeDist, dZenithDist and dDirn are the raw polar observation values. The reduction fields
    /// remain as given.
    /// </summary>
    internal struct GM_RAW_MEASUREMENTS
    {
      public double  dDirn;
      public double dZenithDist;
      public double dSlopeDist;
      public double dHi;
      public double dHt;
      public short nSlopeDistFlag;
      public double dRefractionCoeff;
      public double dPpmProjection;
      public double dPpmHeightReduction;
    }

    public struct GM_REDUCED_MEASUREMENTS
    {
      public double dDirn;
      public double dHorzDist;
      public double dHeightDiff;
    }

    /** Statistical data of a scalar entity: Mean value and various estimates of standard deviataion. */
    public struct GM_MEAN_STDDEV
    {
        /** Mean of the observation. */
        public double dMeanValue;

        /** Estimated standard deviation of the mean value. */
        public double dStdvOfMean;

        /** Estimated standard deviation of any observation from the official mean value. */
        public double dStdvOfAnyValue;
    }
}
