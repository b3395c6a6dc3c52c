/*
 * Computes the plan position, height and orientation of an instrument from polar measurements to
 * known points, and checks or prunes those measurements against a tolerance. Public entry points
 * convert measurements to face one and reduce them. They then run an iterative linearised
 * least-squares plan solve, seeded by Helmert, distance-and-direction (SSW) or three-direction
 * (Cassini) candidates, followed by a one-parameter least-squares height solve at that plan
 * position. Each solve returns means with standard deviations and per-point residuals carrying
 * outlier flags, which the iterative and validation wrappers use to retry with one point left out
 * at a time. Working matrices, candidate tables and search cursors live in fields, most of them
 * static and so shared by every instance, and each candidate generator must be started with its
 * initialise flag before it is stepped.
 */
using System;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.P2P.Utils.CodeCalculations;
using Zalvalix.Service.P2P.Utils.Enums;

namespace Zalvalix.Service.P2P.Utils.Calculations
{
    /// <summary>
    /// Free station (resection) calculation.
    /// </summary>
	public class FreeStation
    {
        /// <summary>
        /// Maps slots of the pair search in GM2_fs_FormDistDataSet to tie-point indices. The first
        /// _FormDistDataset_nNoDistDirnObs slots hold points with both direction and distance, and
        /// the slots after them hold direction-only points. Unlike most of the working state, it
        /// belongs to the instance.
        /// </summary>
        private int[] _FormDistDataset_Index = new int[10];

        /// <summary>
        /// Marks a missing value or, when it is the mean passed into a solve, a parameter to be
        /// estimated. Tests never use ==; they go through EqualZero(value - dINVALID), so anything
        /// within 1e-12 of it counts as missing.
        /// </summary>
        private const double dINVALID = -9999;
        /* New_XXXX functions will return the element initialised to this value.*/
        private const double UndefinedValue = -9999;
        /// <summary>
        /// Upper limit on tie points. Every working array is sized from it, and the plan and height
        /// solves return MAT_NoSolution above it rather than run past their buffers.
        /// </summary>
        private const int GM2_fs_MaxNoTiePoints = 10;
        /// <summary>
        /// Iteration cap for plain least squares. Reaching it returns MAT_TooManyIterations, and
        /// the values of the last iteration stay in the output parameters.
        /// </summary>
        private const int GM2_fs_MaxNoNormalIts = 10;
        /// <summary>
        /// Iteration cap used whenever the weighting flag is not 0, that is, for robust weights.
        /// </summary>
        private const int GM2_fs_MaxNoRobustIts = 20;
        /// <summary>
        /// Size of the normal equations. The parameter order is fixed as 0 easting, 1 northing, 2
        /// orientation, 3 scale, which is how GM2_fs_FixParameters, GM2_fs_AddPlanCorrnsToProvVals
        /// and the standard-deviation read-out index them; the height solve uses index 0 only.
        /// </summary>
        private const int GM2_fs_NoParas = 4;
        /// <summary>
        /// Tolerance of EqualZero and minimum pivot in GM2_fs_InvertATWA; a pivot or running pivot
        /// product below it counts as singular.
        /// </summary>
        private const double DoubleRPrec = 1.0E-12;
        /// <summary>
        /// A priori distance sigma. GM2_FreeStationCalculation widens it by the position tolerance
        /// in quadrature: 0.005 with tolerance 0.01 gives sqrt(0.000025 + 0.0001) ≈ 0.0112.
        /// </summary>
        private const double sigmash = 0.005;
        /// <summary>
        /// A priori direction sigma in radians, widened per target by tolerance divided by
        /// distance: tolerance 0.01 at distance 20 gives sqrt(0.000079² + 0.0005²) ≈ 0.000506.
        /// </summary>
        private const double sigmaHz = 0.000079;
        /// <summary>
        /// A priori height-difference sigma, widened by the height tolerance: tolerance 0.01 gives
        /// sqrt(0.000064 + 0.0001) ≈ 0.0128.
        /// </summary>
        private const double sigmaH = 0.008;
        /// <summary>
        /// GM2_fs_EstablishPlanPosnValues stops collecting once it has this many results, so each
        /// call hands back one candidate and the caller loops for more.
        /// </summary>
        private const int MaxNoResults = 1;
        /// <summary>
        /// Columns of the candidate tables. The per-class counter is incremented before each store,
        /// so column 0 stays unused and columns 1..40 are filled; the search stops as soon as any
        /// class reaches 40.
        /// </summary>
        private const int nMaxNoSolutionsToStore = 41;

        /// <summary>
        /// Static scratch means that receive each provisional candidate in GM2_fs_SolvePosnByLSQ
        /// before it is scored.
        /// </summary>
        private static GM_MEAN_STDDEV _SolvePosnByLSQ_E;
        private static GM_MEAN_STDDEV _SolvePosnByLSQ_N;
        /// <summary>
        /// Positions in _FormDistDataset_Index of the current pair. Index 1 walks only the slots
        /// with a distance, and index 2 walks all direction slots.
        /// </summary>
        private int _FormDistDataset_nObsIndex1;
        private int _FormDistDataset_nObsIndex2;
        /// <summary>
        /// Counts fixed when the pair search is initialised: points with direction and distance,
        /// direction-only points, and their sum.
        /// </summary>
        private int _FormDistDataset_nNoDistDirnObs;
        private int _FormDistDataset_nNoDirnOnlyObs;
        private int _FormDistDataset_nTotalNoDirnObs;
        /// <summary>
        /// Receive the mirror SSW solution during the provisional search; only the first solution
        /// becomes a candidate.
        /// </summary>
        private static GM_MEAN_STDDEV _EstablishPlanPosnValues_Northing2;
        private static GM_MEAN_STDDEV _EstablishPlanPosnValues_Easting2;
        /// <summary>
        /// Temporaries used to rotate the three Cassini points when the first ordering gives a zero
        /// denominator.
        /// </summary>
        private static GM_REDUCED_MEASUREMENTS _Cassini_RObsCopy;
        private static GM_POINT _Cassini_TarCopy;
        /// <summary>
        /// The current combination of three positions in _FormDirnDataSet_Index. These are static,
        /// so the combination sequence continues across calls until it is reinitialised.
        /// </summary>
        private static int _FormDirnDataSet_nObsIndex1;
        private static int _FormDirnDataSet_nObsIndex2;
        private static int _FormDirnDataSet_nObsIndex3;

        /// <summary>
        /// Static least-squares workspace for GM2_fs_SolvePosnByLSQ: design matrix, misclosures,
        /// weights and normal equations. It is overwritten in every iteration and call and shared
        /// by every instance of the class.
        /// </summary>
        private static double[,] _SolvePosnByLSQ_A = new double[10, 4];
        private static double[] _SolvePosnByLSQ_b = new double[10];
        private static double[] _SolvePosnByLSQ_W = new double[10];
        private static double[,] _SolvePosnByLSQ_WA = new double[10, 4];
        private static double[,] _SolvePosnByLSQ_ATWA = new double[4, 4];
        private static double[] _SolvePosnByLSQ_ATWb = new double[4];
        /// <summary>
        /// Per-tie-point differences from the current station to each target (northing, easting),
        /// plus the predicted direction and predicted distance. An entry is dINVALID where a point
        /// lacks the data. Unlike the rows of A and b, these stay in tie-point order.
        /// </summary>
        private static double[] _SolvePosnByLSQ_pDN = new double[10];
        private static double[] _SolvePosnByLSQ_pDE = new double[10];
        private static double[] _SolvePosnByLSQ_pDirn = new double[10];
        private static double[] _SolvePosnByLSQ_pDist = new double[10];
        /// <summary>
        /// Corrections from the last solve, in parameter order easting, northing, orientation,
        /// scale.
        /// </summary>
        private static double[] _SolvePosnByLSQ_X = new double[4];
        private static double[,] _SolvePosnByLSQ_A1 = new double[10, 4];
        private static double[,] _SolvePosnByLSQ_A2 = new double[10, 4];
        private static double[] _SolvePosnByLSQ_Cv = new double[20];
        private static double[] _SolvePosnByLSQ_DirnStdResid = new double[10];
        private static double[] _SolvePosnByLSQ_DistStdResid = new double[10];
        /// <summary>
        /// Candidate tables. The row is how many large misclosures a candidate produced, and the
        /// column is its arrival order within that class, counted by
        /// _SolvePosnByLSQ_nNoPossSolutions. Rows 0..9 suffice because classes above (directions +
        /// distances - 1) / 2 are never stored.
        /// </summary>
        private static double[,] _SolvePosnByLSQ_dNorthPoss = new double[10, 41];
        private static double[,] _SolvePosnByLSQ_dEastPoss = new double[10, 41];
        private static double[,] _SolvePosnByLSQ_dOrient = new double[10, 41];
        /// <summary>
        /// 1-based orientation buffer for GM2_fs_mdian, which sorts it in place; the
        /// orientation-only branch reuses it.
        /// </summary>
        private static double[] _SolvePosnByLSQ_dOrientCopy = new double[41];
        private static int[] _SolvePosnByLSQ_nNoPossSolutions = new int[10];
        /// <summary>
        /// Flags of the three candidate generators in GM2_fs_EstablishPlanPosnValues; a value of 1
        /// means the Helmert, SSW or Cassini sequence may still yield a data set. They are static,
        /// so the search resumes where it stopped on the next call.
        /// </summary>
        private static short _EstablishPlanPosnValues_bHelmertDataSetFormed = 1;
        private static short _EstablishPlanPosnValues_bSSWDataSetFormed = 1;
        private static short _EstablishPlanPosnValues_bCassiniDataSetFormed = 1;
        /// <summary>
        /// 1-based result buffers; index 1 receives the single candidate each call produces.
        /// </summary>
        private static double[] _EstablishPlanPosnValues_dEasting = new double[2];
        private static double[] _EstablishPlanPosnValues_dNorthing = new double[2];
        /// <summary>
        /// Observations and targets chosen by the current generator. Entry 0 also gives the
        /// orientation of the resulting candidate.
        /// </summary>
        private static GM_REDUCED_MEASUREMENTS[] _EstablishPlanPosnValues_ReducedObsSubset = new GM_REDUCED_MEASUREMENTS[3];
        private static GM_POINT[] _EstablishPlanPosnValues_TargetsSubset = new GM_POINT[3];
        /// <summary>
        /// Working copies for GM2_fs_cassini, so reordering and nudging its points leaves the
        /// generator's subset unchanged.
        /// </summary>
        private static GM_REDUCED_MEASUREMENTS[] _Cassini_RObs = new GM_REDUCED_MEASUREMENTS[3];
        private static GM_POINT[] _Cassini_Tar = new GM_POINT[3];
        /// <summary>
        /// Slot-to-tie-point map for the three-direction combinations: every point with a direction
        /// and known easting and northing, in index order.
        /// </summary>
        private static int[] _FormDirnDataSet_Index = new int[10];

        #region FreeStationIterate
        /// <summary>
        /// Calculates stationing Iteratively. This code has been created combining different methods to try to improve matching success rate.
        /// </summary>
        /// <param name="securePoints">The target points that are used to calculate the stationing from.</param>
        /// <param name="sensorMeasurements">The measurements that where measured when stationing was taken.</param>
        /// <param name="tolerance">Maximum difference of the stationing.</param>
        /// <param name="sensorLocation">The resulting stationing.</param>
        /// <param name="dirResiduals"></param>
        /// <param name="distResiduals"></param>
        /// <param name="heightResiduals"></param>
        /// <param name="usedMeasurements">Indicates that a measurement has been used or not</param>
        /// <returns></returns>
        public StationingResult CalcFreeStationIterative(Point3D[] securePoints,
            MeasurePolarResult[] sensorMeasurements, double tolerance, out SensorLocation sensorLocation,
            out ResidualT[] dirResiduals, out ResidualT[] distResiduals, out ResidualT[] heightResiduals, out bool[] usedMeasurements)
        {
            // Flags start all true. They change only if the leave-one-out loop below runs, which
            // sets one index false per attempt.
            usedMeasurements = CreateAllUsed(securePoints.Length);
            //First try to calculate the stationing with all measurents.
            StationingResult result = CalcFreeStation(securePoints, sensorMeasurements, tolerance, out sensorLocation, out dirResiduals, out distResiduals, out heightResiduals);

            //If a solution cannot be found try to calculate the stationing without one of the measurements. Try until a solution has been found at least.
            if (securePoints.Length > 2)
            {
                // idx is the measurement left out in the current attempt. Attempts go in index
                // order and stop at the first subset whose residuals carry no outlier flag.
                int idx = 0;
                // The subset buffers are one shorter than the input and are refilled on every
                // attempt. Each point keeps the same position as its measurement, so
                // CalcFreeStation pairs them by index.
                Point3D[] subset = new Point3D[securePoints.Length - 1];
                MeasurePolarResult[] snsSubset = new MeasurePolarResult[securePoints.Length - 1];
                // The residuals tested here are those of the most recent solve, so after the first
                // attempt it is the reduced set being judged. With 4 points: if dropping point 0
                // still leaves an outlier, point 1 is dropped instead, and so on until an attempt
                // is clean or all 4 have been tried.
                while ((HasOutlier(dirResiduals) || HasOutlier(distResiduals) || HasOutlier(heightResiduals) ) && idx < securePoints.Length)
                {
                    int colidx = 0;
                    for (int i = 0; i < securePoints.Length; i++)
                    {
                        if (i != idx)
                        {
                            subset[colidx] = securePoints[i];
                            snsSubset[colidx] = sensorMeasurements[i];
                            colidx++;
                            // Rewritten on every attempt, so after the loop only the index of the
                            // last attempt is false.
                            usedMeasurements[i] = true;
                        }
                        else
                        {
                            usedMeasurements[i] = false;
                        }
                    }
                    // Replaces the result, the location and the three residual arrays, which then
                    // hold one entry per kept point.
                    result = CalcFreeStation(subset, snsSubset, tolerance, out sensorLocation, out dirResiduals, out distResiduals, out heightResiduals);
                    idx++;
                }

                // Every single omission still showed outliers, so the stationing is recomputed
                // from all points and that result is returned instead of the last subset's.
                if (idx == securePoints.Length)
                {
                    return CalcFreeStation(securePoints, sensorMeasurements, tolerance, out sensorLocation, out dirResiduals, out distResiduals, out heightResiduals);
                }
            }

            // The full-set result if the loop did not run, otherwise the result of the first
            // attempt without outliers.
            return result;
        }
        #endregion


        #region GetMatchingSubset
        /// <summary>
        /// Chooses which single measurement to drop. If all points give one solution within
        /// tolerance, it solves with all of them. Otherwise it scores every leave-one-out subset by
        /// its largest combined residual and solves with the best. With at most two points and a
        /// failing full set, it returns NoSolution and a null location.
        /// </summary>
        private StationingResult GetMatchingSubset(Point3D[] securePoints, MeasurePolarResult[] sensorMeasurements, double tolerance,
            out SensorLocation sensorLocation, out bool[] usedMeasurements)
        {
            usedMeasurements = CreateAllUsed(securePoints.Length);
            double residual;
            var result = CalcMaxResidual(securePoints, sensorMeasurements, tolerance,
                                        out sensorLocation, out residual);
            // Uses a strict <, while ValidateStationing accepts a residual equal to the tolerance.
            if (result == StationingResult.OneSolution && residual < tolerance)
            {
                //All measurements match, calculate the stationing with all of them.
                ResidualT[] dirResidual;
                // Residual outputs of the final solve are not needed here; only the result and the
                // location leave this method.
                ResidualT[] distResidual;
                ResidualT[] heightResidual;
                result = CalcFreeStation(securePoints, sensorMeasurements, tolerance,
                                         out sensorLocation, out dirResidual, out distResidual,
                                         out heightResidual);
                return result;
            }
            // Leaving a point out needs at least three points, so that two remain for the subset
            // solve.
            if (securePoints.Length > 2)
            {
                int idx = 0;
                Point3D[] subset = new Point3D[securePoints.Length - 1];
                MeasurePolarResult[] snsSubset = new MeasurePolarResult[securePoints.Length - 1];
                // Starting at double.MaxValue and comparing with <= means minIdx is always set,
                // even when every subset fails and scores double.MaxValue. Ties go to the later
                // index: subset maxima 0.02, 0.01, 0.01 select index 2.
                double minResidual = double.MaxValue;
                int minIdx = -1;
                while (idx < securePoints.Length)
                {
                    // Fills subset and snsSubset in place and returns the matching used flags for
                    // this attempt.
                    usedMeasurements = GetAllUsedButOne(idx, securePoints, sensorMeasurements, subset, snsSubset);
                    result = CalcMaxResidual(subset, snsSubset, tolerance,
                                                out sensorLocation, out residual);
                    // A subset without exactly one solution scores as the worst, whatever residual
                    // it produced.
                    if (result != StationingResult.OneSolution)
                    {
                        residual = double.MaxValue;
                    }
                    if (residual <= minResidual)
                    {
                        minResidual = residual;
                        minIdx = idx;
                    }
                    idx++;
                }
                // Rebuilds the winning subset, because the buffers still hold the last attempt,
                // and takes its used flags as the output.
                usedMeasurements = GetAllUsedButOne(minIdx, securePoints, sensorMeasurements, subset, snsSubset);
                ResidualT[] dirResidual;
                ResidualT[] distResidual;
                ResidualT[] heightResidual;
                // The best subset is solved again to give the returned result and location; its
                // residuals are discarded.
                result = CalcFreeStation(subset, snsSubset, tolerance,
                                        out sensorLocation, out dirResidual, out distResidual,
                                        out heightResidual);
            }
            else
            {
                result = StationingResult.NoSolution;
                sensorLocation = null;
            }
              return result;
          
          }
        #endregion

        #region ValidateStationing
        /// <summary>
        /// Checks the known points against the measurements. The full set is accepted when it gives
        /// one solution and every combined residual is at most the tolerance; otherwise the best
        /// subset with one point dropped is searched. supposedSensorLocation stays null unless the
        /// returned result is OneSolution, and used marks the points behind the returned result.
        /// </summary>
        public StationingResult ValidateStationing(Point3D[] securePoints,
            MeasurePolarResult[] measuredPoints, double tolerance, out SensorLocation supposedSensorLocation, out bool[] used)
        {
            supposedSensorLocation = null;
            used = CreateAllUsed(securePoints.Length);

            SensorLocation calculatedLocation;
            double maxResidual;
            var results = CalcMaxResidual(securePoints, measuredPoints, tolerance,
                                        out calculatedLocation, out maxResidual);

            // Inclusive test, so a maximum residual exactly equal to the tolerance passes.
            if (results == StationingResult.OneSolution && maxResidual <= tolerance)
            {
                supposedSensorLocation = calculatedLocation;
                return results;
            }
            
            //try to find the best matching subset of the measurments.
            results = GetMatchingSubset(securePoints, measuredPoints, tolerance,
                out calculatedLocation, out used);
            
            // Any other result leaves supposedSensorLocation null, even though a location may have
            // been computed.
            if (results == StationingResult.OneSolution)
            {
                supposedSensorLocation = calculatedLocation;
            }
            
            return results;
        }
        #endregion

        #region CalcMaxResidual
        /// <summary>
        /// Solves with all given points and reduces the residuals to one number: the largest
        /// combined displacement, or double.MaxValue as soon as any point carries an outlier flag.
        /// The stationing result is returned as it is, so callers test it and the residual
        /// separately.
        /// </summary>
        private StationingResult CalcMaxResidual(Point3D[] securePoints,
            MeasurePolarResult[] sensorMeasurements, double tolerance,
            out SensorLocation sensorLocation, out double maxResidual)
        {

            ResidualT[] dirResiduals;
            ResidualT[] distResiduals;
            ResidualT[] heightResiduals;
            StationingResult results = CalcFreeStation(securePoints, sensorMeasurements, tolerance,
                                       out sensorLocation, out dirResiduals,
                                        out distResiduals, out heightResiduals);
            // Stays 0 when there are no points.
            maxResidual = 0;
            for (int idx = 0; idx < securePoints.Length; idx++)
            {
                // Any flagged direction, distance or height residual marks the whole set as
                // failing.
                if (dirResiduals[idx].Outlier || distResiduals[idx].Outlier || heightResiduals[idx].Outlier)
                {
                    maxResidual = double.MaxValue;
                    break;
                }
                // Residuals are read by point index; each of the three arrays has one entry per
                // point.
                double res = CalcResidual(sensorMeasurements[idx].Dist,
                                          dirResiduals[idx].Value, distResiduals[idx].Value,
                                          heightResiduals[idx].Value);
                if (res > maxResidual)
                {
                    maxResidual = res;
                }
            }
            return results;
        }
        #endregion

        /// <summary>
        /// Turns one point's residuals into a single length. The direction residual in radians
        /// becomes a sideways offset dist·sin(residual), which is combined with the distance and
        /// height residuals as a 3-D length. Example: dist 100, direction 0.0001, distance 0.003
        /// and height 0.004 give an offset ≈ 0.01, a plan length ≈ 0.01044 and a result ≈ 0.0112.
        /// </summary>
        private double CalcResidual(double dist, double dirResidual,
            double distResidual, double heightResidual)
        {
            double displacement = dist * Math.Sin(dirResidual);
            double horzDist = Math.Sqrt(displacement * displacement + distResidual * distResidual);
            return Math.Sqrt(horzDist * horzDist + heightResidual * heightResidual);
        }

        #region CreateAllUsed
        /// <summary>
        /// All-true flags of the given length; the starting state of every used-measurements
        /// output.
        /// </summary>
        private bool[] CreateAllUsed(int length)
        {
            var used = new bool[length];
            for (int i = 0; i < length; i++)
            {
                used[i] = true;
            }

            return used;
        }
        #endregion

        #region GetAllUsedButOne
        /// <summary>
        /// Copies every point and measurement except index unused into subset and snsSubset,
        /// keeping their relative order, and returns flags with only that index false. Both buffers
        /// must be one shorter than the inputs; they are overwritten, not reallocated.
        /// </summary>
        private bool[] GetAllUsedButOne(int unused, Point3D[] securePoints, MeasurePolarResult[] measuredPoints,
            Point3D[] subset, MeasurePolarResult[] snsSubset)
        {
            var usedmeasurements = new bool[measuredPoints.Length];
            int subidx = 0;
            for (int i = 0; i < measuredPoints.Length; i++)
            {
                if (i != unused)
                {
                    subset[subidx] = securePoints[i];
                    snsSubset[subidx] = measuredPoints[i];
                    subidx++;
                    usedmeasurements[i] = true;
                }
                else
                {
                    usedmeasurements[i] = false;
                }
            }
            return usedmeasurements;
        }
        #endregion

        #region CalcFreeStation
        /// <summary>
        /// One complete solve. Measurements are converted to face one and reduced, then plan
        /// position and orientation are estimated; on one solution, the height is estimated at that
        /// position. Points and measurements are paired by index, so both arrays must have the same
        /// length. The residual arrays are allocated here with one entry per point, and
        /// sensorLocation stays null unless the plan solve gives one solution.
        /// </summary>
        public StationingResult CalcFreeStation(Point3D[] securePoints, MeasurePolarResult[] sensorMeasurements, double tolerance, out SensorLocation sensorLocation,
            out ResidualT[] dirResiduals, out ResidualT[] distResiduals, out ResidualT[] heightResiduals)
        {
            //Try conversion
            MeasurePolarResult[] measuredPoints = TransformToFaceOne(sensorMeasurements);

            //This part is analog to geomedia calculations with free station points.
            const EObservationTypeT observationType = EObservationTypeT.OT_Reduced;
            // Plain least squares. With more than two points, GM2_FreeStationCalculation still
            // runs a robust pass first to flag outliers.
            const EWeightingMethodT weightingMethod = EWeightingMethodT.WM_LeastSquare;

            // Each known point becomes a target whose height is marked valid; X is easting, Y
            // northing and Z height.
            GM_POINT[] Targets = new GM_POINT[securePoints.Length];
            for (int i = 0; i < securePoints.Length; i++)
            {
                Targets[i] = New_POINT();
                Targets[i].dE = securePoints[i].X;
                Targets[i].dN = securePoints[i].Y;
                Targets[i].dHeight = securePoints[i].Z;
                Targets[i].bHeightValid = true;
            }
            // Only read on the OT_Raw path; with reduced observations its elements stay at their
            // default values.
            GM_RAW_MEASUREMENTS[] Measurements = new GM_RAW_MEASUREMENTS[measuredPoints.Length];


            // Reduced observations take the face-one horizontal angle as the direction, and the
            // horizontal and vertical distances from the measurement.
            GM_REDUCED_MEASUREMENTS[] ReducedOrRawObs = new GM_REDUCED_MEASUREMENTS[measuredPoints.Length];
            for (int i = 0; i < measuredPoints.Length; i++)
            {
                ReducedOrRawObs[i] = New_REDUCED_MEASUREMENTS(measuredPoints[i]);
            }

            // Each mean starts at dINVALID, which the solver reads as a parameter to estimate.
            GM_MEAN_STDDEV Easting = New_MEAN_STDDEV();
            GM_MEAN_STDDEV Northing = New_MEAN_STDDEV();
            GM_MEAN_STDDEV Height = New_MEAN_STDDEV();
            GM_MEAN_STDDEV Easting2 = New_MEAN_STDDEV();
            GM_MEAN_STDDEV Northing2 = New_MEAN_STDDEV();
            GM_MEAN_STDDEV Ori2 = New_MEAN_STDDEV();
            GM_MEAN_STDDEV Ori = New_MEAN_STDDEV();
            GM_MEAN_STDDEV Scale = New_MEAN_STDDEV();

            dirResiduals = new ResidualT[securePoints.Length];
            distResiduals = new ResidualT[securePoints.Length];
            heightResiduals = new ResidualT[securePoints.Length];

            sensorLocation = null;

            // Any mean other than dINVALID fixes the parameter, so scale is held at 1 and only
            // easting, northing and orientation are estimated.
            Scale.dMeanValue = 1.0;

            // The caller's tolerance serves as the position tolerance that widens the direction
            // and distance sigmas.
            EMAT_RcT error = GM2_FreeStationCalculation((short)observationType, Measurements, ReducedOrRawObs, Targets, ref Easting, ref Northing, ref Ori,
                                                        ref Easting2, ref Northing2, ref Ori2, ref Scale, dirResiduals, distResiduals,
                                                        tolerance, (short)weightingMethod);

            if (error == EMAT_RcT.MAT_OneSolution)
            {
                // Runs only after one plan solution. The same tolerance widens the height sigma,
                // and the height code replaces the plan code.
                error = GM2_HeightTransferCalculation((short)observationType, Measurements, ReducedOrRawObs, Targets,
                                                      Easting.dMeanValue, Northing.dMeanValue, ref Height, heightResiduals,
                                                      tolerance, (short)weightingMethod);

                // Built as soon as the plan solve succeeds. If the height step then fails,
                // sensorLocation is still set but the method returns NoSolution.
                Point3D sensorpoint = new Point3D(Easting.dMeanValue, Northing.dMeanValue, Height.dMeanValue);
                sensorLocation = new SensorLocation() { Location = sensorpoint, R = Ori.dMeanValue };
            }

            // Only a successful plan and height solve reach OneSolution. TwoSolutions can only
            // come from the plan step, and in that case sensorLocation is null.
            if (error == EMAT_RcT.MAT_OneSolution)
            {
                return StationingResult.OneSolution;
            }
            if (error == EMAT_RcT.MAT_TwoSolutions)
            {
                return StationingResult.TwoSolutions;
            }
            return StationingResult.NoSolution;
        }
        /// <summary>
        /// True if any residual is flagged; an empty array gives false.
        /// </summary>
        public static bool HasOutlier(ResidualT[] residuals)
        {
            foreach (ResidualT resid in residuals)
            {
                if (resid.Outlier)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region "  New functions  "
    

        /// <summary>
        /// Constructor for an empty GM_MEAN_STDDEV structure. All elements initialised to UndefinedValue.
        /// </summary>
        /// <returns></returns>
        private GM_MEAN_STDDEV New_MEAN_STDDEV()
        {
            // Every field starts at dINVALID, so the parameter is estimated unless the caller sets
            // a mean.
            GM_MEAN_STDDEV Value = new GM_MEAN_STDDEV();
            Value.dMeanValue = dINVALID;
            Value.dStdvOfMean = dINVALID;
            Value.dStdvOfAnyValue = dINVALID;
            return Value;
        }

        /// <summary>
        /// Constructor for an empty GM_POINT structure. All elements initialised to UndefinedValue.
        /// </summary>
        /// <returns></returns>
        private GM_POINT New_POINT()
        {
            // Coordinates start missing; callers set the ones they know.
            GM_POINT Posn = new GM_POINT();

            Posn.dE = UndefinedValue;
            Posn.dN = UndefinedValue;
            Posn.dHeight = UndefinedValue;
            return Posn;
        }


        private GM_RAW_MEASUREMENTS New_RAW_MEASUREMENTS()
        {
            // Every measured value starts missing. Only the slope-distance flag is set, to 0,
            // meaning no ppm correction has been applied yet.
            GM_RAW_MEASUREMENTS Obs = new GM_RAW_MEASUREMENTS();
            Obs.dDirn = UndefinedValue;
            Obs.dZenithDist = UndefinedValue;
            Obs.dSlopeDist = UndefinedValue;
            Obs.dHt = UndefinedValue;
            Obs.dHi = UndefinedValue;
            Obs.dPpmHeightReduction = UndefinedValue;
            Obs.dPpmProjection = UndefinedValue;
            Obs.dRefractionCoeff = UndefinedValue;
            Obs.nSlopeDistFlag = 0;
            return Obs;
        }

        private GM_RAW_MEASUREMENTS New_RAW_MEASUREMENTS(MeasurePolarResult sensorPoint)
        {
            // Only direction, zenith distance and slope distance are copied; heights, ppm values
            // and refraction stay missing.
            GM_RAW_MEASUREMENTS obs = New_RAW_MEASUREMENTS();
            obs.dDirn = sensorPoint.Hz;
            obs.dZenithDist = sensorPoint.V;
            obs.dSlopeDist = sensorPoint.Dist;
            obs.nSlopeDistFlag = 0;
            return obs;
        }


        private GM_REDUCED_MEASUREMENTS New_REDUCED_MEASUREMENTS()
        {
            // All three reduced values start missing.
            GM_REDUCED_MEASUREMENTS Obs = new GM_REDUCED_MEASUREMENTS();
            Obs.dDirn = UndefinedValue;
            Obs.dHorzDist = UndefinedValue;
            Obs.dHeightDiff = UndefinedValue;
            return Obs;
        }

        private GM_REDUCED_MEASUREMENTS New_REDUCED_MEASUREMENTS(MeasurePolarResult sensorPoint)
        {
            // The direction is the horizontal angle; distance and height difference come from
            // GetHorDist and GetVertDist of the measurement.
            GM_REDUCED_MEASUREMENTS Obs = this.New_REDUCED_MEASUREMENTS();
            Obs.dDirn = sensorPoint.Hz;
            Obs.dHorzDist = sensorPoint.GetHorDist();
            Obs.dHeightDiff = sensorPoint.GetVertDist();
            return Obs;
        }
        #endregion

        #region "Conversion Code"
        /// <summary>
        /// Returns new face-one copies in the same order; the input array is not modified.
        /// </summary>
        private MeasurePolarResult[] TransformToFaceOne(MeasurePolarResult[] sensorPoints)
        {

            MeasurePolarResult[] originalPolars = new MeasurePolarResult[sensorPoints.Length];
            for (int i = 0; i < sensorPoints.Length; i++)
            {
                originalPolars[i] = GetInFaceOne(sensorPoints[i]);
            }
            return originalPolars;
        }

        /// <summary>
        /// Converts a polar measurement taken in face two into face one.
        /// </summary>
        /// <param name="polar"></param>
        /// <returns></returns>
        private MeasurePolarResult GetInFaceOne(MeasurePolarResult polar)
        {
            // Angles are normalised before the comparisons below.
            double v = Angle.NormalAbsolute(polar.V);
            double niV = Angle.NormalAbsolute(polar.NiV);
            double hz = Angle.NormalAbsolute(polar.Hz);
            double niHz = Angle.NormalAbsolute(polar.NiHz);
            // A zenith angle beyond π marks a face-two reading, so the horizontal angle is turned
            // half a turn and the zenith angle negated. A face-two zenith is 2π minus the face-one
            // value, so negation gives the face-one value up to a full turn.
            if (v > Math.PI)
            {
                hz = Angle.NormalAbsolute(polar.Hz + Math.PI);
                v = Angle.NormalAbsolute(-v);
            }
            // The inclination angles are converted by the same rule, independently of the main
            // angles.
            if (niV > Math.PI)
            {
                niHz = Angle.NormalAbsolute(polar.NiHz + Math.PI);
                niV = Angle.NormalAbsolute(-niV);
            }
            // Distance and inclination state are carried over unchanged.
            return new MeasurePolarResult()
            {
                Hz = hz,
                V = v,
                Dist = polar.Dist,
                NiHz = niHz,
                NiV = niV,
                InclinationState = polar.InclinationState
            };
        }

        #endregion

        #region "  Free station calculation code  "

        /// <summary>
        /// gm2_fs_FreeStationCalculation
        ///
        /// Calculate the position and orientation of a target instrument.
        /// </summary>
        /// <param name="nObsTypeFlag"></param>
        /// <param name="Obs"></param>
        /// <param name="ReducedObs"></param>
        /// <param name="Targets"></param>
        /// <param name="Easting"></param>
        /// <param name="Northing"></param>
        /// <param name="Ori"></param>
        /// <param name="Easting2"></param>
        /// <param name="Northing2"></param>
        /// <param name="Ori2"></param>
        /// <param name="Scale"></param>
        /// <param name="DirnResid"></param>
        /// <param name="DistResid"></param>
        /// <param name="dPosnTolerance"></param>
        /// <param name="nWeightingMethodFlag"></param>
        /// <returns></returns>
        private EMAT_RcT GM2_FreeStationCalculation(short nObsTypeFlag, GM_RAW_MEASUREMENTS[] Obs,
                                                       GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets, ref GM_MEAN_STDDEV Easting,
                                                       ref GM_MEAN_STDDEV Northing, ref GM_MEAN_STDDEV Ori,
                                                       ref GM_MEAN_STDDEV Easting2, ref GM_MEAN_STDDEV Northing2,
                                                       ref GM_MEAN_STDDEV Ori2, ref GM_MEAN_STDDEV Scale, ResidualT[] DirnResid,
                                                       ResidualT[] DistResid, double dPosnTolerance, short nWeightingMethodFlag)
        {
            // Plan solve with validation. It checks counts and tie-point geometry, derives the
            // sigmas from the tolerance, and decides from the sentinel means which parameters to
            // estimate. It then runs GM2_fs_SolvePosnByLSQ once or, for plain least squares with
            // more than two points, twice.
            EMAT_RcT returnValue;
            // The tie-point count comes from Targets; ReducedObs and the residual arrays must have
            // at least that many entries, in the same order.
            int nNoTiePoints = Targets.Length;
            int nNoDirnObs = 0;
            int nNoDistObs = 0;
            int nNoDirnDistObs = 0;
            short nErrorFlag = 0;
            // Working arrays are sized to the tie-point limit, not to the actual count.
            const int nTargets = GM2_fs_MaxNoTiePoints;
            GM_PARAMETER_FLAGS ParaFlag;
            double dMaxDist = 0.0;

            double dSigmaHzTot;
            double dSigmashTot;
            // Separate buffers for the robust pass, so its residuals do not overwrite the caller's
            // arrays.
            GM_REDUCED_MEASUREMENTS[] ReducedObs1 = new GM_REDUCED_MEASUREMENTS[nTargets];
            ResidualT[] DirnResid1 = new ResidualT[nTargets];
            ResidualT[] DistResid1 = new ResidualT[nTargets];

            /* Check the number of tie points. */
            if (nNoTiePoints < 1)
            {
                return EMAT_RcT.MAT_TooFewObservations;
            }
            if (nNoTiePoints > GM2_fs_MaxNoTiePoints) /* Too many tie points */
            {
                /* Cannot perform full LSQ with this number of tie points. */
                return EMAT_RcT.MAT_NoSolution;
            }

            // Duplicate targets, or a fixed setup equal to a target, stop the solve here with that
            // code.
            returnValue = GM2_fs_CheckValidityTiePoints(Targets, ref Easting, ref Northing);
            if (returnValue != EMAT_RcT.MAT_RC_OK)
                return returnValue;

            if (nNoTiePoints == 2)
            /* Only two tie points - can't use weighting.  */
            {
                nWeightingMethodFlag = 0;
            }

            // Only raw observations need reducing; reduced input is used as given.
            if (nObsTypeFlag == (short)EObservationTypeT.OT_Raw) /* Raw, slope distances */
            {
                GM2_fs_ComputeInitialReducedMeasurements(ReducedObs, Obs);
            }

            // Counts usable directions, distances and points having both, and finds the longest
            // horizontal distance, over targets with known easting and northing.
            GM2_fs_AssessPlanData(ReducedObs, Targets, ref nNoDirnObs, ref nNoDistObs, ref nNoDirnDistObs, ref dMaxDist);

            double dEffectiveSigmaR;
            if (dMaxDist > 0.0)
            {
                // Converts the position tolerance into an angle at the longest sight: tolerance
                // 0.01 over distance 50 gives 0.0002 radians.
                dEffectiveSigmaR = dPosnTolerance / dMaxDist;
            }
            else
            {
                dEffectiveSigmaR = 0.0;
            }
            // A floor of 1e-6, which also covers a zero tolerance or no distances at all.
            if (dEffectiveSigmaR < 0.000001)
            {
                dEffectiveSigmaR = 0.000001;
            }

            // The totals combine a priori and tolerance terms in quadrature. An effective sigma of
            // 0.0002 gives directions sqrt(0.000079² + 0.0002²) ≈ 0.000215; a tolerance of 0.01
            // gives distances sqrt(0.005² + 0.01²) ≈ 0.0112.
            dSigmaHzTot = Math.Sqrt(SQR(sigmaHz) + SQR(dEffectiveSigmaR));
            dSigmashTot = Math.Sqrt(SQR(sigmash) + SQR(dPosnTolerance));

            /* Find out if we are computing scale - distances */

            if (EqualZero(Scale.dMeanValue - dINVALID)) /* FLAG set to force comp */
            {
                // A scale passed as dINVALID is estimated from a start of 1.0; any other value is
                // held fixed (flag 1).
                ParaFlag.nSFlag = 0;
                Scale.dMeanValue = 1.0;
            }
            else
            {
                ParaFlag.nSFlag = 1;
            }

            if (EqualZero(Ori.dMeanValue - dINVALID)) /* FLAG set to force comp */
            {
                // An orientation to be estimated starts from 0; GM2_fs_SolvePosnByLSQ replaces it
                // with a provisional value.
                ParaFlag.nOFlag = 0;
                Ori.dMeanValue = 0.0;
            }
            else
            {
                ParaFlag.nOFlag = 1;
            }

            if (EqualZero(Easting.dMeanValue - dINVALID)) /* FLAG set to force comp */
            {
                ParaFlag.nEFlag = 0;
                // nErrorFlag is passed on as nComputeProvValuesFlag, so a missing easting or
                // northing triggers the provisional-position search.
                nErrorFlag = 1;
            }
            else
            {
                ParaFlag.nEFlag = 1;
            }

            if (EqualZero(Northing.dMeanValue - dINVALID)) /* FLAG set to force comp */
            {
                ParaFlag.nNFlag = 0;
                nErrorFlag = 1;
            }
            else
            {
                ParaFlag.nNFlag = 1;
            }

            // Copies the observations for the robust pass; the copy covers only the tie points.
            for (short i = 0; i < nNoTiePoints; i++)
            {
                ReducedObs1[i] = ReducedObs[i];
            }
            if (nWeightingMethodFlag == 0) /* Least squares. */
            {
                if (nNoTiePoints > 2) //Do Robust first then LSQ
                {
                    // The 1 goes in through the weighting-method parameter, so this pass uses
                    // robust weights and the larger iteration cap. Its return code is overwritten
                    // by the next call.
                    short nInitProvFlag = 1; //Initialise flag for robust
                    returnValue = GM2_fs_SolvePosnByLSQ(ReducedObs1, Targets, ref Easting,
                                                                ref Northing, ref Ori, ref Easting2, ref Northing2,
                                                                ref Ori2, ref Scale, DirnResid1, nNoDirnObs,
                                                                DistResid1, nNoDistObs, nNoDirnDistObs,
                                                                ref nInitProvFlag, ParaFlag, nErrorFlag,
                                                                dEffectiveSigmaR, dSigmaHzTot, dSigmashTot,
                                                                dPosnTolerance);
                    // Because nErrorFlag is still set, this plain pass searches for provisional
                    // values again instead of starting from the robust estimate. Its code, means
                    // and residual values are what the caller receives.
                    returnValue = GM2_fs_SolvePosnByLSQ(ReducedObs, Targets, ref Easting,
                                                                ref Northing, ref Ori, ref Easting2, ref Northing2,
                                                                ref Ori2, ref Scale, DirnResid, nNoDirnObs,
                                                                DistResid, nNoDistObs, nNoDirnDistObs,
                                                                ref nWeightingMethodFlag, ParaFlag, nErrorFlag,
                                                                dEffectiveSigmaR, dSigmaHzTot, dSigmashTot, dPosnTolerance);
                    // Residual values stay those of the plain pass, but each Outlier flag is
                    // replaced by the robust pass's flag for the same point.
                    for (short i = 0; i < nNoTiePoints; i++)
                    {
                        DirnResid[i].Outlier = DirnResid1[i].Outlier;
                        DistResid[i].Outlier = DistResid1[i].Outlier;
                    }
                }
                else
                {
                    // With one or two tie points no robust pass is made, so the outlier flags come
                    // from plain least squares.
                    returnValue = GM2_fs_SolvePosnByLSQ(ReducedObs, Targets, ref Easting,
                                                                ref Northing, ref Ori, ref Easting2, ref Northing2,
                                                                ref Ori2, ref Scale, DirnResid, nNoDirnObs,
                                                                DistResid, nNoDistObs, nNoDirnDistObs,
                                                                ref nWeightingMethodFlag, ParaFlag, nErrorFlag,
                                                                dEffectiveSigmaR, dSigmaHzTot, dSigmashTot, dPosnTolerance);
                }
            }
            else if (nWeightingMethodFlag == 1) /* Robust LSQ */
            {
                // Robust least squares alone, so flags and values come from the same pass.
                returnValue = GM2_fs_SolvePosnByLSQ(ReducedObs, Targets, ref Easting, ref Northing, ref Ori, ref Easting2, ref Northing2, ref Ori2, ref Scale, DirnResid, nNoDirnObs, DistResid, nNoDistObs, nNoDirnDistObs, ref nWeightingMethodFlag, ParaFlag, nErrorFlag, dEffectiveSigmaR, dSigmaHzTot, dSigmashTot, dPosnTolerance);
            }

            return returnValue;
        }


        /// <summary>
        /// gm2_fs_HeightTransferCalculation
        /// 
        /// This function is called to find the height of an instrument given:
        /// a) the reduced observations,
        /// b) the positions of the target points, and
        /// c) the estimated easting and northing of the instrument.
        ///
        /// </summary>
        /// <param name="nObsTypeFlag"></param>
        /// <param name="Obs"></param>
        /// <param name="ReducedObs"></param>
        /// <param name="Targets"></param>
        /// <param name="dEasting"></param>
        /// <param name="dNorthing"></param>
        /// <param name="Height"></param>
        /// <param name="HDiffResid"></param>
        /// <param name="dHeightTolerance"></param>
        /// <param name="nWeightingMethodFlag"></param>
        /// <returns></returns>
        private EMAT_RcT GM2_HeightTransferCalculation(short nObsTypeFlag, GM_RAW_MEASUREMENTS[] Obs,
                                                          GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets, double dEasting,
                                                          double dNorthing, ref GM_MEAN_STDDEV Height, ResidualT[] HDiffResid,
                                                          double dHeightTolerance, short nWeightingMethodFlag)
        {
            // Height solve at a known plan position. Observations are counted, a provisional
            // height is found, and then a one-parameter least squares runs. With plain least
            // squares and more than two points, a robust pass runs first to set the outlier flags.
            int nNoTiePoints = Targets.Length;
            int nNoHeightDiffObs = 0;
            // Local structures used only by the raw-path plan recompute; their values are not
            // returned.
            GM_MEAN_STDDEV Easting = default(GM_MEAN_STDDEV);
            GM_MEAN_STDDEV Northing = default(GM_MEAN_STDDEV);
            GM_MEAN_STDDEV Ori = default(GM_MEAN_STDDEV);
            GM_MEAN_STDDEV Easting2 = default(GM_MEAN_STDDEV);
            GM_MEAN_STDDEV Northing2 = default(GM_MEAN_STDDEV);
            GM_MEAN_STDDEV Ori2 = default(GM_MEAN_STDDEV);
            GM_MEAN_STDDEV Scale = default(GM_MEAN_STDDEV);
            // The working arrays are sized to the tie-point limit checked below.
            const int nTargets = GM2_fs_MaxNoTiePoints;
            ResidualT[] DirnResid = new ResidualT[nTargets];
            ResidualT[] DistResid = new ResidualT[nTargets];
            double dSigmaHTot;
            EMAT_RcT ErrorCondition;
            GM_REDUCED_MEASUREMENTS[] ReducedObs1 = new GM_REDUCED_MEASUREMENTS[nTargets];
            ResidualT[] HDiffResid1 = new ResidualT[nTargets];

            if (nNoTiePoints < 1)
            {
                return EMAT_RcT.MAT_TooFewObservations;
            }
            if (nNoTiePoints > GM2_fs_MaxNoTiePoints) /* Too many tie points */
            {
                return EMAT_RcT.MAT_NoSolution;
            }

            // Two points leave one redundant observation, so robust weighting is replaced by plain
            // least squares.
            if (nNoTiePoints == 2)
            {
                nWeightingMethodFlag = 0;
            }
            // Stores the given plan position where the raw path below expects it.
            Easting.dMeanValue = dEasting;
            Northing.dMeanValue = dNorthing;

            // Height sigma: a tolerance of 0.01 gives sqrt(0.008² + 0.01²) ≈ 0.0128.
            dSigmaHTot = Math.Sqrt(SQR(sigmaH) + dHeightTolerance * dHeightTolerance);

            /* reduced observations need to be recomputed with VPar just computed
             * to get height reductions. */
            if (nObsTypeFlag == (short)EObservationTypeT.OT_Raw) /* Raw, slope distances */
            {
                GM2_fs_ComputeInitialReducedMeasurements(ReducedObs, Obs);
                /* Compute position only if height values are available, otherwise use
                   input estimate, Easting, Northing. */
                if (EqualZero(Easting.dMeanValue - dINVALID) || EqualZero(Northing.dMeanValue - dINVALID))
                {
                    // dINVALID asks the plan solve to estimate the orientation.
                    Ori.dMeanValue = dINVALID;
                    // Passed as the plan solve's position tolerance; a zero value drops the
                    // effective direction sigma to its 1e-6 floor.
                    const double CorrectedForPPMReductionsFlag = 0.0;
                    Scale.dMeanValue = 1.0;
                    if (GM2_FreeStationCalculation(nObsTypeFlag, Obs, ReducedObs, Targets, ref Easting, ref Northing,
                                                                   ref Ori, ref Easting2, ref Northing2, ref Ori2,
                                                                   ref Scale, DirnResid, DistResid,
                                                                   CorrectedForPPMReductionsFlag, nWeightingMethodFlag) ==
                        EMAT_RcT.MAT_OneSolution)
                    {
                        // Reductions are filled from the plan position only if that solve gave one
                        // solution.
                        GM2_fs_CompReducedMeasFromKnownCoords(ReducedObs, Obs, nNoTiePoints, Targets,
                                                                  Easting.dMeanValue, Northing.dMeanValue);
                    }
                }
                else
                {
                    GM2_fs_CompReducedMeasFromKnownCoords(ReducedObs, Obs, nNoTiePoints, Targets,
                                                              Easting.dMeanValue, Northing.dMeanValue);
                }
            }

            // Counts observations that have both a height difference and a target height; the
            // solve needs at least one.
            GM2_fs_AssessHeightData(ReducedObs, Targets, nNoTiePoints, ref nNoHeightDiffObs);
            for (short i = 0; i < nNoTiePoints; i++)
            {
                ReducedObs1[i] = ReducedObs[i];
            }
            if (nWeightingMethodFlag == 0) /* Least squares. */
            {
                if (nNoTiePoints > 2) //Do Robust first then LSQ
                {
                    // Robust pass on the copy with flag 1; only its outlier flags are kept.
                    ErrorCondition = GM2_fs_SolveHeightByLSQ(ReducedObs1, Targets, nNoTiePoints, ref Height,
                                                               HDiffResid1, nNoHeightDiffObs, dSigmaHTot, 1);
                    // Plain pass that supplies the returned height, sigma and residual values.
                    ErrorCondition = GM2_fs_SolveHeightByLSQ(ReducedObs, Targets, nNoTiePoints, ref Height,
                                                               HDiffResid, nNoHeightDiffObs, dSigmaHTot,
                                                               nWeightingMethodFlag);
                    // Replaces each Outlier flag with the robust pass's flag for the same point.
                    for (short i = 0; i < nNoTiePoints; i++)
                    {
                        HDiffResid[i].Outlier = HDiffResid1[i].Outlier;
                    }
                }
                else
                {
                    ErrorCondition = GM2_fs_SolveHeightByLSQ(ReducedObs, Targets, nNoTiePoints, ref Height,
                                                               HDiffResid, nNoHeightDiffObs, dSigmaHTot,
                                                               nWeightingMethodFlag);
                }
            }
            else /* Weighted LSQ. */
            {
                // The weighting flag is passed on as given; GM2_fs_SolveHeightByLSQ treats every
                // non-zero value as robust.
                ErrorCondition = GM2_fs_SolveHeightByLSQ(ReducedObs, Targets, nNoTiePoints, ref Height, HDiffResid, nNoHeightDiffObs, dSigmaHTot, nWeightingMethodFlag);
            }

            return ErrorCondition;
        }

        /// <summary>
        /// gm2_fs_CompReducedMeasFromKnownCoords
        /// 
        /// This function fills missing reductions and height measurements using known target positions.
        ///
        /// The distance reductions are computed if the instrument position is known and no distance reduction was obtained at the time of measurement.
        /// The height difference is computed if the distance reductions are known or computed and the zenith distance and instrument and foresight heights are also known.
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="Obs"></param>
        /// <param name="nNoRecs"></param>
        /// <param name="Targets"></param>
        /// <param name="dEasting"></param>
        /// <param name="dNorthing"></param>
        /// <returns></returns>
        private short GM2_fs_CompReducedMeasFromKnownCoords(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_RAW_MEASUREMENTS[] Obs,
                                                               int nNoRecs, GM_POINT[] Targets, double dEasting, double dNorthing)
        {
            // Fills each observation independently; the loop covers nNoRecs entries of ReducedObs,
            // Obs and Targets.
            for (short i = 0; i < nNoRecs; i++)
            {
                // A missing horizontal distance is replaced by the plan distance from the given
                // station to the target, when the target position is known.
                if (EqualZero(ReducedObs[i].dHorzDist - dINVALID)) /* not computed */
                {
                    if (!EqualZero(Targets[i].dE - dINVALID) &&
                        !EqualZero(Targets[i].dN - dINVALID)) /* Known target position */
                    {
                        ReducedObs[i].dHorzDist = Math.Sqrt(SQR(Targets[i].dE - dEasting) + SQR(Targets[i].dN - dNorthing));
                    }
                }
                // A height difference needs a distance, a zenith distance and both heights.
                // Otherwise it is reset to dINVALID, even if one was present.
                if (!EqualZero(ReducedObs[i].dHorzDist - dINVALID) &&
                    !EqualZero(Obs[i].dZenithDist - dINVALID) &&
                    !EqualZero(Obs[i].dHi - dINVALID) &&
                    !EqualZero(Obs[i].dHt - dINVALID)) /* Known distance, zenith distance and foresight and instrument heights */
                {
                    // Removes the ppm scale from the distance before the height terms: with ppm
                    // values summing to 20, 100 becomes 100 / 1.00002 ≈ 99.998.
                    double dSD = ReducedObs[i].dHorzDist /
                                 (1.0 + (Obs[i].dPpmHeightReduction + Obs[i].dPpmProjection) * 0.000001);
                    // Height difference = instrument height + distance·cot(zenith) - target height
                    // + a term in distance squared and refraction over 12756000. Example: distance
                    // 100, zenith π/2 - 0.01, heights 1.5 and 1.8 and coefficient 0.13 give 1.5 +
                    // 1.00003 - 1.8 + 10000·0.87/12756000 ≈ 0.7007.
                    ReducedObs[i].dHeightDiff = Obs[i].dHi +
                                                dSD * Math.Tan(Math.PI / 2.0 - Obs[i].dZenithDist) - Obs[i].dHt +
                                                SQR(dSD) * (1.0 - Obs[i].dRefractionCoeff) / 12756000.0;
                }
                else
                {
                    /* Height difference not computable. */
                    ReducedObs[i].dHeightDiff = dINVALID;
                }
            }
            return 1;
        }

        /// <summary>
        /// gm2_fs_SolveHeightByLSQ
        /// 
        /// Estimate the instrument height.
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="Targets"></param>
        /// <param name="nNoRecs"></param>
        /// <param name="Height"></param>
        /// <param name="HDiffResid"></param>
        /// <param name="nNoHeightDiffObs"></param>
        /// <param name="dSigmaHTot"></param>
        /// <param name="nWeightingMethodFlag"></param>
        /// <returns></returns>
        private EMAT_RcT GM2_fs_SolveHeightByLSQ(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets, int nNoRecs,
                                                    ref GM_MEAN_STDDEV Height, ResidualT[] HDiffResid,
                                                    int nNoHeightDiffObs, double dSigmaHTot, short nWeightingMethodFlag)
        {
            // Single-unknown version of the plan solve. A holds -1 for each usable observation, so
            // the normal equation is a scalar, its inverse is 1/ΣW, and each correction is minus
            // the weighted mean misclosure.
            short IterationCount = 0;
            short nLargeOCs;

            double dUnitVar, dUnitVarHeightOnly;

            const int nTargets = GM2_fs_MaxNoTiePoints;
            double[,] A = new double[nTargets, GM2_fs_NoParas];
            double[,] WA = new double[nTargets, GM2_fs_NoParas];
            double[] W = new double[nTargets];
            double[] b = new double[nTargets];
            double[,] ATWA = new double[GM2_fs_NoParas, GM2_fs_NoParas];
            double[] ATWb = new double[GM2_fs_NoParas];
            double[] X = new double[GM2_fs_NoParas];
            double[] pDH = new double[nTargets];

            // Mean and sigma start undefined, so an early return leaves no value from an earlier
            // call.
            Height.dMeanValue = UndefinedValue;
            Height.dStdvOfMean = UndefinedValue;
            if (nNoHeightDiffObs < 1)
            {
                return EMAT_RcT.MAT_TooFewObservations;
            }
            // Fails when no candidate height can be formed from any observation.
            if (GM2_fs_EstablishHeightProvValues(ReducedObs, Targets, nNoRecs, ref Height, nNoHeightDiffObs, pDH) ==
                0)
            {
                return EMAT_RcT.MAT_NoProvisionalValues;
            }

            short nMaxNoCycles;
            if (nWeightingMethodFlag == 0)
            {
                nMaxNoCycles = GM2_fs_MaxNoNormalIts;
            }
            else
            {
                nMaxNoCycles = GM2_fs_MaxNoRobustIts;
            }
            // Each cycle rebuilds the weights from the current misclosures, which changes them
            // only under robust weighting.
            do
            {
                GM2_fs_InitialiseMatrix(ATWA, GM2_fs_NoParas);
                GM2_fs_InitialiseVector(ATWb, 0.0);
                if (nNoHeightDiffObs != 0)
                {
                    // Clears all rows, then writes -1 into one packed row per usable observation.
                    GM2_fs_InitialiseMatrix(A, nTargets);
                    GM2_fs_CompHeightDiffA(nNoRecs, A, pDH);
                    GM2_fs_CompHeightDiffb(ReducedObs, nNoRecs, b, pDH);
                    // Weights come from dSigmaHTot alone: 1/σ² for plain least squares, and under
                    // robust weighting 1/b² once |b| reaches σ.
                    GM2_fs_FormWeightVector(nNoHeightDiffObs, nWeightingMethodFlag, W, dSigmaHTot, b, b, 0);
                    GM2_fs_CompWA(nNoHeightDiffObs, A, W, WA);
                    GM2_fs_CompATWA(nNoHeightDiffObs, A, WA, ATWA);
                    GM2_fs_CompATWb(nNoHeightDiffObs, W, b, A, ATWb);
                }
                // ΣW of zero means no usable row contributed, so the scalar cannot be inverted.
                if (EqualZero(ATWA[0, 0]))
                {
                    return EMAT_RcT.MAT_SingularMatrix;
                }

                // Replaces the scalar by its inverse; after the loop, this is the cofactor used
                // for the standard deviation.
                ATWA[0, 0] = 1.0 / ATWA[0, 0];
                // X[0] = -ΣWb / ΣW. With equal weights and misclosures 0.02 and 0.04, the
                // correction is -0.03, leaving -0.01 and 0.01; the other three entries stay 0.
                GM2_fs_CalcCorrns(X, ATWb, ATWA);

                // Applies the correction and refreshes the predicted height differences.
                GM2_fs_AddHeightCorrnsToProvVals(ReducedObs, Targets, nNoRecs, ref Height, X, pDH);

                IterationCount++;
                // Counts before the convergence test, so hitting the cap returns even if this
                // cycle converged. The loop repeats while |X[0]| > 0.0005; with fixed weights the
                // second correction is zero up to rounding, so plain least squares ends by the
                // second cycle.
                if (IterationCount == nMaxNoCycles)
                {
                    return EMAT_RcT.MAT_TooManyIterations;
                }
            } while (GM2_fs_IterationRequired(X, 0.0) != 0);

            // Degrees of freedom with one unknown are n - 1; for example, 3 height differences
            // give 2.
            nLargeOCs = (short)(nNoHeightDiffObs - 1);

            dUnitVar = dUnitVarHeightOnly = 0.0;
            if (nNoHeightDiffObs != 0)
            {
                GM2_fs_CompHeightDiffb(ReducedObs, nNoRecs, b, pDH);
                GM2_fs_FormWeightVector(nNoHeightDiffObs, nWeightingMethodFlag, W, dSigmaHTot, b, b, 0);
                // Sum of b²/σ² using the fixed a priori weight.
                GM2_fs_AddContributionToUnitVar(ref dUnitVar, nNoHeightDiffObs, W, 1.0 / SQR(dSigmaHTot), b, 0, b, 0);
                // Sum of b²·W using the weights actually solved with; it differs from the line
                // above only under robust weighting.
                GM2_fs_AddContributionToUnitVar(ref dUnitVarHeightOnly, nNoHeightDiffObs, W, 1.0 / SQR(dSigmaHTot), b, 1, b, 0);
            }
            // Unpacks b into per-point residuals; points without data get dINVALID.
            GM2_fs_CopyResiduals(HDiffResid, pDH, nNoRecs, b);
            // Flags residuals above 2·dSigmaHTot, which is about 0.0256 for the 0.0128 example.
            short nNoOutliers = GM2_fs_CheckResiduals(HDiffResid, dSigmaHTot, nNoRecs, b, 0);

            double dVarianceFactor;
            if (nWeightingMethodFlag == 1) /* Robust least squares */
            {
                // The robust case keeps its own weights only if redundancy remains after removing
                // outliers and fewer than 41% are outliers. Example: 5 observations with 1 outlier
                // give 4 - 1 > 0 and 0.2 < 0.41.
                if ((nLargeOCs - nNoOutliers) > 0 &&
                    nNoOutliers / (double)(nNoHeightDiffObs) < 0.41)
                {
                    dVarianceFactor = dUnitVarHeightOnly;
                }
                else
                {
                    dVarianceFactor = dUnitVar;
                }
            }
            else
            {
                dVarianceFactor = dUnitVar;
            }

            // Dividing by the degrees of freedom gives the variance factor; with a single
            // observation the factor is 0, and so is the standard deviation. The standard
            // deviation of the mean is then sqrt(1/ΣW · factor).
            if (nLargeOCs > 0)
            {
                dVarianceFactor = dVarianceFactor / nLargeOCs;
            }
            else
            {
                dVarianceFactor = 0.0;
            }
            /* Term squared gives variance of mean. */
            Height.dStdvOfMean = Math.Sqrt(ATWA[0, 0] * dVarianceFactor);
            return EMAT_RcT.MAT_OneSolution;
        }


        /// <summary>
        /// Establish Provisional Values for height computation
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="Targets"></param>
        /// <param name="nNoRecs"></param>
        /// <param name="Height"></param>
        /// <param name="nNoHeightDiffObs"></param>
        /// <param name="pDH"></param>
        /// <returns></returns>
        private short GM2_fs_EstablishHeightProvValues(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets,
                                                          int nNoRecs, ref GM_MEAN_STDDEV Height, int nNoHeightDiffObs,
                                                          double[] pDH)
        {
            // Tries each usable observation as the source of a provisional height and scores every
            // candidate by how many height misclosures exceed 0.5. It keeps the candidates with
            // the lowest count and returns their median, or the single best one. Returns 0 when no
            // observation is usable.
            if (nNoHeightDiffObs > 0)
            {
                int nNoLargeOCs = 0;
                int nMinNoLargeOCs = 0;
                int nNoSolutionsCompleted = 0;
                double dMinOC = 0.0;
                // 1-based candidate list for GM2_fs_mdian; index 0 stays unused.
                double[] dHeightSolutions = new double[GM2_fs_MaxNoTiePoints + 1];
                short nNoPossSolutions = 0;
                // Restarts the static cursor of GM2_fs_ComputeProvHeightPosn from the first
                // record.
                short bInitProv = 1;
                double[] dOCs = new double[GM2_fs_MaxNoTiePoints];

                // Each call yields the next candidate, and the loop ends when the cursor passes
                // the last record. Example: target heights 10.0, 12.0 and 11.0 with differences
                // 8.5, 10.5 and 8.9 give candidates 1.5, 1.5 and 2.1.
                while (GM2_fs_ComputeProvHeightPosn(ReducedObs, Targets, nNoRecs, ref Height, ref bInitProv) ==
                       1)
                {
                    nNoLargeOCs = 0;
                    nNoSolutionsCompleted++;
                    for (int i = 0; i < nNoRecs; i++)
                    {
                        if (!EqualZero(ReducedObs[i].dHeightDiff - dINVALID) &&
                            !EqualZero(Targets[i].dHeight - dINVALID))
                        {
                            // Predicted height difference from the candidate. Missing data gets
                            // dINVALID, which GM2_fs_CompHeightDiffb skips.
                            pDH[i] = Targets[i].dHeight - Height.dMeanValue;
                        }
                        else
                        {
                            pDH[i] = dINVALID;
                        }
                    }

                    GM2_fs_CompHeightDiffb(ReducedObs, nNoRecs, dOCs, pDH);

                    const double dMaxOC = 0.5;
                    // Counts entries of dOCs above 0.5. In the example, candidate 1.5 leaves
                    // misclosures 0, 0 and -0.6 (one large), while candidate 2.1 leaves 0.6, 0.6
                    // and 0 (two large).
                    GM2_fs_Analyseb(dOCs, dMaxOC, ref nNoLargeOCs, dOCs, 0);

                    if (nNoSolutionsCompleted == 1)
                    {
                        nMinNoLargeOCs = nNoLargeOCs;
                        dMinOC = Height.dMeanValue;
                        nNoPossSolutions = 1;
                        dHeightSolutions[1] = Height.dMeanValue;
                    }
                    else if (nNoLargeOCs < nMinNoLargeOCs)
                    {
                        // A strictly lower count restarts the list with this candidate.
                        nMinNoLargeOCs = nNoLargeOCs;
                        dMinOC = Height.dMeanValue;
                        nNoPossSolutions = 1;
                        dHeightSolutions[1] = Height.dMeanValue;
                    }
                    else if (nNoLargeOCs == nMinNoLargeOCs)
                    {
                        // An equal count adds to the list; the example ends with 1.5 and 1.5, and
                        // 2.1 is dropped.
                        nNoPossSolutions++;
                        dHeightSolutions[nNoPossSolutions] = Height.dMeanValue;
                    }
                }
                if (nNoSolutionsCompleted == 0)
                {
                    return 0;
                }
                if (nNoPossSolutions == 1)
                {
                    // dMinOC holds the best candidate's height, not a misclosure.
                    Height.dMeanValue = dMinOC;
                }
                else
                {
                    // Median of the tied candidates, which is 1.5 in the example.
                    GM2_fs_mdian(dHeightSolutions, nNoPossSolutions, ref Height.dMeanValue);
                }

                return 1;
            }

            return 0;
        }


        /// <summary>
        /// gm2_fs_AddHeightCorrnsToProvVals
        /// Update provisional values for Height computation with latest corrections.
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="Targets"></param>
        /// <param name="nNoRecs"></param>
        /// <param name="Height"></param>
        /// <param name="X"></param>
        /// <param name="pDH"></param>
        /// <returns></returns>
        private short GM2_fs_AddHeightCorrnsToProvVals(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets,
                                                          int nNoRecs, ref GM_MEAN_STDDEV Height, double[] X, double[] pDH)
        {
            // Applies the correction, then recomputes the predicted differences exactly as
            // GM2_fs_EstablishHeightProvValues does.
            Height.dMeanValue = Height.dMeanValue + X[0];

            for (int i = 0; i < nNoRecs; i++)
            {
                if (!EqualZero(ReducedObs[i].dHeightDiff - dINVALID) &&
                    !EqualZero(Targets[i].dHeight - dINVALID))
                {
                    pDH[i] = Targets[i].dHeight - Height.dMeanValue;
                }
                else
                {
                    pDH[i] = dINVALID;
                }
            }
            return 1;
        }


        /// <summary>
        /// gm2_fs_ComputeProvHeightPosn
        /// Find a provisional height.
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="Targets"></param>
        /// <param name="nNoRecs"></param>
        /// <param name="Height"></param>
        /// <param name="pbInitProvHeightSearch"></param>
        /// <returns></returns>
        private short GM2_fs_ComputeProvHeightPosn(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets,
                                                      int nNoRecs, ref GM_MEAN_STDDEV Height, ref short pbInitProvHeightSearch)
        {
            // Returns 1 with Height set from the next usable record after the static cursor, or 0
            // when none remain.
            short bHeightFound = 0;

            // A non-zero flag restarts the scan at record 0 and is cleared, so only the first call
            // of a search resets it.
            if (pbInitProvHeightSearch != 0)
            {
                _ComputeProvHeightPosn_i = 0;
                pbInitProvHeightSearch = 0;
            }
            while (_ComputeProvHeightPosn_i < nNoRecs && bHeightFound == 0)
            {
                if (!EqualZero(ReducedObs[_ComputeProvHeightPosn_i].dHeightDiff - dINVALID) &&
                    !EqualZero(Targets[_ComputeProvHeightPosn_i].dHeight - dINVALID)) /* Computeable information */
                {
                    // Station height = target height - measured height difference, so 10.0 - 8.5
                    // gives 1.5.
                    Height.dMeanValue = Targets[_ComputeProvHeightPosn_i].dHeight - ReducedObs[_ComputeProvHeightPosn_i].dHeightDiff;
                    bHeightFound = 1;
                }
                // Advances past the used record, so the next call continues after it.
                _ComputeProvHeightPosn_i++;
            }
            return bHeightFound;
        }

        /// <summary>
        /// Static scan position, shared by every instance and every call; it is meaningful only
        /// between a reset and the end of one search.
        /// </summary>
        private static short _ComputeProvHeightPosn_i = 0;

        /// <summary>
        /// gm2_fs_AssessHeightData
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="Targets"></param>
        /// <param name="nNoRecs"></param>
        /// <param name="pnNoHeightDiffObs"></param>
        /// <returns></returns>
        private short GM2_fs_AssessHeightData(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets,
                                                 int nNoRecs, ref int pnNoHeightDiffObs)
        {
            // Counted only where both the height difference and the target height are present;
            // these are the rows the height solve uses.
            pnNoHeightDiffObs = 0;
            for (int i = 0; i < nNoRecs; i++)
            {
                if (!EqualZero(ReducedObs[i].dHeightDiff - dINVALID) &&
                    !EqualZero(Targets[i].dHeight - dINVALID))
                {
                    pnNoHeightDiffObs++;
                }
            }
            return 1;
        }

        /// <summary>
        /// gm2_fs_CompHeightDiffA
        /// 
        /// For available height differences, compute the LSQ's 'A' matrix.
        /// </summary>
        /// <param name="nNoRecs"></param>
        /// <param name="A"></param>
        /// <param name="pDH"></param>
        /// <returns></returns>
        private short GM2_fs_CompHeightDiffA(int nNoRecs, double[,] A, double[] pDH)
        {
            // Rows are packed: the k-th usable observation goes to row k, not to its tie-point
            // index.
            int ObsIndex = 0;
            for (int i = 0; i < nNoRecs; i++)
            {
                if (!EqualZero(pDH[i] - dINVALID)) /* Have info */
                {
                    // The derivative of (target height - station height) with respect to station
                    // height is -1.
                    A[ObsIndex, 0] = -1.0;
                    ObsIndex++;
                }
            }
            return 1;
        }

        /// <summary>
        /// gm2_fs_CompHeightDiffb
        /// 
        /// For available height differences, compute LSQ observation difference vector.
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="nNoRecs"></param>
        /// <param name="b"></param>
        /// <param name="pDH"></param>
        /// <returns></returns>
        private short GM2_fs_CompHeightDiffb(GM_REDUCED_MEASUREMENTS[] ReducedObs, int nNoRecs, double[] b, double[] pDH)
        {
            int Index = 0;
            for (int i = 0; i < nNoRecs; i++)
            {
                if (!EqualZero(pDH[i] - dINVALID)) /* Have info */
                {
                    // Misclosure = measured minus predicted height difference, packed in the same
                    // order as the rows of A.
                    b[Index] = ReducedObs[i].dHeightDiff - pDH[i];
                    Index++;
                }
            }
            return 1;
        }




        /// <summary>
        /// gm2_fs_CheckValidityTiePoints
        /// 
        /// This function will check the validity of the tie points, i.e. same
        /// coordinates for different points and coordinates for the point we
        /// are currently setting up.
        /// </summary>
        /// <param name="Targets"></param>
        /// <param name="Easting"></param>
        /// <param name="Northing"></param>
        /// <returns></returns>
        private EMAT_RcT GM2_fs_CheckValidityTiePoints(GM_POINT[] Targets, ref GM_MEAN_STDDEV Easting, ref GM_MEAN_STDDEV Northing)
        {
            // Two checks with a 1e-12 coordinate tolerance: a known setup must not coincide with
            // any target, and no two targets may coincide.
            int numPoints = Targets.Length;
            bool foundIdenticalPoints = false;

            // Skipped when either setup coordinate is dINVALID, as it is when the position is to
            // be estimated.
            if (!EqualZero(Easting.dMeanValue - dINVALID) && !EqualZero(Northing.dMeanValue - dINVALID)) /* Have a provisional posn */
            {
                for (int i = 0; i < numPoints && !foundIdenticalPoints; i++) /* Check both coordinates are the same - freaky case */
                {
                    if (EqualZero(Targets[i].dE - Easting.dMeanValue) && EqualZero(Targets[i].dN - Northing.dMeanValue))
                    {
                        foundIdenticalPoints = true;
                    }
                }

                if (foundIdenticalPoints)
                {
                    return EMAT_RcT.MAT_SetupEqualsTiePoint;
                }
            }

            // Pairwise check of targets with known plan coordinates; each pair is compared once,
            // with j > i.
            for (int i = 0; i < numPoints && !foundIdenticalPoints; i++) /* Check both coordinates are the same - freaky case */
            {
                if (!EqualZero(Targets[i].dE - dINVALID) && !EqualZero(Targets[i].dN - dINVALID))
                {
                    for (int j = i + 1; j < numPoints && !foundIdenticalPoints; j++) /* Check both coordinates are the same - freaky case */
                    {
                        if (EqualZero(Targets[i].dE - Targets[j].dE) && EqualZero(Targets[i].dN - Targets[j].dN))
                        {
                            foundIdenticalPoints = true;
                        }
                    }
                }
            }

            if (foundIdenticalPoints)
            {
                return EMAT_RcT.MAT_IdenticalTiePoints;
            }

            return EMAT_RcT.MAT_RC_OK;
        }


        /// <summary>
        /// gm2_fs_ComputeInitialReducedMeasurements
        /// This function will compute the horizontal distance and height reductions
        /// for measurements in the 'obs' array.  The ReducedObs array is given as input to the gm2_fs
        /// engine.
        ///</summary>
        /// <param name="ReducedObs"></param>
        /// <param name="Obs"></param>
        /// <returns></returns>
        private short GM2_fs_ComputeInitialReducedMeasurements(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_RAW_MEASUREMENTS[] Obs)
        {
            // Reduces raw slope observations in place. It applies the ppm corrections once,
            // derives the horizontal distance and, when both heights are known, the height
            // difference, and marks unusable observations. Obs is modified as well as ReducedObs.
            int nNoRecs = Obs.Length;
            for (int i = 0; i < nNoRecs; i++)
            {
                // A zenith distance above π is brought down by π.
                if (Obs[i].dZenithDist > Math.PI)
                {
                    Obs[i].dZenithDist -= Math.PI;
                }
                double dSD;
                // With flag 0, the ppm factor is applied to the stored distance once and the flag
                // set to 1, so a second reduction does not apply it again; dSD keeps the
                // uncorrected value.
                if (Obs[i].nSlopeDistFlag == 0) /* If After ppm reductions still a slope dist */
                {
                    dSD = Obs[i].dSlopeDist;
                    if (!EqualZero(Obs[i].dSlopeDist - dINVALID)) /* Have slope dist observation */
                    {
                        // With ppm values summing to 20, a distance of 100 becomes 100·1.00002 =
                        // 100.002.
                        Obs[i].dSlopeDist = dSD * (1.0 + (Obs[i].dPpmHeightReduction + Obs[i].dPpmProjection) * 0.000001);
                        Obs[i].nSlopeDistFlag = 1;
                    }
                }
                else
                {
                    // With flag 1, the stored distance is already corrected, so dSD is recovered
                    // by dividing the factor out.
                    dSD = Obs[i].dSlopeDist / (1.0 + (Obs[i].dPpmHeightReduction + Obs[i].dPpmProjection) * 0.000001);
                }

                // A vertical sight (zenith 0 or π) or a zero distance gives no usable plan
                // observation, so direction, distance and zenith are all set to dINVALID.
                if (EqualZero(Obs[i].dZenithDist) || EqualZero(Obs[i].dZenithDist - Math.PI) ||
                    EqualZero(Obs[i].dSlopeDist))
                {
                    Obs[i].dZenithDist = dINVALID;
                    Obs[i].dSlopeDist = dINVALID;
                    Obs[i].dDirn = dINVALID;
                }

                double dTempHeightReductions;
                double dSDImp;
                if (!EqualZero(Obs[i].dSlopeDist - dINVALID) && !EqualZero(Obs[i].dZenithDist - dINVALID))
                    /* Have slope obs and zenith dist */
                {
                    // dSD·sin(zenith), the horizontal component used in the refraction term.
                    dSDImp = dSD * Math.Cos(Math.PI / 2.0 - Obs[i].dZenithDist);
                    dTempHeightReductions = dSD *
                                            Math.Cos(Math.PI / 2.0 - (Obs[i].dZenithDist -
                                                                        dSDImp * (1.0 - Obs[i].dRefractionCoeff) /
                                                                        12756000.0));

                    /* At this stage the height reductions involve
                     * reducing zenith dist and then applying round earth
                     * to the correct SD.  Not a problem for negligible
                     * height values, but giving height differences valid
                     *to sub-metres, zenith distances (refraction coeffts
                     *will need to be known to a high degree of accuracy). */

                    double dTempSDImp = Obs[i].dSlopeDist*Math.Cos(Math.PI / 2.0 - Obs[i].dZenithDist);
                    // Horizontal distance from the corrected slope distance, with the zenith
                    // distance reduced by a refraction term proportional to the horizontal
                    // component.
                    ReducedObs[i].dHorzDist = Obs[i].dSlopeDist*
                                              Math.Cos(Math.PI / 2.0 -
                                                           (Obs[i].dZenithDist -
                                                            dTempSDImp*(1.0 - Obs[i].dRefractionCoeff)/12756000.0));

                    if (!EqualZero(Obs[i].dHi - dINVALID) && !EqualZero(Obs[i].dHt - dINVALID)) /* Have heights */
                    {
                        /* Use two terms from the round earth approx. */
                        ReducedObs[i].dHeightDiff = Obs[i].dHi +
                                                    dSD * Math.Sin(Math.PI / 2.0 - Obs[i].dZenithDist) - Obs[i].dHt +
                                                    SQR(dTempHeightReductions) * (1.0 - Obs[i].dRefractionCoeff) / 12756000.0;
                        // Scales the horizontal distance by 1 - dh/(12756000 + dh); a height
                        // difference of 10 shortens it by about 0.78 ppm.
                        ReducedObs[i].dHorzDist *= 1.0 - ReducedObs[i].dHeightDiff / (12756000 + ReducedObs[i].dHeightDiff); /* Incorporate instr and target height reductions */
                    }
                    else
                    {
                        /* No heights to calculate difference */
                        ReducedObs[i].dHeightDiff = dINVALID;
                    }
                }
                else
                {
                    // Without both slope distance and zenith distance, neither reduced value is
                    // available.
                    ReducedObs[i].dHorzDist = dINVALID;
                    ReducedObs[i].dHeightDiff = dINVALID;
                }
                // The direction is copied in every case; it is dINVALID if it was invalidated
                // above.
                ReducedObs[i].dDirn = Obs[i].dDirn;
            }
            return 1;
        }


        /// <summary>
        /// gm2_fs_AssessPlanData
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="Targets"></param>
        /// <param name="pnNoDirnObs"></param>
        /// <param name="pnNoDistObs"></param>
        /// <param name="pnNoDirnDistObs"></param>
        /// <param name="pdMaxDistance"></param>
        /// <returns></returns>
        private short GM2_fs_AssessPlanData(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets,
                                               ref int pnNoDirnObs, ref int pnNoDistObs, ref int pnNoDirnDistObs,
                                               ref double pdMaxDistance)
        {
            // Counts only over targets with known easting and northing; observations to other
            // targets are ignored.
            bool bDist, bDirn;
            int nNoTiePoints = Targets.Length;
            pnNoDirnObs = 0;
            pnNoDistObs = 0;
            pnNoDirnDistObs = 0;
            pdMaxDistance = 0;
            for (int i = 0; i < nNoTiePoints; i++)
            {
                if (!EqualZero(Targets[i].dE - dINVALID) && !EqualZero(Targets[i].dN - dINVALID))
                {
                    bDist = bDirn = false;
                    if (!EqualZero(ReducedObs[i].dDirn - dINVALID))
                    {
                        pnNoDirnObs++;
                        bDirn = true;
                    }
                    if (!EqualZero(ReducedObs[i].dHorzDist - dINVALID))
                    {
                        pnNoDistObs++;
                        bDist = true;
                        if (ReducedObs[i].dHorzDist > pdMaxDistance)
                        {
                            // Longest usable horizontal distance, later used to turn the position
                            // tolerance into an angle.
                            pdMaxDistance = ReducedObs[i].dHorzDist;
                        }
                    }
                    if (bDirn && bDist)
                    {
                        pnNoDirnDistObs++;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// gm2_fs_SolvePosnByLSQ
        ///
        /// Calculate the instrument position and orientation by LSQ.
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="Targets"></param>
        /// <param name="Easting"></param>
        /// <param name="Northing"></param>
        /// <param name="Ori"></param>
        /// <param name="Easting2"></param>
        /// <param name="Northing2"></param>
        /// <param name="Ori2"></param>
        /// <param name="Scale"></param>
        /// <param name="DirnResid"></param>
        /// <param name="nNoDirnObs"></param>
        /// <param name="DistResid"></param>
        /// <param name="nNoDistObs"></param>
        /// <param name="nNoDirnDistObs"></param>
        /// <param name="nWeightingMethodFlag"></param>
        /// <param name="ParaFlag"></param>
        /// <param name="nComputeProvValuesFlag"></param>
        /// <param name="dSFCriteria"></param>
        /// <param name="dSigmaHzTot"></param>
        /// <param name="dSigmashTot"></param>
        /// <param name="dPosnTolerance"></param>
        /// <returns></returns>
        private EMAT_RcT GM2_fs_SolvePosnByLSQ(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets,
                                                  ref GM_MEAN_STDDEV Easting, ref GM_MEAN_STDDEV Northing,
                                                  ref GM_MEAN_STDDEV Ori, ref GM_MEAN_STDDEV Easting2,
                                                  ref GM_MEAN_STDDEV Northing2, ref GM_MEAN_STDDEV Ori2,
                                                  ref GM_MEAN_STDDEV Scale, ResidualT[] DirnResid, int nNoDirnObs,
                                                  ResidualT[] DistResid, int nNoDistObs, int nNoDirnDistObs,
                                                  ref short nWeightingMethodFlag, GM_PARAMETER_FLAGS ParaFlag,
                                                  int nComputeProvValuesFlag, double dSFCriteria, double dSigmaHzTot, double dSigmashTot,
                                                  double dPosnTolerance)
        {
            // Core plan solve. It checks the observation counts, finds provisional values (a
            // candidate search, or orientation only), and iterates linearised least squares on the
            // selected parameters. It then derives standard deviations and flags outliers.
            // Per-point arrays keep tie-point order, while A, b and W hold packed rows.
            var nNoTiePoints = Targets.Length;
            var nIterationCount = 0;
            // Minimum redundancy required before robust weights may set the variance factor; it is
            // lowered to 0 when scale is estimated from distances.
            var nMinRedundancy = 1;
            var nMinNoLargeOCs = 0;
            var dNorthingProv = 0.0;
            var dEastingProv = 0.0;
            var dOri = 0.0;
            var nNoLargeOCs = 0;
            var dOriProv = 0.0;
            var dAveDistance = 0.0;
            short nDirnSigmasComputed = 0;
            short nMaxIterate;
            var dApproxHorzDist = new double[GM2_fs_MaxNoTiePoints];
            var dDirnSigma = new double[GM2_fs_MaxNoTiePoints];

            // The cap follows the weighting flag, which the robust pre-pass sets to 1 through this
            // ref parameter.
            if (nWeightingMethodFlag == 0) /* Least squares. */
            {
                nMaxIterate = GM2_fs_MaxNoNormalIts;
            }
            else /* Robust least squares. */
            {
                nMaxIterate = GM2_fs_MaxNoRobustIts;
            }

            // Clears the static candidate tables on every call, so candidates from an earlier call
            // or instance never mix in.
            for (var i = 0; i < GM2_fs_MaxNoTiePoints; i++) /* Initialise counter that keeps track of how many rows in the possible solutions matrices are in use. */
            {
                _SolvePosnByLSQ_nNoPossSolutions[i] = 0;
                for (var j = 0; j < nMaxNoSolutionsToStore; j++) /* Initialise possible solutions matrices. */
                {
                    _SolvePosnByLSQ_dNorthPoss[i, j] = 0.0;
                    _SolvePosnByLSQ_dEastPoss[i, j] = 0.0;
                    _SolvePosnByLSQ_dOrient[i, j] = 0.0;
                }
            }

            // With 4 directions and 4 distances, (4 + 4 - 1) / 2 = 3 by integer division.
            // Candidates with more large misclosures than this are not stored, and the
            // preferred-class search looks only at classes 0..3.
            var nMaxNoLargeOCAttempts = (nNoDirnObs + nNoDistObs - 1) / 2;

            // Standard deviations are reset before any early return, so closed-form and failed
            // solves report 0.
            Northing.dStdvOfMean = 0.0;
            Easting.dStdvOfMean = 0.0;
            Scale.dStdvOfMean = 0.0;
            Ori.dStdvOfMean = 0.0;
            Northing2.dStdvOfMean = 0.0;
            Easting2.dStdvOfMean = 0.0;
            Ori2.dStdvOfMean = 0.0;

            // A fixed orientation is remembered and restored after the provisional search, which
            // may overwrite Ori.
            if (ParaFlag.nOFlag != 0) /* We have a provisional orientation. */
            {
                dOriProv = Ori.dMeanValue;
            }
            if (ParaFlag.nSFlag == 0 && nNoDistObs > 0) /* Scale is computed. */
            {
                nMinRedundancy = 0;
            }
            if (ParaFlag.nNFlag == 0 || ParaFlag.nEFlag == 0) /* Have to compute position. */
            {
                // A position needs at least two directions, and with only two, at least one of
                // them must also have a distance.
                if (nNoDirnObs < 2)
                {
                    return EMAT_RcT.MAT_TooFewObservations;
                }
                if (nNoDirnObs == 2 && nNoDirnDistObs < 1)
                {
                    return EMAT_RcT.MAT_TooFewObservations;
                }
                // Two directions with exactly one distance fix the position in closed form,
                // possibly with a mirror solution, so least squares is skipped.
                if (nNoDirnObs == 2 && nNoDirnDistObs == 1)
                {
                    return GM2_fs_DeterminePossibleSolutions(ReducedObs, Targets,
                                                          ref Easting, ref Northing,
                                                             ref Ori, ref Easting2,
                                                             ref Northing2, ref Ori2,
                                                          DirnResid, DistResid);
                }
            }
            // Estimating orientation needs at least one direction.
            if (ParaFlag.nOFlag == 0 && nNoDirnObs < 1) /* Have to compute orientation. */
            {
                return EMAT_RcT.MAT_TooFewObservations;
            }

            if (nComputeProvValuesFlag != 0) /* Compute provisional values for target position by Helmert/SSW and Cassini. */
            {
                // All three generators start from their first data set.
                var bInitSSW = true;
                var bInitHelmert = true;
                var bInitCassini = true;
                var nNoSolutionsCompleted = 0;
                // Set once a candidate class is full, which ends the search early.
                var bStopSearch = false;

                while (!bStopSearch &&
                       GM2_fs_EstablishPlanPosnValues(ReducedObs, Targets, nNoTiePoints,
                                                     ref _SolvePosnByLSQ_E, ref _SolvePosnByLSQ_N, ref dOri,
                                                     nNoDirnObs, nNoDistObs,
                                                     ref bInitHelmert, ref bInitSSW, ref bInitCassini)
                       == 1) /* Have a provisional pair of posn values. Use these to improve the provisional value. */
                {
                    // The counter is reset per candidate, and both GM2_fs_Analyseb calls below add
                    // to it.
                    nNoLargeOCs = 0;
                    nNoSolutionsCompleted++;

                    // Predicted directions and distances from this candidate, used only to score
                    // it.
                    GM2_fs_EstablishProvWorkValues(ReducedObs, Targets, nNoTiePoints,
                                                     ref _SolvePosnByLSQ_E, ref _SolvePosnByLSQ_N, dOri, nNoDirnObs,
                                                     _SolvePosnByLSQ_pDN, _SolvePosnByLSQ_pDE, _SolvePosnByLSQ_pDirn,
                                                     _SolvePosnByLSQ_pDist, dApproxHorzDist, ref dAveDistance);

                    // Packed direction misclosures of the candidate.
                    GM2_fs_CompDirnb(ReducedObs, _SolvePosnByLSQ_b, _SolvePosnByLSQ_pDirn);

                    // Direction sigmas are computed once, from the first candidate with a non-zero
                    // mean distance, and later candidates reuse them. Tolerance 0.01 at a mean
                    // distance of 50 gives dSigmaHzTot = sqrt(0.000079² + 0.0002²) ≈ 0.000215.
                    if (!EqualZero(dAveDistance) && nDirnSigmasComputed == 0)
                    {
                        nDirnSigmasComputed = 1;
                        dSigmaHzTot = Math.Sqrt(SQR(sigmaHz) + SQR(dPosnTolerance / dAveDistance));
                        GM2_fs_ComputeDirnSigmas(dDirnSigma, dApproxHorzDist, sigmaHz, dPosnTolerance);
                    }

                    var dMaxDirnOC = 3.0 * dSigmaHzTot;
                    // For directions, GM2_fs_Analyseb compares each entry of b with three times
                    // the matching dDirnSigma entry.
                    GM2_fs_Analyseb(_SolvePosnByLSQ_b, dMaxDirnOC, ref nNoLargeOCs, dDirnSigma, 1);
                    GM2_fs_CompDistb(ReducedObs, Scale.dMeanValue, _SolvePosnByLSQ_b, _SolvePosnByLSQ_pDist);
                    var dMaxDistOC = 3.0 * dSigmashTot;
                    // b is then overwritten with distance misclosures, which are counted against
                    // 3·dSigmashTot into the same counter, so nNoLargeOCs totals both kinds. With
                    // dSigmashTot 0.0112, distance misclosures above about 0.0335 count.
                    GM2_fs_Analyseb(_SolvePosnByLSQ_b, dMaxDistOC, ref nNoLargeOCs, _SolvePosnByLSQ_b, 0);
                    //See if we have gained any improvements.
                    if (nNoSolutionsCompleted == 1)
                    {
                        //Initialise
                        nMinNoLargeOCs = nNoLargeOCs;
                        // The first candidate seeds the best-so-far position and orientation.
                        dNorthingProv = _SolvePosnByLSQ_N.dMeanValue;
                        dEastingProv = _SolvePosnByLSQ_E.dMeanValue;
                        Ori.dMeanValue = dOri;
                    }
                    else if (nNoLargeOCs < nMinNoLargeOCs)
                    {
                        // Only a strictly lower count replaces the best, so the earliest of
                        // several equal candidates is kept.
                        nMinNoLargeOCs = nNoLargeOCs;
                        dNorthingProv = _SolvePosnByLSQ_N.dMeanValue;
                        dEastingProv = _SolvePosnByLSQ_E.dMeanValue;
                        Ori.dMeanValue = dOri;
                    }
                    if (nNoLargeOCs <=
                        nMaxNoLargeOCAttempts) /* Have a solution (ReducedObs at least). */
                    {
                        // Stores the candidate in its class. In the 4 + 4 example, counts 0 to 3
                        // are stored, and higher counts only compete as best-so-far.
                        _SolvePosnByLSQ_nNoPossSolutions[nNoLargeOCs]++;
                        _SolvePosnByLSQ_dNorthPoss[nNoLargeOCs, _SolvePosnByLSQ_nNoPossSolutions[nNoLargeOCs]] = _SolvePosnByLSQ_N.dMeanValue;
                        _SolvePosnByLSQ_dEastPoss[nNoLargeOCs, _SolvePosnByLSQ_nNoPossSolutions[nNoLargeOCs]] = _SolvePosnByLSQ_E.dMeanValue;
                        _SolvePosnByLSQ_dOrient[nNoLargeOCs, _SolvePosnByLSQ_nNoPossSolutions[nNoLargeOCs]] = dOri;

                        if (_SolvePosnByLSQ_nNoPossSolutions[nNoLargeOCs] == nMaxNoSolutionsToStore - 1)
                        {
                            // A class holding 40 candidates ends the search.
                            bStopSearch = true;
                        }
                    }
                }

                if (nNoSolutionsCompleted == 0)
                {
                    // No generator produced any candidate.
                    return EMAT_RcT.MAT_NoProvisionalValues;
                }
                // Defaults to the class of the best candidate.
                var nPreferredAnsIndex = nMinNoLargeOCs;

                /* Compare the number of solutions with the minimum number of large OCs
                 * with the most populated class of solutions. If they are reasonably
                 * clustered, then the averaging computation further on will be more suitable. */
                if (nNoSolutionsCompleted != 1 && nMinNoLargeOCs <= nMaxNoLargeOCAttempts)
                {
                    // Picks the most populated class among 0..limit, with ties going to the lower
                    // class.
                    nPreferredAnsIndex = 0;
                    for (var i = 1; i <= nMaxNoLargeOCAttempts; i++)
                    {
                        if (_SolvePosnByLSQ_nNoPossSolutions[i] > _SolvePosnByLSQ_nNoPossSolutions[nPreferredAnsIndex])
                        {
                            nPreferredAnsIndex = i;
                        }
                    }
                    // Reverts to the fewest-misclosure class if it holds at least half as many
                    // candidates. Example: class 0 with 3 and class 1 with 8 gives 0.375, so class
                    // 1 is used; class 0 with 4 gives 0.5, so class 0 is used.
                    if (_SolvePosnByLSQ_nNoPossSolutions[nMinNoLargeOCs] /
                        (double)(_SolvePosnByLSQ_nNoPossSolutions[nPreferredAnsIndex]) >= 0.5)
                    {
                        nPreferredAnsIndex = nMinNoLargeOCs;
                    }


                    /* Form provisional values from median of possible solutions. */
                    if (_SolvePosnByLSQ_nNoPossSolutions[nPreferredAnsIndex] > 1)
                    {

                        /* Correct instrument angles dOrient to be within PI bwteen
                           sequential values. Use the first orientation as the
                           datum. */
                        var dOriDatum = _SolvePosnByLSQ_dOrient[nPreferredAnsIndex, 1];
                        // Brings each stored orientation within π of the first: datum 0.1 and
                        // candidate 6.2 differ by -6.1, so 6.2 becomes 6.2 - 2π ≈ -0.083.
                        for (var i = 1; i <= _SolvePosnByLSQ_nNoPossSolutions[nPreferredAnsIndex]; i++)
                        {
                            if (dOriDatum - _SolvePosnByLSQ_dOrient[nPreferredAnsIndex, i] > Math.PI)
                            {
                                _SolvePosnByLSQ_dOrient[nPreferredAnsIndex, i] += 2 * Math.PI;
                            }
                            else if (dOriDatum - _SolvePosnByLSQ_dOrient[nPreferredAnsIndex, i] < -Math.PI)
                            {
                                _SolvePosnByLSQ_dOrient[nPreferredAnsIndex, i] -= 2 * Math.PI;
                            }
                            _SolvePosnByLSQ_dOrientCopy[i] = _SolvePosnByLSQ_dOrient[nPreferredAnsIndex, i];
                        }
                        // The median reads exactly the candidates stored in the preferred class.
                        GM2_fs_mdian(_SolvePosnByLSQ_dOrientCopy, _SolvePosnByLSQ_nNoPossSolutions[nPreferredAnsIndex], ref Ori.dMeanValue);
                        // GetVector copies a whole table row with column 0 unused, matching the
                        // 1-based layout GM2_fs_mdian expects, and sorting the copy leaves the
                        // table intact. Easting and northing medians are taken independently, so
                        // the result need not equal any stored candidate.
                        GM2_fs_mdian(GetVector(_SolvePosnByLSQ_dEastPoss, nPreferredAnsIndex), _SolvePosnByLSQ_nNoPossSolutions[nPreferredAnsIndex], ref dEastingProv);
                        GM2_fs_mdian(GetVector(_SolvePosnByLSQ_dNorthPoss, nPreferredAnsIndex), _SolvePosnByLSQ_nNoPossSolutions[nPreferredAnsIndex], ref dNorthingProv);
                    }
                    else
                    {
                        // A single candidate in the class is used directly.
                        dEastingProv = _SolvePosnByLSQ_dEastPoss[nPreferredAnsIndex, 1];
                        dNorthingProv = _SolvePosnByLSQ_dNorthPoss[nPreferredAnsIndex, 1];
                        Ori.dMeanValue = _SolvePosnByLSQ_dOrient[nPreferredAnsIndex, 1];
                    }
                }

                /* If a posn parameter flag is true it means that this parameter was
                   absolutely fixed by the user and so should be retained. Otherwise
                   set the parameter to the provisional value. */
                if (ParaFlag.nNFlag == 0)
                {
                    // If only one candidate was found, or the fewest misclosures exceeded the
                    // limit, these are the best-so-far values kept in the loop. Parameters fixed
                    // by the caller are left untouched.
                    Northing.dMeanValue = dNorthingProv;
                }
                if (ParaFlag.nEFlag == 0)
                {
                    Easting.dMeanValue = dEastingProv;
                }
            }
            else if (ParaFlag.nOFlag == 0) /* Compute orientation given posn known. */
            {
                // Position known, orientation unknown: one orientation is computed per target with
                // a direction, and their median is taken.
                short nAngles = 0;
                for (var i = 0; i < nNoTiePoints; i++)
                {
                    if (!EqualZero(Targets[i].dE - dINVALID) && !EqualZero(Targets[i].dN - dINVALID) && !EqualZero(ReducedObs[i].dDirn - dINVALID)) /* Have available info. */
                    {
                        nAngles++;
                        // Bearing from the fixed station minus the measured direction, kept in one
                        // turn; stored 1-based for the median.
                        _SolvePosnByLSQ_dOrientCopy[nAngles] = ComputeOrientation(Targets[i].dE - Easting.dMeanValue,
                                                                        Targets[i].dN - Northing.dMeanValue, 
                                                                        ReducedObs[i].dDirn);
                    }
                }
                if (nAngles == 0)
                {
                    return EMAT_RcT.MAT_NoProvisionalValues;
                }
                else if (nAngles == 1)
                {
                    // A single orientation is used directly.
                    Ori.dMeanValue = _SolvePosnByLSQ_dOrientCopy[1];
                }
                else
                {
                    /* Correct orientations within PI of orientation 1 */
                    var dOriDatum = _SolvePosnByLSQ_dOrientCopy[1];
                    // Same unwrapping as in the candidate branch: every value is brought within π
                    // of the first.
                    for (var i = 1; i <= nAngles; i++)
                    {
                        if (dOriDatum - _SolvePosnByLSQ_dOrientCopy[i] > Math.PI)
                        {
                            _SolvePosnByLSQ_dOrientCopy[i] += 2 * Math.PI;
                        }
                        else if (dOriDatum - _SolvePosnByLSQ_dOrientCopy[i] < -Math.PI)
                        {
                            _SolvePosnByLSQ_dOrientCopy[i] -= 2 * Math.PI;
                        }
                    }

                    GM2_fs_mdian(_SolvePosnByLSQ_dOrientCopy, nNoTiePoints, ref Ori.dMeanValue);
                }
            }

            if (ParaFlag.nOFlag != 0) /* DO NOT CHANGE ORIENTATION - USER FIXED IT. */
            {
                // A fixed orientation overrides anything the search put into Ori.
                Ori.dMeanValue = dOriProv;
            }

            // Recomputes the predictions at the chosen provisional position; these seed the first
            // iteration.
            GM2_fs_EstablishProvWorkValues(ReducedObs, Targets, nNoTiePoints,
                                               ref Easting, ref Northing, Ori.dMeanValue, 
                                               nNoDirnObs, _SolvePosnByLSQ_pDN, _SolvePosnByLSQ_pDE, _SolvePosnByLSQ_pDirn,
                                               _SolvePosnByLSQ_pDist, dApproxHorzDist, ref dAveDistance);
            // Per-target direction sigmas from the provisional distances, used for direction
            // weights and outlier thresholds.
            GM2_fs_ComputeDirnSigmas(dDirnSigma, dApproxHorzDist, sigmaHz, dPosnTolerance);

            /* Set up Least squares parameter matrix */
            var nNoParameters = GM2_fs_NoParas;

            // nNoParameters counts the unknowns for the degrees of freedom. Without distances,
            // scale is also marked fixed, so GM2_fs_FixParameters neutralises it in the normal
            // equations; with scale fixed and easting, northing and orientation free, the count is
            // 3.
            if (ParaFlag.nSFlag != 0 || nNoDistObs < 1) /* Don't have to compute scale. */
            {
                nNoParameters--;
                ParaFlag.nSFlag = 1;
            }
            if (ParaFlag.nOFlag != 0 ||
                nNoDirnObs == 0) /* No orientation parameter involved. */
            {
                nNoParameters--;
                ParaFlag.nOFlag = 1;
            }
            if (ParaFlag.nNFlag != 0) /* Don't need northing. */
            {
                nNoParameters--;
            }
            if (ParaFlag.nEFlag != 0) /* Don't need easting. */
            {
                nNoParameters--;
            }
            do
            {
                // Normal equations are rebuilt from zero in each iteration; direction and distance
                // rows are accumulated into the same ATWA and ATWb.
                GM2_fs_InitialiseMatrix(_SolvePosnByLSQ_ATWA, GM2_fs_NoParas);
                GM2_fs_InitialiseVector(_SolvePosnByLSQ_ATWb, 0.0);
                if (nNoDirnObs != 0)
                {
                    // A is cleared and reused for each observation group; only the accumulated
                    // normals carry both groups.
                    GM2_fs_InitialiseMatrix(_SolvePosnByLSQ_A, GM2_fs_MaxNoTiePoints);
                    // Zero means a target coincides with the current station, where a direction
                    // has no defined derivative.
                    if (GM2_fs_CompDirnA(nNoTiePoints, _SolvePosnByLSQ_A, _SolvePosnByLSQ_pDN, _SolvePosnByLSQ_pDE, _SolvePosnByLSQ_pDirn) == 0)
                    {
                        return EMAT_RcT.MAT_NoSolution;
                    }

                    GM2_fs_CompDirnb(ReducedObs, _SolvePosnByLSQ_b, _SolvePosnByLSQ_pDirn);

                    // Direction weights use each target's own sigma from dDirnSigma.
                    GM2_fs_FormWeightVector(nNoDirnObs, nWeightingMethodFlag, _SolvePosnByLSQ_W, dSigmaHzTot, dDirnSigma, _SolvePosnByLSQ_b, 1);
                    GM2_fs_CompWA(nNoDirnObs, _SolvePosnByLSQ_A, _SolvePosnByLSQ_W, _SolvePosnByLSQ_WA);
                    GM2_fs_CompATWA(nNoDirnObs, _SolvePosnByLSQ_A, _SolvePosnByLSQ_WA, _SolvePosnByLSQ_ATWA);
                    GM2_fs_CompATWb(nNoDirnObs, _SolvePosnByLSQ_W, _SolvePosnByLSQ_b, _SolvePosnByLSQ_A, _SolvePosnByLSQ_ATWb);
                }

                if (nNoDistObs != 0)
                {
                    // Distance rows use the single total distance sigma; a zero predicted distance
                    // aborts the solve.
                    GM2_fs_InitialiseMatrix(_SolvePosnByLSQ_A, GM2_fs_MaxNoTiePoints);
                    if (GM2_fs_CompDistA(nNoTiePoints, Scale.dMeanValue, _SolvePosnByLSQ_A, _SolvePosnByLSQ_pDN, _SolvePosnByLSQ_pDE, _SolvePosnByLSQ_pDist) == 0)
                    {
                        return EMAT_RcT.MAT_NoSolution;
                    }

                    GM2_fs_CompDistb(ReducedObs, Scale.dMeanValue, _SolvePosnByLSQ_b, _SolvePosnByLSQ_pDist);
                    GM2_fs_FormWeightVector(nNoDistObs, nWeightingMethodFlag, _SolvePosnByLSQ_W, dSigmashTot, _SolvePosnByLSQ_b, _SolvePosnByLSQ_b, 0);
                    GM2_fs_CompWA(nNoDistObs, _SolvePosnByLSQ_A, _SolvePosnByLSQ_W, _SolvePosnByLSQ_WA);
                    GM2_fs_CompATWA(nNoDistObs, _SolvePosnByLSQ_A, _SolvePosnByLSQ_WA, _SolvePosnByLSQ_ATWA);
                    GM2_fs_CompATWb(nNoDistObs, _SolvePosnByLSQ_W, _SolvePosnByLSQ_b, _SolvePosnByLSQ_A, _SolvePosnByLSQ_ATWb);
                }

                // Fixed parameters get unit rows, so their corrections come out as 0.
                GM2_fs_FixParameters(ParaFlag, _SolvePosnByLSQ_ATWb, _SolvePosnByLSQ_ATWA);

                // Non-zero means a pivot fell below 1e-12 during the Cholesky factorisation.
                if (GM2_fs_InvertATWA(_SolvePosnByLSQ_ATWA) != 0)
                {
                    return EMAT_RcT.MAT_SingularMatrix;
                }
                // Corrections X = ATWA⁻¹·ATWb, which are then applied and the predictions
                // refreshed.
                GM2_fs_CalcCorrns(_SolvePosnByLSQ_X, _SolvePosnByLSQ_ATWb, _SolvePosnByLSQ_ATWA);
                GM2_fs_AddPlanCorrnsToProvVals(ReducedObs, Targets, nNoTiePoints, ref Easting, 
                                                  ref Northing, ref Ori, ref Scale, nNoDirnObs, 
                                                  _SolvePosnByLSQ_X, _SolvePosnByLSQ_pDN, _SolvePosnByLSQ_pDE,
                                                  _SolvePosnByLSQ_pDirn, _SolvePosnByLSQ_pDist);

                nIterationCount++;
                // The count is checked before the convergence test. The loop repeats while easting
                // or northing moves more than 0.0005, orientation more than 0.00001, or scale more
                // than dSFCriteria.
                if (nIterationCount == nMaxIterate)
                {
                    return EMAT_RcT.MAT_TooManyIterations;
                }
            } while (GM2_fs_IterationRequired(_SolvePosnByLSQ_X, dSFCriteria) != 0); /* End of iteration. */

            // Folds the orientation into [0, 2π) with a single turn either way.
            if (Ori.dMeanValue >= 2.0 * Math.PI)
            {
                Ori.dMeanValue -= 2.0 * Math.PI;
            }
            if (Ori.dMeanValue < 0.0)
            {
                Ori.dMeanValue += 2.0 * Math.PI;
            }
            // Degrees of freedom: 4 directions + 4 distances - 3 parameters gives 5.
            var nLargeOCs = nNoDistObs + nNoDirnObs - nNoParameters;
            var dUnitVarS = 0.0;
            var dUnitVar = 0.0;
            var dSDTCorner = 0.0;
            var dSDSCorner = 0.0;

            if (nNoDirnObs != 0)
            {
                GM2_fs_CompDirnb(ReducedObs, _SolvePosnByLSQ_b, _SolvePosnByLSQ_pDirn);
                GM2_fs_FormWeightVector(nNoDirnObs, nWeightingMethodFlag, _SolvePosnByLSQ_W, dSigmaHzTot, dDirnSigma, _SolvePosnByLSQ_b, 1);
                // dSDSCorner keeps the direction-only sum with a priori weights and dSDTCorner the
                // one with the solved weights, so orientation gets its own variance factor.
                GM2_fs_AddContributionToUnitVar(ref dUnitVar, nNoDirnObs, _SolvePosnByLSQ_W, 1.0 / SQR(dSigmaHzTot), _SolvePosnByLSQ_b, 0, dDirnSigma, 1);
                dSDSCorner = dUnitVar;
                GM2_fs_AddContributionToUnitVar(ref dUnitVarS, nNoDirnObs, _SolvePosnByLSQ_W, 1.0 / SQR(dSigmaHzTot), _SolvePosnByLSQ_b, 1, dDirnSigma, 1);
                dSDTCorner = dUnitVarS;
            }
            // Direction residuals are unpacked before b is overwritten with distances.
            GM2_fs_CopyResiduals(DirnResid, _SolvePosnByLSQ_pDirn, nNoTiePoints, _SolvePosnByLSQ_b);
            if (nNoDistObs != 0)
            {
                GM2_fs_CompDistb(ReducedObs, Scale.dMeanValue, _SolvePosnByLSQ_b, _SolvePosnByLSQ_pDist);
                GM2_fs_FormWeightVector(nNoDistObs, nWeightingMethodFlag, _SolvePosnByLSQ_W, dSigmashTot, _SolvePosnByLSQ_b, _SolvePosnByLSQ_b, 0);
                GM2_fs_AddContributionToUnitVar(ref dUnitVar, nNoDistObs, _SolvePosnByLSQ_W, 1.0 / SQR(dSigmashTot), _SolvePosnByLSQ_b, 0, _SolvePosnByLSQ_b, 0);
                GM2_fs_AddContributionToUnitVar(ref dUnitVarS, nNoDistObs, _SolvePosnByLSQ_W, 1.0 / SQR(dSigmashTot), _SolvePosnByLSQ_b, 1, _SolvePosnByLSQ_b, 0);
            }
            GM2_fs_CopyResiduals(DistResid, _SolvePosnByLSQ_pDist, nNoTiePoints, _SolvePosnByLSQ_b); /* Prepare to count big residuals. */
            // Residuals over twice their sigma are flagged and counted.
            short nNoBadDirns = GM2_fs_CheckResiduals(DirnResid, dSigmaHzTot, nNoTiePoints, dDirnSigma, 1);
            short nNoBadDists = GM2_fs_CheckResiduals(DistResid, dSigmashTot, nNoTiePoints, _SolvePosnByLSQ_b, 0);

            double dPosnUnitVar;
            double dOriUnitVar;
            if (nWeightingMethodFlag == 1) /* Robust least squares */
            {
                // The robust case uses the solved weights if redundancy stays at least
                // nMinRedundancy and fewer than 41% are flagged. Example: 8 observations, 5
                // degrees of freedom and 2 flagged give 3 ≥ 1 and 0.25 < 0.41.
                if (nLargeOCs - nNoBadDists - nNoBadDirns >= nMinRedundancy &&
                    (nNoBadDists + nNoBadDirns) /
                    (double)(nNoDistObs + nNoDirnObs) < 0.41)
                {
                    dPosnUnitVar = dUnitVarS;
                    dOriUnitVar = dSDTCorner;
                }
                else
                {
                    dPosnUnitVar = dUnitVar;
                    dOriUnitVar = dSDSCorner;
                }
            }
            else
            {
                dPosnUnitVar = dUnitVar;
                dOriUnitVar = dSDSCorner;
            }
            // Without redundancy the variance factors are 0, and so are the standard deviations.
            if (nLargeOCs > 0) /* Divide unit variance by the degrees of freedom. */
            {
                dPosnUnitVar = dPosnUnitVar / nLargeOCs;
                dOriUnitVar = dOriUnitVar / nLargeOCs;
            }
            else
            {
                dPosnUnitVar = 0.0;
                dOriUnitVar = 0.0;
            }

            /* Multiply the terms squared by the unit variance to give the variance of mean. */
            if (ParaFlag.nEFlag != 0)
            {
                Easting.dStdvOfMean = 0.0;
            }
            else
            {
                // ATWA now holds the inverse normal matrix from the last iteration, so diagonal
                // entries 0..3 give the cofactors of easting, northing, orientation and scale.
                Easting.dStdvOfMean = Math.Sqrt(_SolvePosnByLSQ_ATWA[0, 0] * dPosnUnitVar);
            }
            if (ParaFlag.nNFlag != 0)
            {
                Northing.dStdvOfMean = 0.0;
            }
            else
            {
                Northing.dStdvOfMean = Math.Sqrt(_SolvePosnByLSQ_ATWA[1, 1] * dPosnUnitVar);
            }
            if (ParaFlag.nOFlag != 0)
            {
                Ori.dStdvOfMean = 0.0;
            }
            else
            {
                Ori.dStdvOfMean = Math.Sqrt(_SolvePosnByLSQ_ATWA[2, 2] * dOriUnitVar);
            }
            if (ParaFlag.nSFlag != 0)
            {
                Scale.dStdvOfMean = 0.0;
            }
            else
            {
                Scale.dStdvOfMean = Math.Sqrt(_SolvePosnByLSQ_ATWA[3, 3] * dPosnUnitVar);
            }
            if (ParaFlag.nNFlag == 0 || ParaFlag.nEFlag == 0) /* Have determined posn. */
            {
                // With two tie points, more than one flagged residual and a position sigma above
                // 50·(tolerance + 0.0001), the result is rejected; tolerance 0.01 gives a limit of
                // 0.505.
                if (nNoTiePoints == 2 && nNoBadDists + nNoBadDirns > 1 &&
                    Math.Sqrt(SQR(Easting.dStdvOfMean) + SQR(Northing.dStdvOfMean)) >
                    50.0 * (dPosnTolerance + 0.0001)) /* Throw away calc to force a different approach to be taken. */
                {
                    return EMAT_RcT.MAT_NoSolution;
                }
            }
            return EMAT_RcT.MAT_OneSolution;
        }

        /// <summary>
        /// gm2_fs_DeterminePossibleSolutions
        /// 
        /// Computes the one or two possible instrument positions from two directions of which one has a distance.
        /// </summary>
        private EMAT_RcT GM2_fs_DeterminePossibleSolutions(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets,
                                                              ref GM_MEAN_STDDEV Easting, ref GM_MEAN_STDDEV Northing,
                                                              ref GM_MEAN_STDDEV Ori, ref GM_MEAN_STDDEV Easting2,
                                                              ref GM_MEAN_STDDEV Northing2, ref GM_MEAN_STDDEV Ori2,
                                                              ResidualT[] DirnResid, ResidualT[] DistResid)
        {
            // Closed-form solve for two directions where one has a distance. The first pair from
            // the distance search feeds GM2_fs_ssw_wss, which can give two mirror positions.
            int nNoTiePoints = Targets.Length;
            bool bInitialise = true;
            short nNoSolutions;
            GM_REDUCED_MEASUREMENTS[] ReducedObsSubset = new GM_REDUCED_MEASUREMENTS[3];
            GM_POINT[] TargetsSubset = new GM_POINT[3];

            // Initialises the pair search and takes its first pair; 0 means no observation has
            // both a direction and a distance.
            if (GM2_fs_FormDistDataSet(ReducedObs, Targets, nNoTiePoints, ReducedObsSubset, TargetsSubset, 1, bInitialise) == 0)
            {
                return EMAT_RcT.MAT_NoSolution;
            }

            // Northing goes to the X outputs and easting to the Y outputs of GM2_fs_ssw_wss.
            nNoSolutions = GM2_fs_ssw_wss(ReducedObsSubset, TargetsSubset, ref Northing.dMeanValue, ref Easting.dMeanValue,
                                          ref Northing2.dMeanValue, ref Easting2.dMeanValue);
            if (nNoSolutions == 0)
            {
                return EMAT_RcT.MAT_TooFewObservations;
            }

            // An exact solution leaves no misclosure, so every present observation gets residual 0
            // and no outlier flag.
            for (short i = 0; i < nNoTiePoints; i++)
            {
                if (!EqualZero(ReducedObs[i].dDirn - dINVALID))
                {
                    DirnResid[i].Value = 0.0;
                }
                else
                {
                    DirnResid[i].Value = dINVALID;
                }
                DirnResid[i].Outlier = false;
            }
            for (short i = 0; i < nNoTiePoints; i++)
            {
                if (!EqualZero(ReducedObs[i].dHorzDist - dINVALID))
                {
                    DistResid[i].Value = 0.0;
                }
                else
                {
                    DistResid[i].Value = dINVALID;
                }
                DistResid[i].Outlier = false;
            }

            // Orientation = bearing from the station to the first subset target minus its measured
            // direction, raised until it is non-negative.
            Ori.dMeanValue = Math.Atan2(TargetsSubset[0].dE - Easting.dMeanValue, TargetsSubset[0].dN - Northing.dMeanValue) - ReducedObsSubset[0].dDirn;
            while (Ori.dMeanValue < 0.0)
            {
                Ori.dMeanValue += 2 * Math.PI;
            }
            if (nNoSolutions == 1)
            {
                return EMAT_RcT.MAT_OneSolution;
            }

            // The second orientation is computed from the mirror position in the same way.
            Ori2.dMeanValue = Math.Atan2(TargetsSubset[0].dE - Easting2.dMeanValue, TargetsSubset[0].dN - Northing2.dMeanValue) - ReducedObsSubset[0].dDirn;
            while (Ori2.dMeanValue < 0.0)
            {
                Ori2.dMeanValue += 2 * Math.PI;
            }
            return EMAT_RcT.MAT_TwoSolutions;
        }

        /// <summary>
        /// gm2_fs_ssw_wss
        /// 
        /// Computes the instrument position from two directions and the distance to the first target.
        /// Returns the number of solutions found (0, 1 or 2).
        /// </summary>
        private short GM2_fs_ssw_wss(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets,
                                        ref double pdXn1, ref double pdYn1, ref double pdXn2, ref double pdYn2)
        {
            double dAlpha = 0.0;
            double dBeta = 0.0;
            double dRightDist = 0.0;
            double dLeftDist = 0.0;

            // Solves the triangle formed by the station, target 0 and target 1 by the sine rule,
            // using the included angle at the station (the difference of the two directions) and
            // the distance to target 0.
            double dAngle = ReducedObs[1].dDirn - ReducedObs[0].dDirn;
            double dDE = Targets[1].dE - Targets[0].dE;
            double dDN = Targets[1].dN - Targets[0].dN;
            // Bearing and length of the base from target 0 to target 1.
            double dBearing = Math.Atan2(dDE, dDN);
            double dBaseLength = Math.Sqrt(SQR(dDE) + SQR(dDN));

            short nSide;
            // The sign of the angle, taken within one turn either way, decides whether target 0
            // lies right (side 1) or left (side 2) of target 1 as seen from the station; the
            // distance is stored under that side.
            if (dAngle > -2.0 * Math.PI && dAngle < -Math.PI || dAngle > 0.0 && dAngle < Math.PI) /* p1 right of p2 */
            {
                nSide = 1;
                dRightDist = ReducedObs[0].dHorzDist;
            }
            else /* p1 left of p2 */
            {
                nSide = 2;
                dLeftDist = ReducedObs[0].dHorzDist;
            }

            // Folds the angle into 0..π.
            dAngle = Math.Abs(dAngle);
            if (dAngle > Math.PI)
            {
                dAngle = 2.0 * Math.PI - dAngle;
            }

            if (nSide == 1)
            {
                // An obtuse angle at the station with a distance at least as long as the base
                // admits no triangle.
                if (dRightDist >= dBaseLength && dAngle > Math.PI / 2.0)
                {
                    return 0;
                }
            }
            else if (dLeftDist >= dBaseLength && dAngle > Math.PI / 2.0)
            {
                return 0;
            }

            double dSinAngle = Math.Sin(dAngle);
            // An angle of 0 puts both targets on one ray, and the second distance decides the
            // side. If target 1 is farther, the station lies beyond target 0, away from target 1,
            // so the bearing is reversed; otherwise it lies along the bearing from target 0 at the
            // measured distance.
            if (EqualZero(dAngle)) /* Both targets in the same direction. */
            {
                if (EqualZero(ReducedObs[1].dHorzDist - dINVALID))
                {
                    return 0;
                }
                if (ReducedObs[1].dHorzDist > ReducedObs[0].dHorzDist)
                {
                    dBearing += Math.PI;
                }
                if (nSide == 1)
                {
                    pdYn1 = Targets[0].dE + dRightDist * Math.Sin(dBearing);
                    pdXn1 = Targets[0].dN + dRightDist * Math.Cos(dBearing);
                }
                else
                {
                    pdYn1 = Targets[0].dE + dLeftDist * Math.Sin(dBearing);
                    pdXn1 = Targets[0].dN + dLeftDist * Math.Cos(dBearing);
                }
                return 1;
            }
            // An angle of π puts the station between the targets, on the base at the measured
            // distance from target 0.
            if (EqualZero(dAngle - Math.PI)) /* Instrument between the targets. */
            {
                if (nSide == 1)
                {
                    pdYn1 = Targets[0].dE + dRightDist * Math.Sin(dBearing);
                    pdXn1 = Targets[0].dN + dRightDist * Math.Cos(dBearing);
                }
                else
                {
                    pdYn1 = Targets[0].dE + dLeftDist * Math.Sin(dBearing);
                    pdXn1 = Targets[0].dN + dLeftDist * Math.Cos(dBearing);
                }
                return 1;
            }

            double dSineRatio;
            if (nSide == 1)
            {
                // No solution when the sine-rule ratio would exceed 1.
                if (dRightDist * dSinAngle > dBaseLength)
                {
                    return 0;
                }
                // Example: targets at E 0, N 0 and E 100, N 0 (bearing π/2, base 100), distance 60
                // to target 0 and a right angle at the station. Then alpha = asin(0.6) ≈ 0.6435 at
                // target 1, and beta = π - alpha - π/2 ≈ 0.9273 at target 0.
                dSineRatio = dRightDist * dSinAngle / dBaseLength;
                dAlpha = Math.Asin(dSineRatio);
                dBeta = Math.PI - (dAlpha + dAngle);
            }
            else
            {
                if (dLeftDist * dSinAngle > dBaseLength)
                {
                    return 0;
                }
                dSineRatio = dLeftDist * dSinAngle / dBaseLength;
                dBeta = Math.Asin(dSineRatio);
                dAlpha = Math.PI - (dBeta + dAngle);
            }

            short nNoSolutions;
            if (nSide == 1)
            {
                // This is the ambiguous case of the sine rule: a distance longer than the base
                // allows a second triangle with alpha replaced by π - alpha.
                nNoSolutions = (short)(dRightDist > dBaseLength ? 2 : 1);
            }
            else
            {
                nNoSolutions = (short)(dLeftDist > dBaseLength ? 2 : 1);
            }

            if (nSide == 1)
            {
                // Continuing the example, bearing + beta ≈ 2.498, so the station lands at E 60·0.6
                // = 36, N 60·(-0.8) = -48; it is 80 from target 1 and sees the two targets 90°
                // apart.
                pdYn1 = Targets[0].dE + dRightDist * Math.Sin(dBearing + dBeta);
                pdXn1 = Targets[0].dN + dRightDist * Math.Cos(dBearing + dBeta);
            }
            else
            {
                pdYn1 = Targets[0].dE + dLeftDist * Math.Sin(dBearing - dAlpha);
                pdXn1 = Targets[0].dN + dLeftDist * Math.Cos(dBearing - dAlpha);
            }

            if (nNoSolutions == 1)
            {
                // A single solution leaves the second outputs at dINVALID.
                pdYn2 = dINVALID;
                pdXn2 = dINVALID;
                return 1;
            }

            if (nSide == 1)
            {
                // The second triangle uses the supplementary angle at the far target.
                dAlpha = Math.PI - dAlpha;
                dBeta = Math.PI - (dAlpha + dAngle);
                pdYn2 = Targets[0].dE + dRightDist * Math.Sin(dBearing + dBeta);
                pdXn2 = Targets[0].dN + dRightDist * Math.Cos(dBearing + dBeta);
            }
            else
            {
                dBeta = Math.PI - dBeta;
                dAlpha = Math.PI - (dBeta + dAngle);
                pdYn2 = Targets[0].dE + dLeftDist * Math.Sin(dBearing - dAlpha);
                pdXn2 = Targets[0].dN + dLeftDist * Math.Cos(dBearing - dAlpha);
            }
            return 2;
        }

        /// <summary>
        /// gm2_fs_FormDistDataSet
        /// 
        /// Forms the next pair of observations of which at least the first has a distance.
        /// </summary>
        private short GM2_fs_FormDistDataSet(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets, int nNoRecs,
                                                GM_REDUCED_MEASUREMENTS[] ReducedObsSubset, GM_POINT[] TargetsSubset,
                                                int nNoRequiredDistDirns, bool bInitialiseFlag)
        {
            // Steps through pairs of observations to targets with known plan coordinates: the
            // first always has a direction and a distance, the second is any other with a
            // direction. State lives in the _FormDistDataset_ fields, so a call with
            // bInitialiseFlag true must precede the stepping calls.
            short nCount = 0;
            if (bInitialiseFlag)
            {
                // Slots with a distance come first, so the first index can be limited to them.
                for (short i = 0; i < nNoRecs; i++) /* Observations with direction and distance first. */
                {
                    if (!EqualZero(ReducedObs[i].dDirn - dINVALID) && !EqualZero(ReducedObs[i].dHorzDist - dINVALID) &&
                        !EqualZero(Targets[i].dE - dINVALID) && !EqualZero(Targets[i].dN - dINVALID))
                    {
                        _FormDistDataset_Index[nCount] = i;
                        nCount++;
                    }
                }
                _FormDistDataset_nNoDistDirnObs = nCount;
                // Too few observations with a distance for the caller's requirement.
                if (_FormDistDataset_nNoDistDirnObs < nNoRequiredDistDirns)
                {
                    return 0;
                }
                for (short i = 0; i < nNoRecs; i++) /* Then observations with direction only. */
                {
                    if (!EqualZero(ReducedObs[i].dDirn - dINVALID) && EqualZero(ReducedObs[i].dHorzDist - dINVALID) &&
                        !EqualZero(Targets[i].dE - dINVALID) && !EqualZero(Targets[i].dN - dINVALID))
                    {
                        _FormDistDataset_Index[nCount] = i;
                        nCount++;
                    }
                }
                _FormDistDataset_nNoDirnOnlyObs = nCount - _FormDistDataset_nNoDistDirnObs;
                _FormDistDataset_nTotalNoDirnObs = nCount;
                // The first pair is slots (0, 1).
                _FormDistDataset_nObsIndex1 = 0;
                _FormDistDataset_nObsIndex2 = 1;
            }
            else
            {
                // The second index runs fastest. When it reaches the last slot, the first index
                // advances and the second restarts at 0. With 3 distance slots and 1
                // direction-only slot, the order is (0,1), (0,2), (0,3), (1,0), (1,2) and so on.
                if (_FormDistDataset_nObsIndex2 < _FormDistDataset_nTotalNoDirnObs - 1)
                {
                    _FormDistDataset_nObsIndex2++;
                }
                else if (_FormDistDataset_nObsIndex1 < _FormDistDataset_nNoDistDirnObs - 1)
                {
                    _FormDistDataset_nObsIndex1++;
                    _FormDistDataset_nObsIndex2 = 0;
                }
                else
                {
                    return 0;
                }
                // A pair of a slot with itself is skipped by stepping once more.
                if (_FormDistDataset_nObsIndex2 == _FormDistDataset_nObsIndex1)
                {
                    if (_FormDistDataset_nObsIndex2 < _FormDistDataset_nTotalNoDirnObs - 1)
                    {
                        _FormDistDataset_nObsIndex2++;
                    }
                    else if (_FormDistDataset_nObsIndex1 < _FormDistDataset_nNoDistDirnObs - 1)
                    {
                        _FormDistDataset_nObsIndex1++;
                        _FormDistDataset_nObsIndex2 = 0;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            // When two distances are required, a pair whose first index exceeds its second returns
            // 2 without filling the subset. The Helmert loop continues only on 1, so this ends
            // that search.
            if (nNoRequiredDistDirns > 1 && _FormDistDataset_nObsIndex1 > _FormDistDataset_nObsIndex2)
            {
                return 2;
            }

            int nFirst = _FormDistDataset_Index[_FormDistDataset_nObsIndex1];
            int nSecond = _FormDistDataset_Index[_FormDistDataset_nObsIndex2];
            ReducedObsSubset[0].dDirn = ReducedObs[nFirst].dDirn;
            ReducedObsSubset[0].dHorzDist = ReducedObs[nFirst].dHorzDist;
            ReducedObsSubset[1].dDirn = ReducedObs[nSecond].dDirn;
            ReducedObsSubset[1].dHorzDist = ReducedObs[nSecond].dHorzDist;
            // When two distances are required and the second observation has none, the search
            // reports 0.
            if (EqualZero(ReducedObsSubset[1].dHorzDist - dINVALID) && nNoRequiredDistDirns > 1)
            {
                return 0;
            }
            // Heights are not copied; the plan generators use only easting and northing.
            TargetsSubset[0].dN = Targets[nFirst].dN;
            TargetsSubset[1].dN = Targets[nSecond].dN;
            TargetsSubset[0].dE = Targets[nFirst].dE;
            TargetsSubset[1].dE = Targets[nSecond].dE;
            return 1;
        }

        /// <summary>
        /// gm2_fs_FormDirnDataSet
        /// 
        /// Forms the next combination of three direction observations.
        /// </summary>
        private short GM2_fs_FormDirnDataSet(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets, int nNoRecs,
                                                GM_REDUCED_MEASUREMENTS[] ReducedObsSubset, GM_POINT[] TargetsSubset,
                                                int nNoDirnObs, bool bInitialiseFlag)
        {
            // Steps through all combinations of three direction observations in lexical order;
            // with 4 they are (0,1,2), (0,1,3), (0,2,3), (1,2,3). A call with bInitialiseFlag true
            // must come first.
            if (bInitialiseFlag)
            {
                int nCount = 0;
                for (int i = 0; i < nNoRecs; i++)
                {
                    if (!EqualZero(ReducedObs[i].dDirn - dINVALID) && !EqualZero(Targets[i].dE - dINVALID) &&
                        !EqualZero(Targets[i].dN - dINVALID))
                    {
                        _FormDirnDataSet_Index[nCount] = i;
                        nCount++;
                    }
                }
                // Three directions are the minimum for a Cassini solution.
                if (nCount < 3)
                {
                    return 0;
                }
                _FormDirnDataSet_nObsIndex1 = 0;
                _FormDirnDataSet_nObsIndex2 = 1;
                _FormDirnDataSet_nObsIndex3 = 2;
            }
            else if (_FormDirnDataSet_nObsIndex3 < nNoDirnObs - 1)
            {
                // The limits use nNoDirnObs from the caller, the direction count from
                // GM2_fs_AssessPlanData.
                _FormDirnDataSet_nObsIndex3++;
            }
            else if (_FormDirnDataSet_nObsIndex2 < nNoDirnObs - 2)
            {
                _FormDirnDataSet_nObsIndex2++;
                _FormDirnDataSet_nObsIndex3 = _FormDirnDataSet_nObsIndex2 + 1;
            }
            else if (_FormDirnDataSet_nObsIndex1 < nNoDirnObs - 3)
            {
                _FormDirnDataSet_nObsIndex1++;
                _FormDirnDataSet_nObsIndex2 = _FormDirnDataSet_nObsIndex1 + 1;
                _FormDirnDataSet_nObsIndex3 = _FormDirnDataSet_nObsIndex1 + 2;
            }
            else
            {
                return 0;
            }

            // Maps the combination back to tie-point indices; only directions and plan coordinates
            // are copied.
            int nFirst = _FormDirnDataSet_Index[_FormDirnDataSet_nObsIndex1];
            int nSecond = _FormDirnDataSet_Index[_FormDirnDataSet_nObsIndex2];
            int nThird = _FormDirnDataSet_Index[_FormDirnDataSet_nObsIndex3];
            ReducedObsSubset[0].dDirn = ReducedObs[nFirst].dDirn;
            ReducedObsSubset[1].dDirn = ReducedObs[nSecond].dDirn;
            ReducedObsSubset[2].dDirn = ReducedObs[nThird].dDirn;
            TargetsSubset[0].dN = Targets[nFirst].dN;
            TargetsSubset[1].dN = Targets[nSecond].dN;
            TargetsSubset[2].dN = Targets[nThird].dN;
            TargetsSubset[0].dE = Targets[nFirst].dE;
            TargetsSubset[1].dE = Targets[nSecond].dE;
            TargetsSubset[2].dE = Targets[nThird].dE;
            return 1;
        }

        /// <summary>
        /// gm2_fs_FormWeightVector
        /// 
        /// Forms the weights of the observations. For robust weighting large
        /// differences get the inverse of their squared value as weight.
        /// </summary>
        private short GM2_fs_FormWeightVector(int nNoObs, short nMethodFlag, double[] W, double dSigma,
                                                 double[] dDirnSigmas, double[] b, short nObsType)
        {
            // Fills W[0..nNoObs - 1] for packed rows. With plain least squares, directions get
            // 1/σᵢ² from dDirnSigmas and other observations get 1/dSigma². With robust weighting,
            // each observation keeps that weight while |b| stays below its sigma and otherwise
            // gets 1/b², so a misclosure of 0.05 against sigma 0.0112 gets weight 400 instead of
            // about 8000.
            double dWeight = 1.0 / SQR(dSigma);
            if (nMethodFlag == 0) /* Least squares. */
            {
                for (short i = 0; i < nNoObs; i++)
                {
                    if (nObsType == 1) /* Directions. */
                    {
                        W[i] = 1.0 / SQR(dDirnSigmas[i]);
                    }
                    else
                    {
                        W[i] = dWeight;
                    }
                }
            }
            else /* Robust least squares. */
            {
                for (short i = 0; i < nNoObs; i++)
                {
                    if (nObsType == 1) /* Directions. */
                    {
                        dWeight = 1.0 / SQR(dDirnSigmas[i]);
                        if (Math.Abs(b[i]) < dDirnSigmas[i])
                        {
                            W[i] = dWeight;
                        }
                        else
                        {
                            W[i] = 1.0 / SQR(b[i]);
                        }
                    }
                    else if (Math.Abs(b[i]) < dSigma)
                    {
                        W[i] = dWeight;
                    }
                    else
                    {
                        W[i] = 1.0 / SQR(b[i]);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// gm2_fs_EstablishPlanPosnValues
        /// 
        /// Finds the next provisional plan position by Helmert, SSW or Cassini.
        /// </summary>
        private int GM2_fs_EstablishPlanPosnValues(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets, int nNoRecs,
                                                      ref GM_MEAN_STDDEV Easting, ref GM_MEAN_STDDEV Northing, ref double pdOri,
                                                      int nNoDirnObs, int nNoDistObs, ref bool pbInitDistDataForHelmert,
                                                      ref bool pbInitDistDataForSSW, ref bool pbInitDirnData)
        {
            // Returns the next provisional plan position and orientation: Helmert pairs first when
            // there are at least two distances, then SSW pairs when there is at least one, then
            // Cassini triples when there are three or more directions. Each generator stops after
            // one result, so every call advances exactly one generator; 0 means all are exhausted.
            bool bSolutionFound;
            int nNoResults = 0;

            // The caller's init flags restart each generator and are cleared on first use, so
            // later calls continue from the static state.
            if (pbInitDistDataForHelmert)
            {
                _EstablishPlanPosnValues_bHelmertDataSetFormed = 1;
            }
            if (pbInitDistDataForSSW)
            {
                _EstablishPlanPosnValues_bSSWDataSetFormed = 1;
            }
            if (pbInitDirnData)
            {
                _EstablishPlanPosnValues_bCassiniDataSetFormed = 1;
            }

            if (nNoDistObs > 1) /* Helmert */
            {
                while (_EstablishPlanPosnValues_bHelmertDataSetFormed == 1 && nNoResults < MaxNoResults)
                {
                    _EstablishPlanPosnValues_bHelmertDataSetFormed = GM2_fs_FormDistDataSet(ReducedObs, Targets, nNoRecs,
                        _EstablishPlanPosnValues_ReducedObsSubset, _EstablishPlanPosnValues_TargetsSubset, 2, pbInitDistDataForHelmert);
                    pbInitDistDataForHelmert = false;
                    if (_EstablishPlanPosnValues_bHelmertDataSetFormed == 1)
                    {
                        // A zero from GM2_fs_helmert (coincident local positions) moves on to the
                        // next pair.
                        bSolutionFound = GM2_fs_helmert(_EstablishPlanPosnValues_ReducedObsSubset, _EstablishPlanPosnValues_TargetsSubset,
                                                        ref Northing.dMeanValue, ref Easting.dMeanValue) != 0;
                        if (bSolutionFound)
                        {
                            nNoResults++;
                            _EstablishPlanPosnValues_dEasting[nNoResults] = Easting.dMeanValue;
                            _EstablishPlanPosnValues_dNorthing[nNoResults] = Northing.dMeanValue;
                        }
                    }
                }
            }

            if (nNoDistObs > 0) /* SSW */
            {
                while (_EstablishPlanPosnValues_bSSWDataSetFormed == 1 && nNoResults < MaxNoResults)
                {
                    _EstablishPlanPosnValues_bSSWDataSetFormed = GM2_fs_FormDistDataSet(ReducedObs, Targets, nNoRecs,
                        _EstablishPlanPosnValues_ReducedObsSubset, _EstablishPlanPosnValues_TargetsSubset, 1, pbInitDistDataForSSW);
                    pbInitDistDataForSSW = false;
                    if (_EstablishPlanPosnValues_bSSWDataSetFormed == 1)
                    {
                        // Only the first SSW solution is used; the mirror goes into the static
                        // second-solution fields.
                        GM2_fs_ssw_wss(_EstablishPlanPosnValues_ReducedObsSubset, _EstablishPlanPosnValues_TargetsSubset,
                                       ref Northing.dMeanValue, ref Easting.dMeanValue,
                                       ref _EstablishPlanPosnValues_Northing2.dMeanValue, ref _EstablishPlanPosnValues_Easting2.dMeanValue);
                        bSolutionFound = true;
                        if (bSolutionFound)
                        {
                            nNoResults++;
                            _EstablishPlanPosnValues_dEasting[nNoResults] = Easting.dMeanValue;
                            _EstablishPlanPosnValues_dNorthing[nNoResults] = Northing.dMeanValue;
                        }
                    }
                }
            }

            if (nNoDirnObs > 2) /* Cassini */
            {
                // The Cassini flag is set to 1 on every call, so this generator is stepped
                // whenever the earlier ones gave nothing, until GM2_fs_FormDirnDataSet returns 0.
                _EstablishPlanPosnValues_bCassiniDataSetFormed = 1;
                while (_EstablishPlanPosnValues_bCassiniDataSetFormed == 1 && nNoResults < MaxNoResults)
                {
                    _EstablishPlanPosnValues_bCassiniDataSetFormed = GM2_fs_FormDirnDataSet(ReducedObs, Targets, nNoRecs,
                        _EstablishPlanPosnValues_ReducedObsSubset, _EstablishPlanPosnValues_TargetsSubset, nNoDirnObs, pbInitDirnData);
                    pbInitDirnData = false;
                    if (_EstablishPlanPosnValues_bCassiniDataSetFormed == 1)
                    {
                        bSolutionFound = GM2_fs_cassini(_EstablishPlanPosnValues_ReducedObsSubset, _EstablishPlanPosnValues_TargetsSubset,
                                                        ref Northing.dMeanValue, ref Easting.dMeanValue) != 0;
                        if (bSolutionFound)
                        {
                            nNoResults++;
                            _EstablishPlanPosnValues_dEasting[nNoResults] = Easting.dMeanValue;
                            _EstablishPlanPosnValues_dNorthing[nNoResults] = Northing.dMeanValue;
                        }
                    }
                }
            }

            if (nNoResults < 1)
            {
                return 0;
            }
            // With MaxNoResults at 1, this branch applies whenever a result exists; the median
            // branch covers larger limits.
            if (nNoResults == 1)
            {
                Easting.dMeanValue = _EstablishPlanPosnValues_dEasting[nNoResults];
                Northing.dMeanValue = _EstablishPlanPosnValues_dNorthing[nNoResults];
            }
            else
            {
                GM2_fs_mdian(_EstablishPlanPosnValues_dEasting, nNoResults, ref Easting.dMeanValue);
                GM2_fs_mdian(_EstablishPlanPosnValues_dNorthing, nNoResults, ref Northing.dMeanValue);
            }
            // Orientation from entry 0 of the subset that produced the candidate.
            pdOri = ComputeOrientation(_EstablishPlanPosnValues_TargetsSubset[0].dE - Easting.dMeanValue,
                                       _EstablishPlanPosnValues_TargetsSubset[0].dN - Northing.dMeanValue,
                                       _EstablishPlanPosnValues_ReducedObsSubset[0].dDirn);
            return 1;
        }

        /// <summary>
        /// gm2_fs_EstablishProvWorkValues
        /// 
        /// Computes the coordinate differences, directions and distances to the targets from the provisional position.
        /// </summary>
        private short GM2_fs_EstablishProvWorkValues(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets, int nNoRecs,
                                                        ref GM_MEAN_STDDEV Easting, ref GM_MEAN_STDDEV Northing, double dOri,
                                                        int nNoDirnObs, double[] pDN, double[] pDE, double[] pDirn,
                                                        double[] pDist, double[] dApproxHorzDist, ref double dAveDistance)
        {
            // Computes, for every tie point, the differences from the provisional station, the
            // predicted direction (bearing - orientation) and the predicted distance, plus the
            // mean distance to all known targets. Predictions stay dINVALID where the observation
            // is missing, and this later selects the rows of A and b.
            short nNoKnownTargets = 0;
            dAveDistance = 0.0;
            for (short i = 0; i < nNoRecs; i++)
            {
                if (EqualZero(Targets[i].dE - dINVALID) || EqualZero(Targets[i].dN - dINVALID))
                {
                    pDN[i] = dINVALID;
                    pDE[i] = dINVALID;
                    pDirn[i] = dINVALID;
                    pDist[i] = dINVALID;
                }
                else
                {
                    pDN[i] = Targets[i].dN - Northing.dMeanValue;
                    pDE[i] = Targets[i].dE - Easting.dMeanValue;
                    if (!EqualZero(ReducedObs[i].dDirn - dINVALID))
                    {
                        // Example: a target 30 east and 40 north with orientation 0.5 gives
                        // atan2(30, 40) - 0.5 ≈ 0.6435 - 0.5 = 0.1435.
                        pDirn[i] = Math.Atan2(pDE[i], pDN[i]) - dOri;
                        while (pDirn[i] > 2 * Math.PI)
                        {
                            pDirn[i] -= 2 * Math.PI;
                        }
                        while (pDirn[i] < 0.0)
                        {
                            pDirn[i] += 2 * Math.PI;
                        }
                    }
                    else
                    {
                        pDirn[i] = dINVALID;
                    }
                    if (!EqualZero(ReducedObs[i].dHorzDist - dINVALID))
                    {
                        pDist[i] = Math.Sqrt(SQR(pDE[i]) + SQR(pDN[i]));
                    }
                    else
                    {
                        pDist[i] = dINVALID;
                    }
                    // The approximate distance is kept for every known target, with or without a
                    // measured distance, for the direction sigmas.
                    dApproxHorzDist[i] = Math.Sqrt(SQR(pDE[i]) + SQR(pDN[i]));
                    dAveDistance = dAveDistance + dApproxHorzDist[i];
                    nNoKnownTargets++;
                }
            }
            // Mean over known targets, used to set dSigmaHzTot during the provisional search.
            dAveDistance = dAveDistance / nNoKnownTargets;

            if (nNoDirnObs != 0)
            {
                // Shifts predicted directions by a full turn where needed, so that each lies
                // within π of its observation.
                GM2_fs_SortDirections(ReducedObs, nNoRecs, pDirn);
            }
            return 1;
        }

        /// <summary>
        /// gm2_fs_helmert
        /// 
        /// Computes the instrument position from two targets with directions and distances.
        /// </summary>
        private short GM2_fs_helmert(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets, ref double pdXn, ref double pdYn)
        {
            // Places both targets in the instrument's own frame (x = d·sin dir, y = d·cos dir) and
            // fits the similarity transform that maps them onto the known coordinates.
            double x0 = ReducedObs[0].dHorzDist * Math.Sin(ReducedObs[0].dDirn);
            double x1 = ReducedObs[1].dHorzDist * Math.Sin(ReducedObs[1].dDirn);
            double y0 = ReducedObs[0].dHorzDist * Math.Cos(ReducedObs[0].dDirn);
            double y1 = ReducedObs[1].dHorzDist * Math.Cos(ReducedObs[1].dDirn);
            double dN0 = Targets[0].dN;
            double dE0 = Targets[0].dE;
            double dN1 = Targets[1].dN;
            double dE1 = Targets[1].dE;

            double Length = Math.Sqrt(SQR(dN1 - dN0) + SQR(dE1 - dE0));
            // Separation of the two targets in the instrument frame; zero means no scale can be
            // formed.
            double SD = Math.Sqrt(SQR(y1 - y0) + SQR(x1 - x0));

            if (EqualZero(SD))
            {
                return 0; /* zero distances between instr positions */
            }

            // Example: target 0 seen at direction 0, distance 10 and target 1 at direction π/2,
            // distance 10, with targets at N 10, E 0 and N 0, E 10. Both lengths are 14.142, so
            // the scale is 1 and the rotation 0.
            double Scale = Length / SD;
            double Rotation = Math.Atan2(dE1 - dE0, dN1 - dN0) - Math.Atan2(x1 - x0, y1 - y0);

            // The station is target 0 minus its scaled, rotated sight; the example gives N 10 - 10
            // = 0 and E 0 - 0 = 0.
            pdXn = dN0 - Scale * ReducedObs[0].dHorzDist * Math.Cos(ReducedObs[0].dDirn + Rotation);
            pdYn = dE0 - Scale * ReducedObs[0].dHorzDist * Math.Sin(ReducedObs[0].dDirn + Rotation);
            return 1;
        }

        /// <summary>
        /// Returns non-zero while any correction exceeds its limit: 0.0005 for easting and
        /// northing, 0.00001 radians for orientation, and dSFCriteria for scale. Fixed parameters
        /// have a correction of 0 and so never hold the loop open.
        /// </summary>
        private short GM2_fs_IterationRequired(double[] X, double dSFCriteria)
        {
            if (Math.Abs(X[0]) > 0.0005)
            {
                return 1;
            }
            if (Math.Abs(X[1]) > 0.0005)
            {
                return 1;
            }
            if (Math.Abs(X[2]) > 0.00001)
            {
                return 1;
            }
            if (Math.Abs(X[3]) > dSFCriteria)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// gm2_fs_cassini
        /// 
        /// Computes the instrument position from three directions.
        /// </summary>
        private short GM2_fs_cassini(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets, ref double pdXn, ref double pdYn)
        {
            // Three-direction resection. Angles are taken at target 1, the middle one, and two
            // auxiliary points are built from the cotangents of the two angles; the station is the
            // foot of the perpendicular from target 1 to the line through them.
            bool bRightAngle1 = false;
            bool bRightAngle2 = false;

            // Works on copies, so the caller's subset keeps its order and directions.
            for (int i = 0; i < 3; i++)
            {
                _Cassini_RObs[i] = ReducedObs[i];
                _Cassini_Tar[i] = Targets[i];
            }

            double dAngle1 = _Cassini_RObs[2].dDirn - _Cassini_RObs[1].dDirn;
            double dAngle2 = _Cassini_RObs[0].dDirn - _Cassini_RObs[1].dDirn;
            double dQuarters1 = dAngle1 / (Math.PI / 2.0);
            double dQuarters2 = dAngle2 / (Math.PI / 2.0);
            // A multiple of π/2 has a cotangent that is infinite or zero.
            if (EqualZero(dQuarters1 - Math.Ceiling(dQuarters1)) || EqualZero(dQuarters1 - Math.Floor(dQuarters1))) /* n*PI/2 */
            {
                bRightAngle1 = true;
            }
            if (EqualZero(dQuarters2 - Math.Ceiling(dQuarters2)) || EqualZero(dQuarters2 - Math.Floor(dQuarters2))) /* n*PI/2 */
            {
                bRightAngle2 = true;
            }
            if (bRightAngle1 || bRightAngle2)
            {
                // Nudges the middle direction by 5e-8 radians to move off such multiples, then
                // recomputes both angles.
                _Cassini_RObs[1].dDirn += 0.00000005; /* 0.01" */
                dAngle1 = _Cassini_RObs[2].dDirn - _Cassini_RObs[1].dDirn;
                dAngle2 = _Cassini_RObs[0].dDirn - _Cassini_RObs[1].dDirn;
            }

            // Offsets of the two auxiliary points from target 1: targets 2 and 0, shifted
            // perpendicular to their sides by the cotangent of the matching angle.
            double dN21 = _Cassini_Tar[2].dN - _Cassini_Tar[1].dN - (_Cassini_Tar[2].dE - _Cassini_Tar[1].dE) * (1.0 / Math.Tan(dAngle1));
            double dE21 = _Cassini_Tar[2].dE - _Cassini_Tar[1].dE + (_Cassini_Tar[2].dN - _Cassini_Tar[1].dN) * (1.0 / Math.Tan(dAngle1));
            double dE01 = _Cassini_Tar[0].dE - _Cassini_Tar[1].dE + (_Cassini_Tar[0].dN - _Cassini_Tar[1].dN) * (1.0 / Math.Tan(dAngle2));
            double dN01 = _Cassini_Tar[0].dN - _Cassini_Tar[1].dN - (_Cassini_Tar[0].dE - _Cassini_Tar[1].dE) * (1.0 / Math.Tan(dAngle2));

            // Equal northing offsets would make the slope below divide by zero, so the targets are
            // rotated one place (2 to 0, 0 to 1, 1 to 2) and the offsets recomputed; a second
            // failure returns 0.
            if (EqualZero(dN01 - dN21)) /* Avoid division by zero */
            {
                _Cassini_RObsCopy = _Cassini_RObs[2];
                _Cassini_TarCopy = _Cassini_Tar[2];
                _Cassini_RObs[2] = _Cassini_RObs[1];
                _Cassini_Tar[2] = _Cassini_Tar[1];
                _Cassini_RObs[1] = _Cassini_RObs[0];
                _Cassini_Tar[1] = _Cassini_Tar[0];
                _Cassini_RObs[0] = _Cassini_RObsCopy;
                _Cassini_Tar[0] = _Cassini_TarCopy;

                dAngle1 = _Cassini_RObs[2].dDirn - _Cassini_RObs[1].dDirn;
                dAngle2 = _Cassini_RObs[0].dDirn - _Cassini_RObs[1].dDirn;
                dN21 = _Cassini_Tar[2].dN - _Cassini_Tar[1].dN - (_Cassini_Tar[2].dE - _Cassini_Tar[1].dE) * (1.0 / Math.Tan(dAngle1));
                dE21 = _Cassini_Tar[2].dE - _Cassini_Tar[1].dE + (_Cassini_Tar[2].dN - _Cassini_Tar[1].dN) * (1.0 / Math.Tan(dAngle1));
                dE01 = _Cassini_Tar[0].dE - _Cassini_Tar[1].dE + (_Cassini_Tar[0].dN - _Cassini_Tar[1].dN) * (1.0 / Math.Tan(dAngle2));
                dN01 = _Cassini_Tar[0].dN - _Cassini_Tar[1].dN - (_Cassini_Tar[0].dE - _Cassini_Tar[1].dE) * (1.0 / Math.Tan(dAngle2));
                if (EqualZero(dN01 - dN21)) /* Avoid division by zero */
                {
                    return 0;
                }
            }

            // Auxiliary points within 0.01 of each other define no usable line, so there is no
            // solution.
            if (Math.Abs(dE01 - dE21) < 0.01 && Math.Abs(dN01 - dN21) < 0.01)
            {
                return 0;
            }

            // TB is the easting-over-northing slope of the line through the auxiliary points. The
            // two formulas that follow put the station on that line, at the foot of the
            // perpendicular from target 1.
            double TB = (dE01 - dE21) / (dN01 - dN21);
            pdYn = (dE21 - dN21 * TB) / (1.0 + SQR(TB)) + _Cassini_Tar[1].dE;
            pdXn = -(pdYn - _Cassini_Tar[1].dE) * TB + _Cassini_Tar[1].dN;
            return 1;
        }

        /// <summary>
        /// Add the weighted squared observation differences to the unit variance.
        /// </summary>
        /// <param name="pdUnitVar"></param>
        /// <param name="nNoObs"></param>
        /// <param name="W"></param>
        /// <param name="dWeight"></param>
        /// <param name="b"></param>
        /// <param name="nRobustWeightFlag"></param>
        /// <param name="dDirnSigma"></param>
        /// <param name="nObsType"></param>
        /// <returns></returns>
        private short GM2_fs_AddContributionToUnitVar(ref double pdUnitVar, int nNoObs, double[] W, double dWeight,
                                                         double[] b, short nRobustWeightFlag, double[] dDirnSigma, short nObsType)
        {
            // Adds Σ b·w·b to pdUnitVar over the packed rows. Flag 1 uses the weights in W as
            // solved; otherwise directions use 1/σᵢ² and other observations the single dWeight, so
            // robust downweighting does not enter.
            if (nRobustWeightFlag == 1) /* Robust LSQ. */
            {
                for (short i = 0; i < nNoObs; i++)
                {
                    pdUnitVar += b[i] * W[i] * b[i];
                }
            }
            else
            {
                for (short i = 0; i < nNoObs; i++)
                {
                    if (nObsType == 1) /* Directions. */
                    {
                        pdUnitVar += b[i] * (1 / SQR(dDirnSigma[i])) * b[i];
                    }
                    else
                    {
                        pdUnitVar += b[i] * dWeight * b[i];
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// gm2_fs_mdian - median calculation
        /// </summary>
        ///<remarks>
        ///  The values are expected in x[1..nNoValues].
        ///</remarks> 
        /// <param name="x"></param>
        /// <param name="nNoValues"></param>
        /// <param name="pdXmed"></param>
        private void GM2_fs_mdian(double[] x, int nNoValues, ref double pdXmed)
        {
            // Sorts x[1..nNoValues] in place and takes the middle entry, or the mean of the two
            // middle ones. Example: 3 values read x[2], and 4 values average x[2] and x[3]. Every
            // caller passes at least two values.
            GM2_fs_sort(nNoValues, x);
            var loInMiddle = nNoValues / 2;
            var hiInMiddle = loInMiddle + 1;

            if ((nNoValues % 2) != 0)
            {
                pdXmed = x[hiInMiddle];
            }
            else
            {
                pdXmed = 0.5 * (x[loInMiddle] + x[hiInMiddle]);
            }

        }

        /// <summary>
        /// Sorts rotations into the correct direction to match measurements/orientation.
        /// 
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="nNoRecs"></param>
        /// <param name="pDirn"></param>
        /// <returns></returns>
        private short GM2_fs_SortDirections(GM_REDUCED_MEASUREMENTS[] ReducedObs, int nNoRecs, double[] pDirn)
        {
            // Adds or subtracts 2π to a predicted direction so that its difference from the
            // observed one lies within ±π. Example: observed 0.05 and predicted 6.25 differ by
            // -6.2, so the prediction becomes 6.25 - 2π ≈ -0.0332 and the misclosure 0.0832.
            for (short i = 0; i < nNoRecs; i++)
            {
                if (!EqualZero(pDirn[i] - dINVALID))
                {
                    if (ReducedObs[i].dDirn - pDirn[i] > Math.PI)
                    {
                        pDirn[i] += 2 * Math.PI;
                    }
                    else if (ReducedObs[i].dDirn - pDirn[i] < -Math.PI)
                    {
                        pDirn[i] -= 2 * Math.PI;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Sort
        /// </summary>
        /// <remarks>
        /// Numerical Recipes heap sort (p231) of ra[1..nNoValues].
        /// </remarks>
        /// <param name="nNoValues"></param>
        /// <param name="ra"></param>
        private void GM2_fs_sort(int nNoValues, double[] ra)
        {
            // Ascending heap sort of ra[1..nNoValues]. The first phase builds a max-heap, with
            // lILoop walking down from nNoValues/2; the second repeatedly moves the largest value
            // to position lIIr and shrinks the heap. Index 0 is never read for two or more values.
            var lILoop = (nNoValues >> 1) + 1;
            var lIIr = nNoValues;

            var lIJ = 0;
            double flt = 0;

            for (; ; )
            {
                if (lILoop > 1)
                    flt = ra[--lILoop];
                else
                {
                    flt = ra[lIIr];
                    ra[lIIr] = ra[1];
                    if (--lIIr == 1)
                    {
                        ra[1] = flt;
                        return;
                    }
                }
                // Sifts flt down, moving to the larger child at each level while that child
                // exceeds flt.
                var lII = lILoop;
                while ((lIJ = lII << 1) <= lIIr)
                {
                    if (lIJ < lIIr && ra[lIJ] < ra[lIJ + 1]) ++lIJ;
                    if (flt < ra[lIJ])
                    {
                        ra[lII] = ra[lIJ];
                        lIJ += lII = lIJ;
                    }
                    else break;
                }
                ra[lII] = flt;
            }

        }


        /// <summary>
        /// gm2_fs_FixParameters
        /// The matrix values of the designated parameter and its own parameter correlations
        /// are set to zero and 1 for that element and right hand side in the normal equation.
        /// </summary>
        /// <param name="ParaFlag"></param>
        /// <param name="ATWb"></param>
        /// <param name="ATWA"></param>
        /// <returns></returns>
        private short GM2_fs_FixParameters(GM_PARAMETER_FLAGS ParaFlag, double[] ATWb, double[,] ATWA)
        {
            // Fixes every parameter whose flag is non-zero; ParaFlag is a copy, so these are the
            // flags as adjusted before the iteration.
            if (ParaFlag.nSFlag != 0)
            {
                GM2_fs_FixParameter(3, ATWb, ATWA);
            }
            if (ParaFlag.nOFlag != 0)
            {
                GM2_fs_FixParameter(2, ATWb, ATWA);
            }
            if (ParaFlag.nNFlag != 0)
            {
                GM2_fs_FixParameter(1, ATWb, ATWA);
            }
            if (ParaFlag.nEFlag != 0)
            {
                GM2_fs_FixParameter(0, ATWb, ATWA);
            }
            return 1;
        }

        /// <summary>
        /// Replaces row and column nIndex by a unit row and sets its right-hand side to 0, so the
        /// inverse keeps 1 on that diagonal and the correction is 0. Fixing scale, for example,
        /// leaves the top-left 3 × 3 block to determine easting, northing and orientation.
        /// </summary>
        private short GM2_fs_FixParameter(int nIndex, double[] ATWb, double[,] ATWA)
        {
            for (short i = 0; i < GM2_fs_NoParas; i++)
            {
                ATWA[i, nIndex] = 0.0;
                ATWA[nIndex, i] = 0.0;
            }
            ATWA[nIndex, nIndex] = 1.0;
            ATWb[nIndex] = 0.0;
            return 1;
        }

        /// <summary>
        /// gm2_fs_CompDirnb
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="b"></param>
        /// <param name="pDirn"></param>
        /// <returns></returns>
        private int GM2_fs_CompDirnb(GM_REDUCED_MEASUREMENTS[] ReducedObs, double[] b, double[] pDirn)
        {
            // Packs observed minus predicted directions for every entry that has a prediction, in
            // the same order as the rows of GM2_fs_CompDirnA; the loop runs over
            // ReducedObs.Length.
            var nNoRecs = ReducedObs.Length;
            short count = 0;
            for (short i = 0; i < nNoRecs; i++)
            {
                if (!EqualZero(pDirn[i] - dINVALID))
                {
                    b[count] = ReducedObs[i].dDirn - pDirn[i];
                    count++;
                }
            }
            return 1;
        }



        /// <summary>
        /// gm2_fs_CompDistb
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="dScale"></param>
        /// <param name="b"></param>
        /// <param name="pDist"></param>
        /// <returns></returns>
        private short GM2_fs_CompDistb(GM_REDUCED_MEASUREMENTS[] ReducedObs, double dScale, double[] b, double[] pDist)
        {
            // Packs measured distance minus scale times predicted distance for every entry that
            // has a predicted distance.
            var nNoRecs = ReducedObs.Length;
            int count = 0;
            for (int i = 0; i < nNoRecs; i++)
            {
                if (!EqualZero(pDist[i] - dINVALID))
                {
                    b[count] = ReducedObs[i].dHorzDist - dScale * pDist[i];
                    count++;
                }
            }
            return 1;
        }


        /// <summary>
        /// gm2_fs_CompWA
        /// </summary>
        /// <param name="nNumObs"></param>
        /// <param name="A"></param>
        /// <param name="W"></param>
        /// <param name="WA"></param>
        /// <returns></returns>
        private short GM2_fs_CompWA(int nNumObs, double[,] A, double[] W, double[,] WA)
        {
            // Scales each row of A by its weight; only the first nNumObs rows are touched.
            for (short i = 0; i < nNumObs; i++)
            {
                for (short j = 0; j < GM2_fs_NoParas; j++)
                {
                    WA[i, j] = W[i] * A[i, j];
                }
            }
            return 1;
        }

        /// <summary>
        /// gm2_fs_CompATWA
        /// Adds A[t] x WA to ATWA.
        /// </summary>
        /// <param name="nNumObs"></param>
        /// <param name="A"></param>
        /// <param name="WA"></param>
        /// <param name="ATWA"></param>
        /// <returns></returns>
        private short GM2_fs_CompATWA(int nNumObs, double[,] A, double[,] WA, double[,] ATWA)
        {
            // Adds Aᵀ·W·A for this observation group, so the direction and distance groups sum
            // into one normal matrix.
            double dSumx;
            for (int i = 0; i < GM2_fs_NoParas; i++)
            {
                for (int j = 0; j < GM2_fs_NoParas; j++)
                {
                    dSumx = 0.0;
                    for (int k = 0; k < nNumObs; k++)
                    {
                        dSumx += A[k, i] * WA[k, j];
                    }
                    ATWA[i, j] += dSumx;
                }
            }
            return 1;
        }

        /// <summary>
        /// gm2_fs_CompATWb
        /// </summary>
        /// <param name="nNumObs"></param>
        /// <param name="W"></param>
        /// <param name="b"></param>
        /// <param name="A"></param>
        /// <param name="ATWb"></param>
        /// <returns></returns>
        private short GM2_fs_CompATWb(int nNumObs, double[] W, double[] b, double[,] A, double[] ATWb)
        {
            // Adds Aᵀ·W·b for this group, matching the accumulation in GM2_fs_CompATWA.
            double dSumx;

            for (int i = 0; i < GM2_fs_NoParas; i++)
            {
                dSumx = 0.0;
                for (int j = 0; j < nNumObs; j++)
                {
                    dSumx += A[j, i] * b[j] * W[j];
                }
                ATWb[i] += dSumx;
            }
            return 1;
        }

        /// <summary>
        /// gm2_fs_CompDistA
        /// </summary>
        /// <param name="nNoRecs"></param>
        /// <param name="dScale"></param>
        /// <param name="A"></param>
        /// <param name="pDN"></param>
        /// <param name="pDE"></param>
        /// <param name="pDist"></param>
        /// <returns></returns>
        private short GM2_fs_CompDistA(int nNoRecs, double dScale, double[,] A, double[] pDN, double[] pDE, double[] pDist)
        {
            // One packed row per predicted distance: derivatives with respect to easting and
            // northing, 0 for orientation, and dist/scale² for scale. A zero distance (station on
            // a target) returns 0.
            short count = 0;
            for (short i = 0; i < nNoRecs; i++)
            {
                if (!EqualZero(pDist[i] - dINVALID)) /* Have info */
                {
                    var dDist = Math.Sqrt(SQR(pDN[i]) + SQR(pDE[i]));
                    if (EqualZero(dDist)) /* Aargh! */
                    {
                        return 0;
                    }
                    A[count, 0] = -pDE[i] / (dDist * dScale);
                    A[count, 1] = -pDN[i] / (dDist * dScale);
                    A[count, 2] = 0.0;
                    A[count, 3] = dDist / SQR(dScale);
                    count++;
                }
            }
            return 1;
        }


        /// <summary>
        /// gm2_fs_InvertATWA
        /// </summary>
        ///<remarks>
        /// Cholesky factorisation of ATWA followed by the computation of the
        /// inverse, which is returned in ATWA.
        /// Returns 0 on success, otherwise the matrix is singular.
        /// </remarks>
        /// <param name="ATWA"></param>
        /// <returns></returns>
        private short GM2_fs_InvertATWA(double[,] ATWA)
        {
            // Inverts the symmetric 4 × 4 normal matrix in place. It forms the Cholesky factor L
            // in the lower triangle, inverts L, then forms L⁻ᵀ·L⁻¹, which is the inverse. Returns
            // 0 on success and non-zero when a pivot drops below 1e-12. Example: diagonal 4, 9, 1,
            // 1 factors to 2, 3, 1, 1 and inverts to 0.25, 1/9, 1, 1.
            short iRetCode;
            double dDiag = ATWA[0, 0];

            {
                var dSumX = 0.0;
                var dDtempd = 0.0;

                // A first pivot that is too small counts as singular before any entry is changed.
                if (dDiag >= DoubleRPrec)
                {
                    iRetCode = GM2_fs_NoParas;
                }
                else
                {
                    return 1; /* Singular matrix. */
                }

                //Do matrix decomposition
                ATWA[0, 0] = Math.Sqrt(ATWA[0, 0]);

                for (var i = 1; i < iRetCode; i++)
                {
                    ATWA[i, 0] = ATWA[i, 0] / ATWA[0, 0];
                }

                for (var j = 1; j < iRetCode; j++)
                {
                    dSumX = 0.0;
                    for (var jPrime = 0; jPrime <= j - 1; jPrime++)
                    {
                        // Sum of squares of row j of the factor, left of the diagonal.
                        dSumX += SQR(ATWA[j, jPrime]);
                    }
                    dDtempd = ATWA[j, j] - dSumX;
                    
                    // dDiag accumulates the product of the pivots. Either a small pivot or a small
                    // product returns j, which is non-zero here.
                    dDiag *= dDtempd;
                    if (dDtempd < DoubleRPrec || Math.Abs(dDiag) < DoubleRPrec)
                        return (short)j;
                    ATWA[j, j] = Math.Sqrt(dDtempd);
                    if (j < iRetCode - 1)
                    {
                        for (var i = j + 1; i <= iRetCode - 1; i++)
                        {
                            dSumX = 0.0;
                            for (var iPrime = 0; iPrime <= j - 1; iPrime++)
                            {
                                dSumX += ATWA[i, iPrime] * ATWA[j, iPrime];
                            }
                            // Below-diagonal entries of column j of the factor.
                            ATWA[i, j] = (ATWA[i, j] - dSumX) / ATWA[j, j];
                        }
                    }
                }
            }
            //Invert the lower triangular factor
            {
                iRetCode = GM2_fs_NoParas;
                double dSum;
                int i, j;

                for (i = 0; i < iRetCode; i++)
                {

                    // Inverse of the triangular factor, starting with its diagonal.
                    ATWA[i, i] = 1.0 / ATWA[i, i];
                }
                for (j = 0; j < iRetCode - 1; j++)
                {
                    for (i = j + 1; i < iRetCode; i++)
                    {
                        dSum = 0.0;
                        for (int k = j; k <= i - 1; k++)
                        {
                            dSum = dSum + ATWA[i, k] * ATWA[k, j];
                        }
                        // Off-diagonal entries of the inverse factor, by forward substitution
                        // column by column.
                        ATWA[i, j] = -ATWA[i, i] * dSum;
                    }
                }

                //Transforms Inverse of Original to ATWA itself.
                for (j = 0; j < iRetCode; j++)
                {

                    if (j > 0)
                    {
                        for (i = 0; i <= j - 1; i++)
                        {
                            // Mirrors the already finished lower part into the upper triangle
                            // before column j is overwritten.
                            ATWA[i, j] = ATWA[j, i];
                        }
                    }
                    for (i = j; i < iRetCode; i++)
                    {

                        dSum = 0.0;
                        for (int k = i; k < iRetCode; k++)
                        {
                            dSum = dSum + ATWA[k, i] * ATWA[k, j];
                        }
                        // Entry (i, j) of L⁻ᵀ·L⁻¹, using only rows k ≥ i of the inverse factor,
                        // which are still unchanged at this point.
                        ATWA[i, j] = dSum;
                    }
                }
            }


            return 0; /* Done */
        }


        /// <summary>
        /// Compute the solutions to the normal equation
        /// which gives the corrections to the provisional values
        /// </summary>
        /// <param name="X"></param>
        /// <param name="ATWb"></param>
        /// <param name="ATWA"></param>
        /// <returns></returns>
        private short GM2_fs_CalcCorrns(double[] X, double[] ATWb, double[,] ATWA)
        {
            // X = ATWA⁻¹·ATWb over all four parameters; rows of fixed parameters give 0.
            double dSum;
            for (int ObsIndex = 0; ObsIndex < GM2_fs_NoParas; ObsIndex++)
            {
                dSum = 0.0;
                for (int i = 0; i < GM2_fs_NoParas; i++)
                {
                    dSum += ATWA[ObsIndex, i] * ATWb[i];
                }
                X[ObsIndex] = dSum;
            }
            return 1;
        }

        /// <summary>
        /// gm2_fs_AddPlanCorrnsToProvVals
        /// Update all the provisional values with the latest corrections.
        /// </summary>
        /// <param name="ReducedObs"></param>
        /// <param name="Targets"></param>
        /// <param name="nNoRecs"></param>
        /// <param name="Easting"></param>
        /// <param name="Northing"></param>
        /// <param name="Ori"></param>
        /// <param name="Scale"></param>
        /// <param name="nNoDirnObs"></param>
        /// <param name="X"></param>
        /// <param name="pDN"></param>
        /// <param name="pDE"></param>
        /// <param name="pDirn"></param>
        /// <param name="pDist"></param>
        /// <returns></returns>
        private short GM2_fs_AddPlanCorrnsToProvVals(GM_REDUCED_MEASUREMENTS[] ReducedObs, GM_POINT[] Targets,
                                                        int nNoRecs, ref GM_MEAN_STDDEV Easting, ref GM_MEAN_STDDEV Northing,
                                                        ref GM_MEAN_STDDEV Ori, ref GM_MEAN_STDDEV Scale,
                                                        int nNoDirnObs, double[] X, double[] pDN, double[] pDE, double[] pDirn,
                                                        double[] pDist)
        {
            // Applies the four corrections, then recomputes differences, predicted directions and
            // predicted distances for all tie points. An entry that held dINVALID keeps it, so the
            // observation set stays as GM2_fs_EstablishProvWorkValues chose it.
            Easting.dMeanValue += X[0];
            Northing.dMeanValue += X[1];
            Ori.dMeanValue += X[2];
            Scale.dMeanValue += X[3];

            for (short i = 0; i < nNoRecs; i++)
            {
                pDN[i] = Targets[i].dN - Northing.dMeanValue;
                pDE[i] = Targets[i].dE - Easting.dMeanValue;
                if (!EqualZero(pDirn[i] - dINVALID))
                {
                    // Same prediction as in GM2_fs_EstablishProvWorkValues: bearing minus
                    // orientation, folded into one turn.
                    pDirn[i] = Math.Atan2(pDE[i], pDN[i]) - Ori.dMeanValue;
                    while (pDirn[i] > 2 * Math.PI)
                    {
                        pDirn[i] -= 2 * Math.PI;
                    }
                    while (pDirn[i] < 0.0)
                    {
                        pDirn[i] += 2 * Math.PI;
                    }
                }
                if (!EqualZero(pDist[i] - dINVALID))
                {
                    pDist[i] = Math.Sqrt(SQR(pDE[i]) + SQR(pDN[i]));
                }
            }

            if (nNoDirnObs != 0)
            {
                // Keeps each prediction within π of its observation after the update.
                GM2_fs_SortDirections(ReducedObs, nNoRecs, pDirn);
            }

            return 1;
        }


        /// <summary>
        /// gm2_fs_CompDirnA
        /// </summary>
        /// <param name="nNoRecs"></param>
        /// <param name="A"></param>
        /// <param name="pDN"></param>
        /// <param name="pDE"></param>
        /// <param name="pDirn"></param>
        /// <returns></returns>
        private short GM2_fs_CompDirnA(int nNoRecs, double[,] A, double[] pDN, double[] pDE, double[] pDirn)
        {
            // Direction rows: predicted direction = atan2(ΔE, ΔN) - orientation, so the
            // derivatives are -ΔN/d² for easting, ΔE/d² for northing and -1 for orientation.
            // Example: ΔE 30 and ΔN 40 give -0.016 and 0.012. A target at the station returns 0.
            short count = 0;
            for (short i = 0; i < nNoRecs; i++)
            {
                if (!EqualZero(pDirn[i] - dINVALID))
                {
                    var dFact = SQR(pDN[i]) + SQR(pDE[i]);
                    if (EqualZero(dFact))
                    {
                        return 0;
                    }
                    A[count, 0] = -pDN[i] / dFact;
                    A[count, 1] = pDE[i] / dFact;
                    A[count, 2] = -1.0;
                    A[count, 3] = 0.0;
                    count++;
                }
            }
            return 1;
        }

        /// <summary>
        /// Compute the sigmas for the directions from the direction sigma and the
        /// position tolerance at the approximate horizontal distance.
        /// </summary>
        /// <param name="dDirnSigma"></param>
        /// <param name="dApproxHorzDist"></param>
        /// <param name="dSigmaHz"></param>
        /// <param name="dPosnTolerance"></param>
        /// <returns></returns>
        private int GM2_fs_ComputeDirnSigmas(double[] dDirnSigma, double[] dApproxHorzDist, double dSigmaHz, double dPosnTolerance)
        {
            // One sigma per array slot: sqrt(σHz² + (tolerance / distance)²). For example,
            // tolerance 0.01 at distance 20 gives ≈ 0.000506.
            var nNoTiePoints = dDirnSigma.Length;
            for (short i = 0; i < nNoTiePoints; i++)
            {
                dDirnSigma[i] = Math.Sqrt(SQR(dSigmaHz) + SQR(dPosnTolerance / dApproxHorzDist[i]));
            }
            return 1;
        }

        /// <summary>
        /// Gives orientation in radians from 0 to 2PI radians.
        /// </summary>
        /// <param name="dDE"></param>
        /// <param name="dDN"></param>
        /// <param name="dDirn1"></param>
        /// <returns></returns>
        private double ComputeOrientation(double dDE, double dDN, double dDirn1)
        {
            // Bearing to the target in [0, 2π) minus the measured direction, plus one turn if
            // negative. Example: bearing 0.2 and direction 6.1 give 0.2 - 6.1 + 2π ≈ 0.383.
            var dOri = ComputeBg(dDE, dDN) - dDirn1;
            if (dOri < 0)
            {
                dOri += 2 * Math.PI;
            }
            return dOri;
        }

        /// <summary>
        /// gm2_fs_Analyseb
        /// 
        /// Counts the observation differences that are too large and returns
        /// the average of the remaining ones.
        /// </summary>
        /// <param name="b"></param>
        /// <param name="dMaxOC"></param>
        /// <param name="pnNoLargeOCs"></param>
        /// <param name="dDirnSigma"></param>
        /// <param name="nObsType">1 for directions, otherwise distances.</param>
        /// <returns></returns>
        private double GM2_fs_Analyseb(double[] b, double dMaxOC, ref int pnNoLargeOCs, double[] dDirnSigma, short nObsType)
        {
            // Scans every entry of b over its full length: directions against 3·dDirnSigma[i],
            // others against dMaxOC. Large entries are added to pnNoLargeOCs, which is not reset
            // here, so successive calls accumulate. The return value is the mean absolute value of
            // the other entries.
            var nNoRecs = b.Length;
            double dAA = 0.0;

            for (short i = 0; i < nNoRecs; i++)
            {
                double dMaxDeviation;
                if (nObsType == 1) /* Directions. */
                {
                    dMaxDeviation = 3.0 * dDirnSigma[i];
                }
                else
                {
                    dMaxDeviation = dMaxOC;
                }
                if (Math.Abs(b[i]) > dMaxDeviation)
                {
                    pnNoLargeOCs += 1;
                }
                else
                {
                    dAA += Math.Abs(b[i]);
                }
            }
            if (nNoRecs - pnNoLargeOCs > 0)
            {
                return dAA / (nNoRecs - pnNoLargeOCs);
            }
            return 0;

        }
        
        /// <summary>
        /// Unpacks b into per-point residuals. Points with a prediction in obs take the next packed
        /// value, and the others get dINVALID, so obs must mark the same entries that were used to
        /// pack b.
        /// </summary>
        private short GM2_fs_CopyResiduals(ResidualT[] Resid, double[] obs, int nNoRecs, double[] b)
        {
            short m = 0;
            for (int i = 0; i < nNoRecs; i++)
            {
                if (!EqualZero(obs[i] - dINVALID))
                {
                    Resid[i].Value = b[m];
                    m++;
                }
                else
                {
                    Resid[i].Value = dINVALID;
                }
            }
            return 1;
        }

        /// <summary>
        /// Flags residuals larger than twice their sigma (the per-direction sigma for directions,
        /// dSigma otherwise) and returns how many were flagged; missing residuals are never
        /// flagged. Example: sigma 0.0112 flags distance residuals above 0.0224.
        /// </summary>
        private short GM2_fs_CheckResiduals(ResidualT[] Resid, double dSigma, int nNoRecs, double[] dDirnSigma, short nObsType)
        {
            short nBDRs = 0;

            for (int i = 0; i < nNoRecs; i++)
            {

                double dThresholdResidual;
                if (nObsType == 1)
                {
                    dThresholdResidual = dDirnSigma[i];
                }
                else
                {
                    dThresholdResidual = dSigma;
                }
                if (EqualZero(Resid[i].Value - dINVALID)) /* No value. */
                {
                    Resid[i].Outlier = false;
                }
                else if (Math.Abs(Resid[i].Value) > 2.0*dThresholdResidual) /* BIG - no more than 5%. */
                {
                    Resid[i].Outlier = true;
                    nBDRs++;
                }
                else
                {
                    Resid[i].Outlier = false;
                }
            }

            return nBDRs;
        }

        /// <summary>
        /// Zeros the first nNoRows rows across all four columns.
        /// </summary>
        private short GM2_fs_InitialiseMatrix(double[,] a, int nNoRows)
        {
            for (int i = 0; i < nNoRows; i++)
            {
                for (int j = 0; j < GM2_fs_NoParas; j++)
                {
                    a[i, j] = 0.0;
                }
            }
            return 1;
        }

        /// <summary>
        /// Sets every element of the array to the given value.
        /// </summary>
        private short GM2_fs_InitialiseVector(double[] a, double dInitialValue)
        {
            var nNoRows = a.Length;
            for (int i = 0; i < nNoRows; i++)
            {
                a[i] = dInitialValue;
            }
            return 1;
        }

        /// <summary>
        /// Bearing from ΔE and ΔN in [0, 2π), measured from north towards east; a zero vector
        /// yields 0.
        /// </summary>
        private double ComputeBg(double dDE, double dDN)
        {
            double dBg;
            if (EqualZero(dDN) && EqualZero(dDE)) /* This shouldn't happen, but... */
            {
                dBg = 0;
            }
            else
            {
                dBg = Math.Atan2(dDE, dDN);
                if (dBg < 0.0)
                {
                    dBg += 2 * Math.PI;
                }
            }
            return dBg;
        }

        private double SQR(double x)
        {
            return x * x;
        }

        /// <summary>
        /// Absolute tolerance of 1e-12; applied to a difference from dINVALID, it also serves as
        /// the missing-value test.
        /// </summary>
        private bool EqualZero(double dValue)
        {
            return Math.Abs(dValue) < DoubleRPrec;
        }

        /// <summary>
        /// Copies one row of the matrix into a new array, keeping column positions, so the 1-based
        /// candidate layout reaches GM2_fs_mdian unchanged.
        /// </summary>
        private double[] GetVector(double[,] p_Matrix, int p_Index)
        {
            double[] vector = new double[p_Matrix.GetLength(1)];
            for (int i = 0; i < vector.Length; i++)
            {
                vector[i] = p_Matrix[p_Index, i];
            }
            return vector;
        }

        #endregion
    }
}
