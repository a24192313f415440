/*
 * Builds bicubic piecewise-Bezier B-spline surfaces from sampled data. Both
 * CreateSurfaceWithCurveGrid overloads wrap a curve grid in an IwBorderAlignSurfSampler and run an
 * IwSurfaceSampleGrid through subdivision, point approximation and Bezier extraction. They differ
 * only in where subdivision happens. CreateSurfaceUsingHermite turns a rectangular grid of
 * positions with first derivatives into control points. ApproximateSurfaceWithPoints builds such a
 * grid from an existing surface by inserting whole rows and columns until every grid edge passes
 * TestSegment. GenerateSurfacePointData supplies each sample's position and derivatives.
 */
using System;
using System.Collections.Generic;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia.Utils;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwSurfaceReconstructor
    {
        public IwSurfaceReconstructor()
        {
            // no code here.
        }

        /// <summary>
        /// Subdivision, approximation and extraction run in that order on one grid object. This
        /// overload splits at the input curves' own knots.
        /// </summary>
        public static void CreateSurfaceWithCurveGrid(
            double boundaryAngleToleranceDeg,
            List<IwBSplineCurve> curvesUDirection,
            List<IwBSplineCurve> curvesVDirection,
            IwBSplineCurve minUCurveOffset,
            IwBSplineCurve maxUCurveOffset,
            IwBSplineCurve minVCurveOffset,
            IwBSplineCurve maxVCurveOffset,
            out IwBSplineSurface newSurface)
        {
            IwSurfSampler newSurfSampler = new IwBorderAlignSurfSampler(boundaryAngleToleranceDeg, curvesUDirection, curvesVDirection,
            minUCurveOffset, maxUCurveOffset, minVCurveOffset, maxVCurveOffset);

            IwSurfaceSampleGrid surfaceSampleGrid = new IwSurfaceSampleGrid(newSurfSampler);

            surfaceSampleGrid.OriginalKnotsSubdivide();

            surfaceSampleGrid.ApproximateWithPoints();

            surfaceSampleGrid.GetBezierSurface(out IwBSplineSurface newSur);
            newSurface = newSur;
        }

        /// <summary>
        /// Same pipeline, but the grid is split at optInitUKnots and optInitVKnots rather than at
        /// the curves' knots.
        /// </summary>
        public static void CreateSurfaceWithCurveGrid(
            double boundaryAngleToleranceDeg,
            List<IwBSplineCurve> curvesUDirection,
            List<IwBSplineCurve> curvesVDirection,
            IwBSplineCurve minUCurveOffset,
            IwBSplineCurve maxUCurveOffset,
            IwBSplineCurve minVCurveOffset,
            IwBSplineCurve maxVCurveOffset,
            out IwBSplineSurface newSurface,
            List<double> optInitUKnots,
            List<double> optInitVKnots)
        {
            IwSurfSampler newSurfSampler = new IwBorderAlignSurfSampler(boundaryAngleToleranceDeg,
            curvesUDirection,
            curvesVDirection,
            minUCurveOffset,
            maxUCurveOffset,
            minVCurveOffset,
            maxVCurveOffset);

            IwSurfaceSampleGrid surfaceSampleGrid = new IwSurfaceSampleGrid(newSurfSampler);

            surfaceSampleGrid.ManualSubdivide(optInitUKnots, optInitVKnots);

            surfaceSampleGrid.ApproximateWithPoints();

            surfaceSampleGrid.GetBezierSurface(out IwBSplineSurface newSur);
            newSurface = newSur;
        }

        /*! This method assumes that the points given build a
            rectangle. That is, the number of v points are same for
            each u and the number of u points are same for each v. A
            standard input for this method would be isoparamic points
            or extremely regular samplings for surfaces. */
        
        public static void CreateSurfaceUsingHermite(
            List<List<IwSurfacePointData>> rPointData,
            bool bUseGivenKnotVector,
            out IwBSplineSurface rpNewSurface)
        {
            rpNewSurface = null;
            // Only the row count is asserted. Every row is also expected to hold at least two
            // samples, and as many as row 0.
            IwAssert.IsTrue(rPointData.Count > 1);

            int iUSize = rPointData.Count, iVSize = rPointData[0].Count;////uPoints, vPoints are hermite points forming a rectangle.
            int iDeg = 3;

            List<double> sUKnots = [], sVKnots = [];
            List<int> sUMults = [], sVMults = [];

            ArrayListUtils.SetSize(sUKnots, iUSize);
            ArrayListUtils.SetSize(sVKnots, iVSize);
            ArrayListUtils.SetSize(sUMults, iUSize);
            ArrayListUtils.SetSize(sVMults, iVSize);

            //assuming rPointData.Count>1 && rPointData[0].Count > 1.

            for (int i = 0; i < iUSize; i++)
            {
                // The grid must be isoparametric: u is read only from each row's first sample and
                // v only from row 0.
                IwVector2d vUV = rPointData[i][0].m_vUV;
                sUKnots[i] = vUV.x;
            }

            for (int j = 0; j < iVSize; j++)
            {
                IwVector2d vUV = rPointData[0][j].m_vUV;
                sVKnots[j] = vUV.y;
            }

            // Interior knots get multiplicity 3 and end knots 4, clamping the cubic into one
            // Bezier segment per span. With 4 u samples, 4+3+3+4 = 14 matches 10 control points
            // plus degree plus one.
            for (int i = 0; i < iUSize; i++)
            {
                sUMults[i] = iDeg;
            }
            sUMults[0] = iDeg + 1;
            sUMults[iUSize - 1] = iDeg + 1;

            for (int j = 0; j < iVSize; j++)
            {
                sVMults[j] = iDeg;
            }
            sVMults[0] = iDeg + 1;
            sVMults[iVSize - 1] = iDeg + 1;

            // Sample i is handed control-point offset 3i, leaving two slots between neighbouring
            // samples; 4 samples give (4-1)*3+1 = 10 points.
            int iNumOfPoints = (iUSize - 1) * iDeg + 1; int iVNumOfPoints = (iVSize - 1) * iDeg + 1;
            IwVector3d[,] hermiteVectors = new IwVector3d[iNumOfPoints, iVNumOfPoints];

            //filling the hermiteVectors.
            for (int i = 0; i < iUSize; i++)
            {
                for (int j = 0; j < iVSize; j++)
                {
                    // The flags mark which neighbouring spans exist, and sUVMinus/sUVPlus carry
                    // their parameter widths, keeping 1.0 on a missing side. With u knots 0, 0.4
                    // and 1, sample 1 gets a minus width of 0.4 and a plus width of 0.6.
                    bool bUMinus = true, bUPlus = true;
                    bool bVMinus = true, bVPlus = true;
                    IwVector2d sUVMinus = new(1.0, 1.0), sUVPlus = new(1.0, 1.0);

                    if (i == 0)
                    {
                        bUMinus = false;
                    }
                    else
                    {
                        sUVMinus.x = sUKnots[i] - sUKnots[i - 1];
                    }
                    if (i == iUSize - 1)
                    {
                        bUPlus = false;
                    }
                    else
                    {
                        sUVPlus.x = sUKnots[i + 1] - sUKnots[i];
                    }
                    if (j == 0)
                    {
                        bVMinus = false;
                    }
                    else
                    {
                        sUVMinus.y = sVKnots[j] - sVKnots[j - 1];
                    }
                    if (j == iVSize - 1)
                    {
                        bVPlus = false;
                    }
                    else
                    {
                        sUVPlus.y = sVKnots[j + 1] - sVKnots[j];
                    }
                    FillBezierPoints(i * iDeg, j * iDeg, bUMinus, bUPlus, bVMinus, bVPlus, rPointData[i][j], sUVMinus, sUVPlus, hermiteVectors);
                }
            }

            // Uniform knots replace the real ones only after every control point is filled. The
            // span widths above still come from the given parameters.
            if (bUseGivenKnotVector == false)
            {
                for (int i = 0; i < iUSize; i++)
                {
                    sUKnots[i] = i * 1.0;
                }
                for (int j = 0; j < iVSize; j++)
                {
                    sVKnots[j] = j * 1.0;
                }
            }

            IwBSplineSurface.CreateCanonical(iDeg, iDeg, hermiteVectors, sUMults, sVMults,
                            sUKnots, sVKnots, IwKnotType.PiecewiseBezierKnots, //sUKnots, sVKnots are preserved.
            null, null, out rpNewSurface, true);
        }

        /// <summary>
        /// rPointData must arrive empty, because the four normalized corners are placed into rows 0
        /// and 1. Each stacked edge failing TestSegment adds a whole row or column at its midpoint,
        /// so the grid stays rectangular for CreateSurfaceUsingHermite. The test receives the
        /// fractions 0.5, 0.25 and 0.75.
        /// </summary>
        public static void ApproximateSurfaceWithPoints(
        IwSurface pSurf,
        double d3DTolerance,
        List<List<IwSurfacePointData>> rPointData)
        {
            List<double> sCriticalTs = [0.5, 0.25, 0.75];
            IwExtent2d sNUVD = pSurf.NaturalUVDomain; IwVector2d sNUVMin = sNUVD.Min;
            // The domain extent converts midpoints in natural UV back into the normalized values
            // GenerateSurfacePointData takes.
            IwVector3d sLenghtOfNDomainD = (IwVector3d)(sNUVD.Max - sNUVMin);

            List<IwSurfacePointData> uDataAtBorder0 = [];
            List<IwSurfacePointData> uDataAtBorder1 = [];
            rPointData.Add(uDataAtBorder0);
            rPointData.Add(uDataAtBorder1);
            rPointData[0].Add(GenerateSurfacePointData(new IwVector2d(0, 0), pSurf));
            rPointData[0].Add(GenerateSurfacePointData(new IwVector2d(0, 1), pSurf));
            rPointData[1].Add(GenerateSurfacePointData(new IwVector2d(1, 0), pSurf));
            rPointData[1].Add(GenerateSurfacePointData(new IwVector2d(1, 1), pSurf));

            //create empty stack of Index-Pair.
            Stack<IwSegmentOnStack> iPStack = new();

            //at the beginning we have only one segment in u and one in v
            iPStack.Push(new IwSegmentOnStack(0, 0, IwSrfParamType.UDirection));//segment between the points with Index [0, 0] and [1, 0].
            iPStack.Push(new IwSegmentOnStack(0, 1, IwSrfParamType.UDirection));

            iPStack.Push(new IwSegmentOnStack(0, 0, IwSrfParamType.VDirection));//segment between the points with Index [0, 0] and [0, 1].
            iPStack.Push(new IwSegmentOnStack(1, 0, IwSrfParamType.VDirection));

            while (iPStack.Count > 0)
            {
                bool bSegmentOK;
                IwSegmentOnStack topOfPair = iPStack.Pop();
                // A popped edge runs from [iU][iV] to [iU+1][iV] in U, or to [iU][iV+1] in V.
                IwSurfacePointData tailData = rPointData[topOfPair.iUIndex][topOfPair.iVIndex]; IwSurfacePointData tipData;
                if (topOfPair.eParType == IwSrfParamType.UDirection)
                {
                    tipData = rPointData[topOfPair.iUIndex + 1][topOfPair.iVIndex];
                }
                else
                {
                    tipData = rPointData[topOfPair.iUIndex][topOfPair.iVIndex + 1];
                }

                TestSegment(topOfPair.eParType, tailData, tipData, pSurf, d3DTolerance, sCriticalTs, out bSegmentOK);

                //close the gap in u direction.
                if (!bSegmentOK && topOfPair.eParType == IwSrfParamType.UDirection)
                {
                    List<IwSurfacePointData> newRang = [];
                    // Inserting a row moves every later row up by one. Queued edges are renumbered
                    // before any new edge is pushed, since the new edges already use the new
                    // numbering.
                    rPointData.Insert(topOfPair.iUIndex + 1, newRang);
                    ShiftQueuedSegments(iPStack, true, topOfPair.iUIndex + 1);
                    for (int j = 0; j < rPointData[0].Count; j++)
                    {
                        IwVector2d sUVJ = rPointData[topOfPair.iUIndex][j].m_vUV;
                        IwVector2d sUVJPlusTwo = rPointData[topOfPair.iUIndex + 2][j].m_vUV;

                        // The midpoint lies between row iU and the old next row, now at iU+2, and
                        // is normalized. In a u domain of [2,6] with neighbours at 2 and 6, the
                        // midpoint 4 becomes 0.5.
                        IwSurfacePointData newPoint = GenerateSurfacePointData(new IwVector2d((0.5 * (sUVJPlusTwo.x + sUVJ.x) - sNUVMin.x) / sLenghtOfNDomainD.x,
                            (0.5 * (sUVJPlusTwo.y + sUVJ.y) - sNUVMin.y) / sLenghtOfNDomainD.y), pSurf);

                        rPointData[topOfPair.iUIndex + 1].Add(newPoint);

                        //add segment u.
                        iPStack.Push(new IwSegmentOnStack(topOfPair.iUIndex + 1, j, IwSrfParamType.UDirection));

                        // Each new sample adds the U edge to the old next row and, from column 1
                        // on, the V edge to its neighbour in the new row. The failed edge, now
                        // covering only its first half, is pushed last and so is retested next.
                        if (j > 0)
                        {
                            iPStack.Push(new IwSegmentOnStack(topOfPair.iUIndex + 1, j - 1, IwSrfParamType.VDirection));
                        }
                    }
                    //current segment in u
                    iPStack.Push(new IwSegmentOnStack(topOfPair.iUIndex, topOfPair.iVIndex, IwSrfParamType.UDirection));
                }
                if (!bSegmentOK && topOfPair.eParType == IwSrfParamType.VDirection)
                {
                    // Columns mirror rows: queued v indices are shifted first, and the midpoint is
                    // read before each row's insert, so index iV+1 still holds the old next
                    // sample.
                    ShiftQueuedSegments(iPStack, false, topOfPair.iVIndex + 1);
                    for (int i = 0; i < rPointData.Count; i++)
                    {
                        IwVector2d sUVI = rPointData[i][topOfPair.iVIndex].m_vUV;
                        IwVector2d sUVIPlusTwo = rPointData[i][topOfPair.iVIndex + 1].m_vUV;

                        IwSurfacePointData sN0P1 = GenerateSurfacePointData(new IwVector2d((0.5 * (sUVIPlusTwo.x + sUVI.x) - sNUVMin.x) / sLenghtOfNDomainD.x,
                            (0.5 * (sUVIPlusTwo.y + sUVI.y) - sNUVMin.y) / sLenghtOfNDomainD.y), pSurf);

                        rPointData[i].Insert(topOfPair.iVIndex + 1, sN0P1);

                        //add segment v.
                        iPStack.Push(new IwSegmentOnStack(i, topOfPair.iVIndex + 1, IwSrfParamType.VDirection));

                        if (i > 0)
                        {
                            // Links the new sample to the one just inserted in row i-1, keeping
                            // the new column fully connected in u.
                            iPStack.Push(new IwSegmentOnStack(i - 1, topOfPair.iVIndex + 1, IwSrfParamType.UDirection));
                        }
                    }
                    //current segment in v
                    iPStack.Push(new IwSegmentOnStack(topOfPair.iUIndex, topOfPair.iVIndex, IwSrfParamType.VDirection));
                }
            }//end of while.
        }

        /// <summary>
        /// Stack.ToArray lists items from top to bottom, so pushing them back in reverse keeps the
        /// pop order. Every index at or beyond iFromIndex rises by one: after a row inserted at 2,
        /// a queued U edge at row 3 becomes row 4 and one at row 1 stays.
        /// </summary>
        private static void ShiftQueuedSegments(Stack<IwSegmentOnStack> iPStack, bool bUIndex, int iFromIndex)
        {
            IwSegmentOnStack[] aSegments = iPStack.ToArray();
            iPStack.Clear();
            for (int k = aSegments.Length - 1; k >= 0; k--)
            {
                IwSegmentOnStack s = aSegments[k];
                int iU = s.iUIndex, iV = s.iVIndex;
                if (bUIndex && iU >= iFromIndex)
                {
                    iU++;
                }
                if (!bUIndex && iV >= iFromIndex)
                {
                    iV++;
                }
                iPStack.Push(new IwSegmentOnStack(iU, iV, s.eParType));
            }
        }

        /*! Generiert \a IwSurfacePointData aus den Eingabedaten.
            \param sNormUV ist ein IwVector2d, der den normalisierten UV-Werte (zwischen 0 und 1) der 3D-Punkte auswerten.
            \param pSurf ist die Referenz der Fläche.
            \return Ergibt die \ref IwSurfacePointData.
        */
        public static IwSurfacePointData GenerateSurfacePointData(IwVector2d sNormUV, IwSurface pSurf)
        {
            IwSurfacePointData pt6D = new();

            IwExtent2d sNUVD = pSurf.NaturalUVDomain;

            // The stored UV is the natural-domain value, not the normalized input.
            IwVector2d vUV = sNUVD.Evaluate(sNormUV.x, sNormUV.y);
            pt6D.m_vUV = vUV;

            // One derivative per direction fills a 2x2 table: [0,0] the position, [1,0] d/du,
            // [0,1] d/dv and [1,1] the mixed derivative.
            Span<IwVector3d> uvs = stackalloc IwVector3d[4];
            Span2d<IwVector3d> sHsnd = new(uvs, 2, 2);
            pSurf.Evaluate(vUV, 1, 1, true, true, false, sHsnd);
            pt6D.m_vP = sHsnd[0, 0];
            pt6D.m_vDU = sHsnd[1, 0];
            pt6D.m_vDV = sHsnd[0, 1];
            pt6D.m_vDUV = sHsnd[1, 1];

            return pt6D;
        }
    }
}
