/*
 * Declares the contract a surface sampler implements: evaluating samples into an
 * IwSurfaceSampleGrid, testing grid segments, and reporting size, domain and knots. It also offers
 * a static helper. The helper takes the four samples at the corners of one grid cell and rebuilds
 * that cell as a B-spline patch by Hermite construction, so each patch uses the positions and
 * derivatives the sampler stored.
 */
namespace Teltazo.SolidsSharp.Construction
{
    using Core;
    using Obtevia.Utils;
    using Surface;
    using System.Collections.Generic;



    /// <summary>
    /// Identifies one grid segment by the grid indices of its start sample and the parameter
    /// direction it runs in.
    /// </summary>
    struct IwSegmentOnStack
    {
        public int iUIndex;
        public int iVIndex;
        public IwSrfParamType eParType;

        public IwSegmentOnStack(int iUInd, int iVInd, IwSrfParamType ePrmTyp)
        {
            iUIndex = iUInd; iVIndex = iVInd; eParType = ePrmTyp;
        }
    };



    public abstract partial class IwSurfSampler
    {
        /// <summary>
        /// Returns null instead of a patch when the cell's start lies outside the grid. The U index
        /// is bounded by m_iNumVLines and the V index by m_iNumULines, each minus two so that the
        /// +1 neighbours exist. For example, with 5 V lines iUFirstIndex may be 0 to 3.
        /// </summary>
        public static IwSurface GetHermitePatch(
   int iUFirstIndex,
                   int iVFirstIndex,
                   IwSurfaceSampleGrid sGrid
               )
        {
            if (iUFirstIndex < 0 || iVFirstIndex < 0) return null;
            if (iUFirstIndex > sGrid.m_iNumVLines - 2 ||
                iVFirstIndex > sGrid.m_iNumULines - 2) return null;
            IwSurfacePointData pt00, pt10, pt01, pt11;
            pt00 = sGrid.GetPointSample(iUFirstIndex, iVFirstIndex);
            pt10 = sGrid.GetPointSample(iUFirstIndex + 1, iVFirstIndex);
            pt01 = sGrid.GetPointSample(iUFirstIndex, iVFirstIndex + 1);
            pt11 = sGrid.GetPointSample(iUFirstIndex + 1, iVFirstIndex + 1);

            // The corners are arranged as aPoints[u][v]. The first list holds the two samples at
            // iUFirstIndex, the second the two at iUFirstIndex + 1, and each list is ordered by
            // increasing V.
            List<List<IwSurfacePointData>> aPoints = new List<List<IwSurfacePointData>>
        {
            new List<IwSurfacePointData>(),
        };
            aPoints[0].Add(pt00);
            aPoints[0].Add(pt01);
            aPoints.Add(new List<IwSurfacePointData>());
            aPoints[1].Add(pt10);
            aPoints[1].Add(pt11);


            IwSurfaceReconstructor.CreateSurfaceUsingHermite(aPoints, true, out IwBSplineSurface pSurf);

            return pSurf;
        }

        /// <summary>
        /// Implementations take the parameter pair in normalized form and fill every field of
        /// sPointData they support.
        /// </summary>
        public abstract void EvaluateSample(
            IwVector2d sNormUV,			// in
                    out IwSurfacePointData sPointData,	// out
            IwSurfaceSampleGrid sGrid,		// in
            int iUIndex, int iVIndex
        );

        // if it passes segment is true
        // else there were problems (sP1 and sP2 % sUVSpace can not be zero)
        public abstract void TestSegment(
            IwSrfParamType eIsolineType,
            ref IwSurfacePointData sP1, ref IwSurfacePointData sP2,
            IwSurfaceSampleGrid sSampleGrid,
            int iP1UIndex, int iP1VIndex,
            List<double> aTestParams, out bool bPassSegment
            );

        public abstract void ApproxUVSize(out IwVector2d sUVSize);
        public abstract IwExtent2d GetNaturalDomain();

        public abstract void GetKnots(IwSrfParamType eDir, List<double> sKnots);
        public abstract void DrawSurf();

    }

}
