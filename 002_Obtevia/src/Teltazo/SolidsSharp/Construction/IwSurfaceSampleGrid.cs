/*
 * Builds an adaptive grid of surface samples over normalized UV and can turn it into a B-spline
 * surface. Rows of m_aPointData follow the u values in m_aUDivParams, and columns follow the v
 * values in m_aVDivParams. Inserting an isoline adds one parameter and evaluates a whole new row
 * or column through the sampler. ApproximateWithPoints alternates u and v passes: the sampler
 * tests each pair of neighbouring samples, and a failed segment is split at its midpoint, until a
 * pass finds no untested line or the sample cap is reached. The seeding methods insert at fixed
 * indices, so they keep parameters sorted only on a grid that still holds just its boundary lines.
 */
using System;
using System.Collections.Generic;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwSurfaceSampleGrid
    {
        /// <summary>
        /// Number of u-direction isolines, which equals the entry count of m_aVDivParams and the
        /// length of every row.
        /// </summary>
        public int m_iNumULines;
        /// <summary>
        /// Number of v-direction isolines, which equals the entry count of m_aUDivParams and the
        /// number of rows.
        /// </summary>
        public int m_iNumVLines;

        /// <summary>
        /// Indexed as [u index][v index]; each inner list is one row at a fixed u value.
        /// </summary>
        private List<List<IwSurfacePointData>> m_aPointData = new List<List<IwSurfacePointData>>();
        /// <summary>
        /// Normalized u values of the rows, kept in ascending order; Init adds 0.0 and 1.0.
        /// </summary>
        private List<double> m_aUDivParams = new List<double>();
        private List<double> m_aVDivParams = new List<double>();
        /// <summary>
        /// Parallel to the parameter lists. An entry turns true once TestIsolineSample finishes
        /// that line without meeting a segment that is too small.
        /// </summary>
        private List<bool> m_aUDivTested = new List<bool>();
        private List<bool> m_aVDivTested = new List<bool>();

        /// <summary>
        /// Smallest normalized segment length worth testing; x applies to u-direction lines and y
        /// to v-direction lines.
        /// </summary>
        private IwVector2d m_dMinIntervalSize;
        /// <summary>
        /// Cap on m_iNumULines * m_iNumVLines; refinement stops once the product reaches it.
        /// </summary>
        private int m_iSamplePointLimit;
        private IwSurfSampler m_rSurfSamp;
        private bool m_bAutoDraw;
        /// <summary>
        /// Passed to every TestSegment call; ApproximateWithPoints fills it with 0.5, 0.25 and
        /// 0.75.
        /// </summary>
        private List<double> m_aTestParams = new List<double>();

        public IwSurfaceSampleGrid(IwSurfSampler rSurfaceSampler)
        {
            m_rSurfSamp = rSurfaceSampler;
            Init();
        }

        /// <summary>
        /// Wraps the surface in the default sampler, the only sampler type that
        /// ApproximateWithPoints(double) accepts.
        /// </summary>
        public IwSurfaceSampleGrid(IwSurface pSurface)
        {
            m_rSurfSamp = new IwDefSurfSampler(pSurface, 0.0);
            Init();
        }

        /// <summary>
        /// Seeds the four corner samples. Both u-direction inserts run while there are no rows yet,
        /// so they only record v values 0 and 1. Each v-direction insert then evaluates a row of
        /// two samples, which gives a 2 by 2 grid.
        /// </summary>
        protected void Init()
        {
            m_iNumULines = 0;
            m_iNumVLines = 0;
            m_iSamplePointLimit = 25000;
            m_bAutoDraw = false;
            InsertIsolineSample(IwSrfParamType.UDirection, 0.0, 0);
            InsertIsolineSample(IwSrfParamType.UDirection, 1.0, 1);
            InsertIsolineSample(IwSrfParamType.VDirection, 0.0, 0);
            InsertIsolineSample(IwSrfParamType.VDirection, 1.0, 1);
        }

        /// <summary>
        /// ApproximateWithPoints overwrites this value, so it only matters for direct
        /// TestIsolineSample calls.
        /// </summary>
        public void SetMinIntervalSize(IwVector2d dMinIntervalSize)
        {
            m_dMinIntervalSize = dMinIntervalSize;
        }

        /// <summary>
        /// Adds evenly spaced u values through iUSubdivs and v values through iVSubdivs. For
        /// iUSubdivs = 3 the spacing is 0.25, and u becomes 0, 0.25, 0.5, 0.75, 1. The insert index
        /// iLoop + 1 keeps the list ordered only while just the two boundary values exist.
        /// </summary>
        public void UniformSubdivide(int iUSubdivs, int iVSubdivs)
        {
            if (iUSubdivs > 0)
            {
                double dSpacing = 1.0 / (iUSubdivs + 1);
                for (int iLoop = 0; iLoop < iUSubdivs; iLoop++)
                {
                    InsertIsolineSample(IwSrfParamType.VDirection, (iLoop + 1) * dSpacing, (iLoop + 1));
                }
            }
            if (iVSubdivs > 0)
            {
                double dSpacing = 1.0 / (iVSubdivs + 1);
                for (int iLoop = 0; iLoop < iVSubdivs; iLoop++)
                {
                    InsertIsolineSample(IwSrfParamType.UDirection, (iLoop + 1) * dSpacing, (iLoop + 1));
                }
            }
        }

        public IwSurfacePointData GetPointSample(int iUIndex, int iVIndex)
        {
            return m_aPointData[iUIndex][iVIndex];
        }

        /// <summary>
        /// Builds the UV from the two stored normalized parameters and lets the sampler evaluate
        /// it, also passing the grid and the indices. The result is returned and is not stored.
        /// </summary>
        public IwSurfacePointData EvaluatePointSample(int iUIndex, int iVIndex)
        {
            IwVector2d vUV = new IwVector2d();
            vUV.x = m_aUDivParams[iUIndex];
            vUV.y = m_aVDivParams[iVIndex];

            IwSurfacePointData sPointData;
            m_rSurfSamp.EvaluateSample(vUV, out sPointData, this, iUIndex, iVIndex);
            return sPointData;
        }

        public void SetPointSample(int iUIndex, int iVIndex, IwSurfacePointData sPointData)
        {
            m_aPointData[iUIndex][iVIndex] = sPointData;
        }

        /// <summary>
        /// Returns false if the counts disagree with the parameter lists, the tested lists or the
        /// row shape. It also returns false if the stored m_vUV falls in x from one row to the
        /// next, or falls in y along a row.
        /// </summary>
        public bool ValidateData()
        {
            if (m_iNumULines < 0) return false;
            if (m_iNumVLines < 0) return false;
            if (m_iNumULines != m_aVDivParams.Count) return false;
            if (m_iNumVLines != m_aUDivParams.Count) return false;
            if (m_iNumULines != m_aVDivTested.Count) return false;
            if (m_iNumVLines != m_aUDivTested.Count) return false;

            IwVector2d vU1, vU2, vV2;
            for (int iLoop = 0; iLoop < m_iNumVLines; iLoop++)
            {
                if (m_iNumULines != m_aPointData[iLoop].Count) return false;
            }
            if (m_iNumVLines != m_aPointData.Count) return false;
            for (int iLoop = 0; iLoop < m_iNumVLines; iLoop++)
            {
                for (int jLoop = 0; jLoop < m_iNumULines; jLoop++)
                {
                    vU1 = GetPointSample(iLoop, jLoop).m_vUV;
                    if (iLoop != (m_iNumVLines - 1))
                    {
                        vU2 = GetPointSample(iLoop + 1, jLoop).m_vUV;
                        if (vU1.x > vU2.x) return false;
                    }
                    if (jLoop != (m_iNumULines - 1))
                    {
                        vV2 = GetPointSample(iLoop, jLoop + 1).m_vUV;
                        if (vU1.y > vV2.y) return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Inserts dParam at iArrayIndex and evaluates one sample where the new line crosses each
        /// existing line. A u-direction isoline keeps v fixed, so it adds a column with one sample
        /// per row. A v-direction isoline adds a row of m_iNumULines samples. The caller picks
        /// iArrayIndex so the parameter list stays ascending.
        /// </summary>
        public void InsertIsolineSample(IwSrfParamType eIsolineType, double dParam, int iArrayIndex)
        {
            int iUIncrement = 1;
            int iUStart = 0;
            int iVStart = iArrayIndex;
            int iVIncrement = 0;
            int iArrayLength = m_iNumVLines;

            if (eIsolineType == IwSrfParamType.UDirection)
            {
                m_aVDivParams.Insert(iArrayIndex, dParam);
                m_aVDivTested.Insert(iArrayIndex, false);
            }
            else if (eIsolineType == IwSrfParamType.VDirection)
            {
                m_aUDivParams.Insert(iArrayIndex, dParam);
                m_aUDivTested.Insert(iArrayIndex, false);
                iUIncrement = 0;
                iVIncrement = 1;
                iUStart = iArrayIndex;
                iVStart = 0;
                iArrayLength = m_iNumULines;
            }
            else
            {
                // Any other parameter type asserts and leaves the grid unchanged.
                IwAssert.Fails();
                return;
            }

            // Samples are evaluated before the storage is widened. EvaluatePointSample reads only
            // the parameter lists, which already hold the new value at iArrayIndex.
            IwSurfacePointData[] aPointData = new IwSurfacePointData[iArrayLength];
            for (int iLoop = 0; iLoop < iArrayLength; iLoop++)
            {
                aPointData[iLoop] = EvaluatePointSample(iUStart + (iLoop * iUIncrement), iVStart + (iLoop * iVIncrement));
            }

            if (eIsolineType == IwSrfParamType.UDirection)
            {
                // Placeholders keep every row the same length until the loop below overwrites
                // them.
                IwSurfacePointData sParamData = default(IwSurfacePointData);
                for (int iLoop = 0; iLoop < m_iNumVLines; iLoop++)
                {
                    m_aPointData[iLoop].Insert(iArrayIndex, sParamData);
                }
            }
            else
            {
                List<IwSurfacePointData> aUParamData = new List<IwSurfacePointData>();
                // The new row is pre-sized so that SetPointSample can index into it.
                ArrayListUtils.SetSize<IwSurfacePointData>(aUParamData, m_iNumULines);
                m_aPointData.Insert(iArrayIndex, aUParamData);
            }

            for (int iLoop = 0; iLoop < iArrayLength; iLoop++)
            {
                SetPointSample(iUStart + (iLoop * iUIncrement), iVStart + (iLoop * iVIncrement), aPointData[iLoop]);
            }

            if (eIsolineType == IwSrfParamType.UDirection)
            {
                m_iNumULines++;
            }
            else
            {
                m_iNumVLines++;
            }
        }

        /// <summary>
        /// Walks one isoline and refines it. On a u-direction line the row index advances along
        /// column iArrayIndex; on a v-direction line the column index advances along row
        /// iArrayIndex. Each neighbouring pair is either accepted or split by a crossing isoline at
        /// its midpoint.
        /// </summary>
        public void TestIsolineSample(IwSrfParamType eIsolineType, int iArrayIndex)
        {
            int iUStart = 0;
            int iVStart = iArrayIndex;
            int iUIncrement = 1;
            int iVIncrement = 0;
            IwSrfParamType oppType = IwSrfParamType.VDirection;

            if (eIsolineType == IwSrfParamType.VDirection)
            {
                iUStart = iArrayIndex;
                iVStart = 0;
                iUIncrement = 0;
                iVIncrement = 1;
                oppType = IwSrfParamType.UDirection;
            }

            int iLoop = 0;
            bool bDone = false;
            bool bTooSmall = false;
            while (!bDone)
            {
                // Refinement stops quietly once the grid reaches the sample cap.
                if ((m_iNumULines * m_iNumVLines) >= m_iSamplePointLimit)
                {
                    break;
                }

                IwSurfacePointData sData1 = GetPointSample(iUStart + (iLoop * iUIncrement), iVStart + (iLoop * iVIncrement));
                IwSurfacePointData sData2 = GetPointSample(iUStart + ((iLoop + 1) * iUIncrement), iVStart + ((iLoop + 1) * iVIncrement));

                IwVector2d vCurrSize = (NormalizeUV(sData2.m_vUV) - NormalizeUV(sData1.m_vUV));
                bool bTest;
                // A segment shorter than the minimum is accepted without a test. It still keeps
                // the whole line marked untested, so a later pass with a halved minimum revisits
                // it.
                if (((eIsolineType == IwSrfParamType.UDirection) && (vCurrSize.Length() < m_dMinIntervalSize.x)) ||
                    ((eIsolineType == IwSrfParamType.VDirection) && (vCurrSize.Length() < m_dMinIntervalSize.y)))
                {
                    bTest = true;
                    bTooSmall = true;
                }
                else
                {
                    // sData1 and sData2 are passed by ref, so the midpoint below uses whatever
                    // values TestSegment leaves in them.
                    m_rSurfSamp.TestSegment(
                        eIsolineType,
                        ref sData1,
                        ref sData2,
                        this,
                        iUStart + (iLoop * iUIncrement),
                        iVStart + (iLoop * iVIncrement),
                        m_aTestParams,
                        out bTest);
                }
                if (bTest)
                {
                    iLoop++;
                }
                else
                {
                    // Only the coordinate that varies along this line is kept. For example, if
                    // samples at normalized u 0.25 and 0.5 fail on a u-direction line, u 0.375 is
                    // inserted as a new row at index iLoop + 1.
                    IwVector2d vUV = 0.5 * (sData2.m_vUV + sData1.m_vUV);
                    IwVector2d vNormUV = NormalizeUV(vUV);
                    double dParam = vNormUV.x;
                    if (eIsolineType == IwSrfParamType.VDirection)
                    {
                        dParam = vNormUV.y;
                    }
                    // iLoop stays put, so the next pass tests the first half of the split segment
                    // against the new midpoint sample.
                    InsertIsolineSample(oppType, dParam, iLoop + 1);
                    if (m_bAutoDraw)
                    {
                        DrawDataGrid();
                        m_rSurfSamp.DrawSurf();
                    }
                }

                // The end is re-read on every pass because each split lengthens this line by one
                // sample.
                int iMaxLoop = m_iNumVLines;
                if (eIsolineType == IwSrfParamType.VDirection)
                {
                    iMaxLoop = m_iNumULines;
                }
                if (iLoop >= iMaxLoop - 1)
                {
                    bDone = true;
                }
            }

            if (!bTooSmall)
            {
                if (eIsolineType == IwSrfParamType.UDirection)
                {
                    m_aVDivTested[iArrayIndex] = true;
                }
                else
                {
                    m_aUDivTested[iArrayIndex] = true;
                }
            }
        }

        /// <summary>
        /// Sets the tolerance on the default sampler and then refines. Any other sampler asserts
        /// and returns without refining.
        /// </summary>
        public void ApproximateWithPoints(double d3DTol)
        {
            IwAssert.IsTrue(m_rSurfSamp is IwDefSurfSampler);
            if (!(m_rSurfSamp is IwDefSurfSampler)) return;
            (m_rSurfSamp as IwDefSurfSampler).m_d3DTolerance = d3DTol;
            ApproximateWithPoints();
        }

        public void ApproximateWithPoints()
        {
            m_aTestParams.Clear();
            m_aTestParams.Add(0.5);
            m_aTestParams.Add(0.25);
            m_aTestParams.Add(0.75);

            if (m_bAutoDraw)
            {
                DrawDataGrid();
                m_rSurfSamp.DrawSurf();
            }

            IwSrfParamType eCurrDir = IwSrfParamType.UDirection;
            bool bContinue = false;
            double dDivisions = 4.0;

            IwVector2d vSize;
            // If Unitize throws on the size vector, the method asserts and returns before touching
            // the grid.
            m_rSurfSamp.ApproxUVSize(out vSize);
            try
            {
                vSize.Unitize();
            }
            catch
            {
                IwAssert.Fails();
                return;
            }

            vSize.Unitize();
            // The minimum is the reciprocal of four times each unit component. A unit size of
            // (0.6, 0.8) gives about 0.417 in u and 0.3125 in v.
            m_dMinIntervalSize.x = 1.0 / (dDivisions * vSize.x);
            m_dMinIntervalSize.y = 1.0 / (dDivisions * vSize.y);

            List<bool> aTestedArray = new List<bool>();
            List<int> aTestLocations = new List<int>();
            // Each pass collects the untested indices first. Testing lines of one direction only
            // inserts lines of the other direction, so these indices stay valid for the whole
            // pass.
            while (true)
            {
                if (eCurrDir == IwSrfParamType.VDirection)
                {
                    // aTestedArray refers to the live list, not to a copy.
                    aTestedArray = m_aUDivTested;
                }
                else
                {
                    aTestedArray = m_aVDivTested;
                }

                aTestLocations.Clear();
                for (int iLoop = 0; iLoop < aTestedArray.Count; iLoop++)
                {
                    if (aTestedArray[iLoop] == false) aTestLocations.Add(iLoop);
                }

                // The first pass always runs. After that, an empty list for the current direction
                // ends refinement, even if the other direction still has untested lines.
                if ((aTestLocations.Count < 1) && (bContinue == true)) break;

                // Reaching the cap asserts and abandons refinement, leaving the grid as it stands.
                if ((m_iNumULines * m_iNumVLines) >= m_iSamplePointLimit)
                {
                    IwAssert.Fails();
                    return;
                }

                for (int iLoop = 0; iLoop < aTestLocations.Count; iLoop++)
                {
                    TestIsolineSample(eCurrDir, aTestLocations[iLoop]);
                    if (m_bAutoDraw)
                    {
                        DrawDataGrid();
                        m_rSurfSamp.DrawSurf();
                    }
                }

                if (eCurrDir == IwSrfParamType.VDirection)
                {
                    // After each full u-then-v round the minimum halves, so segments that were
                    // skipped as too small get tested.
                    m_dMinIntervalSize *= 0.5;
                }

                bContinue = true;

                if (eCurrDir == IwSrfParamType.VDirection)
                {
                    eCurrDir = IwSrfParamType.UDirection;
                }
                else
                {
                    eCurrDir = IwSrfParamType.VDirection;
                }
            }

        }

        /// <summary>
        /// Hands the whole row-by-column point grid to Hermite reconstruction, which produces the
        /// output surface.
        /// </summary>
        public void GetBezierSurface(out IwBSplineSurface pSurf)
        {
            IwSurfaceReconstructor.CreateSurfaceUsingHermite(m_aPointData, true, out pSurf);
        }

        /// <summary>
        /// Skips the first and last knot of each list and normalizes the rest. U knots become new
        /// rows and V knots new columns, each inserted at index iLoop. For example, u knots 0, 2, 4
        /// over the domain [0, 4] insert u 0.5 at index 1.
        /// </summary>
        public void OriginalKnotsSubdivide()
        {
            List<double> aUKnots = new List<double>();
            List<double> aVKnots = new List<double>();
            m_rSurfSamp.GetKnots(IwSrfParamType.UDirection, aUKnots);
            m_rSurfSamp.GetKnots(IwSrfParamType.VDirection, aVKnots);
            for (int iLoop = 1; iLoop < aUKnots.Count - 1; iLoop++)
            {
                double dParam = NormalizeUV(new IwVector2d(aUKnots[iLoop], 0.0)).x;
                InsertIsolineSample(IwSrfParamType.VDirection, dParam, iLoop);
            }

            for (int iLoop = 1; iLoop < aVKnots.Count - 1; iLoop++)
            {
                double dParam = NormalizeUV(new IwVector2d(0.0, aVKnots[iLoop])).y;
                InsertIsolineSample(IwSrfParamType.UDirection, dParam, iLoop);
            }
        }

        /// <summary>
        /// Same seeding as OriginalKnotsSubdivide, but it reads the caller's lists and does not
        /// change them.
        /// </summary>
        public void ManualSubdivide(List<double> initialKnotsU, List<double> initialKnotsV)
        {
            List<double> aUKnots = initialKnotsU;
            List<double> aVKnots = initialKnotsV;
            for (int iLoop = 1; iLoop < aUKnots.Count - 1; iLoop++)
            {
                double dParam = NormalizeUV(new IwVector2d(aUKnots[iLoop], 0.0)).x;
                InsertIsolineSample(IwSrfParamType.VDirection, dParam, iLoop);
            }

            for (int iLoop = 1; iLoop < aVKnots.Count - 1; iLoop++)
            {
                double dParam = NormalizeUV(new IwVector2d(0.0, aVKnots[iLoop])).y;
                InsertIsolineSample(IwSrfParamType.UDirection, dParam, iLoop);
            }
        }

        /// <summary>
        /// Maps each component from the sampler's natural domain to a 0-to-1 range. With u in [2,
        /// 6], u = 3 maps to 0.25; values outside the domain map outside that range.
        /// </summary>
        public IwVector2d NormalizeUV(IwVector2d sUV)
        {
            IwExtent2d sSurfDomain = m_rSurfSamp.GetNaturalDomain();

            IwVector2d vMin = sSurfDomain.Min;
            IwVector2d vDiff = (sSurfDomain.Max - vMin);

            IwVector2d vResult = new IwVector2d();
            vResult.x = (sUV.x - vMin.x) / vDiff.x;
            vResult.y = (sUV.y - vMin.y) / vDiff.y;

            return vResult;
        }
    }
}
