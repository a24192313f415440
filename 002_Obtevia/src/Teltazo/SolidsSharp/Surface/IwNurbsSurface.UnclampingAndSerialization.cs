/*
 * Unclamps the NURBS surface along one parameter direction, checks whether the first and last rows
 * of control points coincide, and writes and reads the surface in serialized form. UnClampSurface
 * copies the chosen direction's knots and hands them, with the control grid and weights, to
 * UnClampSurfaceData. It then copies the returned knots, points and weights back over the
 * surface's own. IsNurbsPeriodic calls my_PointsColumnRowMatch once per direction, with a
 * tolerance scaled from the first control point. WriteFields and ReadFields share one layout: base
 * fields, counts, degrees, rational flag, row-major points with interleaved weights, U knots, then
 * V knots.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    public partial class IwNurbsSurface : IwObject
    {
        internal IwStatus UnClampSurface(bool bOnLeft, IwSrfParamType srfType)
        {
            // The new point and weight grids take these same sizes, so unclamping keeps the
            // control point count in each direction.
            int l_nNumUCtrlPts = NumUCtrlPts;
            int l_nNumVCtrlPts = NumVCtrlPts;

            List<double> l_aOldKnotVector = new List<double>();
            List<IwVector3d> l_aNewControlPoints = new List<IwVector3d>();
            List<double> l_aNewKnotVector = new List<double>();
            bool l_bNurbCurveIsrational = IsRational();

            IwVector3d[,] l_NewcontrolPoints = new IwVector3d[l_nNumUCtrlPts, l_nNumVCtrlPts];
            double[,] l_dNewweights = null;

            // Weights are allocated only for rational surfaces; otherwise null is passed to the
            // helper and the weight copy below is skipped.
            if (l_bNurbCurveIsrational)
                l_dNewweights = new double[l_nNumUCtrlPts, l_nNumVCtrlPts];

            int l_nOrder = 0;
            if (srfType == IwSrfParamType.UDirection)
            {

                // The degree of the chosen direction is what goes to UnClampSurfaceData as its
                // l_nOrder argument.
                l_nOrder = DegreeU;
                {
                    int l_nNumKnots = NumUKnots;
                    ArrayListUtils.SetSize(l_aOldKnotVector, l_nNumKnots);

                    for (int l_nIndex = 0; l_nIndex < l_nNumKnots; l_nIndex++)
                        l_aOldKnotVector[l_nIndex] = KnotVectorU[l_nIndex];
                }
               
            }
            else
            {
                l_nOrder = DegreeV;
                {
                    int l_nNumKnots = NumVKnots;
                    ArrayListUtils.SetSize(l_aOldKnotVector, l_nNumKnots);

                    for (int l_nIndex = 0; l_nIndex < l_nNumKnots; l_nIndex++)
                        l_aOldKnotVector[l_nIndex] = KnotVectorV[l_nIndex];
                }

            }
            l_aNewKnotVector = new List<double>();

            // This method writes nothing back to the knots, points or weights unless the helper
            // returns Success.
            if (UnClampSurfaceData(m_controlPoints, m_weights, l_aOldKnotVector, bOnLeft, srfType, l_nOrder, l_NewcontrolPoints, l_dNewweights, l_aNewKnotVector) != IwStatus.Success)
            {
                return IwStatus.Error;
            }

            if(srfType == IwSrfParamType.UDirection) {
                // Knots are assigned in place by index, so the returned vector must hold no more
                // entries than the existing one; both hold points + degree + 1.
                for (int l_nIndex = 0; l_nIndex < l_aNewKnotVector.Count; l_nIndex++)
                    KnotVectorU[l_nIndex] = l_aNewKnotVector[l_nIndex];
            }
            else
            {
                for (int l_nIndex = 0; l_nIndex < l_aNewKnotVector.Count; l_nIndex++)
                    KnotVectorV[l_nIndex] = l_aNewKnotVector[l_nIndex];
            }
                

            // Every grid entry is overwritten, so the helper must fill all NumUCtrlPts ×
            // NumVCtrlPts points, and all weights when the surface is rational.
            for (int l_nUDirection = 0; l_nUDirection < l_nNumUCtrlPts;++l_nUDirection)
            {
                for ( int l_nVDirection = 0; l_nVDirection < l_nNumVCtrlPts; ++l_nVDirection) 
                {
                   m_controlPoints[l_nUDirection, l_nVDirection] = l_NewcontrolPoints[l_nUDirection, l_nVDirection];
                    if (l_bNurbCurveIsrational)
                        m_weights[l_nUDirection, l_nVDirection] = l_dNewweights[l_nUDirection, l_nVDirection];
                }
            }

            return IwStatus.Success;
        }
        

        internal delegate void VecValueFunc(double param, out IwVector3d vector);
        

        /// <summary>
		/// This convenience function goes point by point in the array to check
		/// for matching points in the in the direction column/row indicated
        /// </summary>
        /// <param name="points">must already allocated the correct number of IwPoints</param>
        /// <param name="Index1">i.e. u or v</param>
		/// <param name="Index2"></param>
        /// <param name="rbMatch">is returned positive if a match is found in the proper direction</param>
		/// <param name="dTol">matching tolerance</param>
        /// <returns></returns>
        static IwStatus my_PointsColumnRowMatch(IwVector3d[,] points, IwSrfParamType direction, int Index1, int Index2, double dTol, out bool rbMatch)
        {
            {
                rbMatch = true;
                // Squared distances are compared with the squared tolerance, which avoids square
                // roots; for example, a dTol of 0.001 becomes 1e-6.
                double dTolSquared = dTol * dTol;
                List<IwVector3d> aoFirstColumn = new List<IwVector3d>();
                List<IwVector3d> aoSecondColumn = new List<IwVector3d>();
                GetUVElementsFromDoubleArray(points, direction, Index1, aoFirstColumn);
                GetUVElementsFromDoubleArray(points, direction, Index2, aoSecondColumn);

                // The loop length comes from the first row, so an empty row leaves rbMatch true.
                // The first mismatch ends the scan, and the status is Success either way.
                int l_ncColsA = aoFirstColumn.Count;
                for (int ii = 0; ii < l_ncColsA; ii++)
                {
                    IwVector3d pCol1 = aoFirstColumn[ii];
                    IwVector3d pCol2 = aoSecondColumn[ii];
                    if (pCol1.DistanceBetweenSquared(pCol2) > dTolSquared)
                    {
                        rbMatch = false;
                        break;
                    }
                }
                return IwStatus.Success;

            }
        }

        internal IwStatus IsNurbsPeriodic(out bool rbIsPeriodic, out IwSrfParamType rPeriodicDirection)
        {
            rbIsPeriodic = false;
            rPeriodicDirection = IwSrfParamType.UDirection;
            int iNumUCtrlPts = NumUCtrlPts;
            int iNumVCtrlPts = NumVCtrlPts;
            // The tolerance is relative to the corner control point. A MaxDimension of 99 gives (1
            // + 99) × 1e-05 = 0.001, and a MaxDimension of 0 still gives 1e-05.
            double dMaxTol = 1 + m_controlPoints[0, 0].MaxDimension;
            double dMyTol = dMaxTol * 1e-05;

            bool bUDirPeriodic, bVDirPeriodic;
            // Comparing U indices 0 and NumUCtrlPts - 1 sets the U flag, and the next call does
            // the same for V. The returned statuses are ignored.
            my_PointsColumnRowMatch(m_controlPoints, IwSrfParamType.VDirection, 0, iNumUCtrlPts - 1, dMyTol, out bUDirPeriodic);
            my_PointsColumnRowMatch(m_controlPoints, IwSrfParamType.UDirection, 0, iNumVCtrlPts - 1, dMyTol, out bVDirPeriodic);

            // A match in both directions gives Error with rbIsPeriodic false. No match gives
            // Success, false and the default UDirection.
            if (bUDirPeriodic && bVDirPeriodic)
            {
                return IwStatus.Error;
            }
            else if (bUDirPeriodic)
            {
                rbIsPeriodic = true;
                rPeriodicDirection = IwSrfParamType.UDirection;
            }
            else if (bVDirPeriodic)
            {
                rbIsPeriodic = true;
                rPeriodicDirection = IwSrfParamType.VDirection;
            }

            return IwStatus.Success;

        }

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            // Validation runs before anything is written, so an inconsistent surface throws
            // without emitting any fields.
            if (m_weights != null)
            {
                if (m_weights.GetLength(0) != m_controlPoints.GetLength(0) ||
                    m_weights.GetLength(1) != m_controlPoints.GetLength(1))
                {
                    throw new IwException("Invalid IwNurbsSurface: number of weights not equal to number of control points");
                }
            }

            // Each direction needs control points + degree + 1 knots; for example, 4 U points of
            // degree 3 need 8 knots.
            if (KnotVectorU.Count != m_controlPoints.GetLength(0) + DegreeU + 1 ||
                KnotVectorV.Count != m_controlPoints.GetLength(1) + DegreeV + 1)
            {
                throw new IwException("Invalid IwNurbsSurface: number of knots not equal to number of control points + degree + 1");
            }

            base.WriteFields(writer, opts);

            writer.Write(NumUCtrlPts);
            writer.Write(NumVCtrlPts);
            writer.Write(DegreeU);
            writer.Write(DegreeV);

            bool rational = IsRational();
            writer.Write(rational);

            // Points go out in row-major order with U as the outer loop, and in a rational surface
            // each point is followed by its weight; ReadFields expects exactly this order.
            for (int i = 0; i < NumUCtrlPts; i++)
            {
                for (int j = 0; j < NumVCtrlPts; j++)
                {
                    var controlPoint = m_controlPoints[i, j];
                    SerializationUtilities.Write(writer, in controlPoint, Constants.dim_3);
                    if (rational)
                    {
                        writer.Write(m_weights[i, j]);
                    }
                }
            }

            for (int i = 0; i < NumUCtrlPts + DegreeU + 1; i++)
            {
                writer.Write(KnotVectorU[i]);
            }

            for (int i = 0; i < NumVCtrlPts + DegreeV + 1; i++)
            {
                writer.Write(KnotVectorV[i]);
            }
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);

            int numUCtrlPts = reader.ReadInt32();
            int numVCtrlPts = reader.ReadInt32();
            int degreeU = reader.ReadInt32();
            int degreeV = reader.ReadInt32();
            bool rational = reader.ReadBoolean();

            if (numUCtrlPts < 0 || numVCtrlPts < 0 || degreeU < 0 || degreeV < 0)
            {
                throw new IwException("Invalid IwNurbsSurface: negative number of control points or degree");
            }

            // The sums are computed in long so they cannot wrap. For example, int.MaxValue points
            // of degree 3 give int.MaxValue + 4, which is rejected rather than turning negative.
            long numUKnotsLong = (long)numUCtrlPts + degreeU + 1;
            long numVKnotsLong = (long)numVCtrlPts + degreeV + 1;
            if (numUKnotsLong > int.MaxValue || numVKnotsLong > int.MaxValue)
            {
                throw new IwException("Invalid IwNurbsSurface: number of knots out of range");
            }

            int numUKnots = (int)numUKnotsLong;
            int numVKnots = (int)numVKnotsLong;

            // Read the data before allocating the grids so that the sizes are backed by actual stream content.
            long numCtrlPts = (long)numUCtrlPts * numVCtrlPts;
            List<IwVector3d> readPoints = new List<IwVector3d>();
            List<double> readWeights = rational ? new List<double>() : null;
            for (long k = 0; k < numCtrlPts; k++)
            {
                readPoints.Add(SerializationUtilities.ReadVector3d(reader, Constants.dim_3));
                if (rational)
                {
                    readWeights.Add(reader.ReadDouble());
                }
            }

            List<double> knotVectorU = new List<double>();
            List<double> knotVectorV = new List<double>();

            for (int i = 0; i < numUKnots; i++)
            {
                knotVectorU.Add(reader.ReadDouble());
            }

            for (int i = 0; i < numVKnots; i++)
            {
                knotVectorV.Add(reader.ReadDouble());
            }

            // The grids are assigned only after every point, weight and knot has been read, so a
            // read that fails partway leaves the previous grids in place.
            m_controlPoints = new IwVector3d[numUCtrlPts, numVCtrlPts];
            m_weights = rational ? new double[numUCtrlPts, numVCtrlPts] : null;

            // index walks the flat lists in the same U-outer order that the writer used.
            int index = 0;
            for (int i = 0; i < numUCtrlPts; i++)
            {
                for (int j = 0; j < numVCtrlPts; j++)
                {
                    m_controlPoints[i, j] = readPoints[index];
                    if (rational)
                    {
                        m_weights[i, j] = readWeights[index];
                    }
                    index++;
                }
            }

            // The bases are rebuilt from the degrees and knots just read, with knot counts fixed
            // at points + degree + 1.
            m_uBasis = new IwNurbsBasis(degreeU, knotVectorU);
            m_vBasis = new IwNurbsBasis(degreeV, knotVectorV);
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eNurbsSurface;
        }
        private IwNurbsSurface() { }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            // Creates an empty surface through the private constructor and passes it to Init with
            // the reader and options.
            return new IwNurbsSurface().Init(reader, opts);
        }
    }
}
