/*
 * Builds B-spline approximations of an offset surface in two ways. Both judge accuracy by
 * comparing the distance between the base surface and the approximation, taken at the same
 * parameters, with the absolute offset distance. CreateFilletSurfaceOffset skins cross-section
 * curves placed along a rail direction. Each pass it adds sections at the midpoints of spans that
 * fail a sampled distance test or are over twice as long as a neighbour, then rebuilds the skin.
 * CreateOffsetWithPolygon splits a cubic copy of the base into Bezier patches by knot insertion
 * and overwrites each patch with a cubic Bezier fit of the offset. It then splits knot spans where
 * samples fail.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Construction
{

    /// <summary>
    /// One surface sample: the point, its U and V derivatives, the mixed derivative and the
    /// parameter pair it was taken at. m_twistComputed says whether m_vDUV was filled.
    /// </summary>
    public struct IwSurfacePointData
    {
        public IwVector3d m_vP;
        public IwVector3d m_vDU;
        public IwVector3d m_vDV;
        public IwVector3d m_vDUV;
        public IwVector2d m_vUV;

        /// <summary>
        /// Any direction other than UDirection selects the V derivative, here and in the two
        /// members below.
        /// </summary>
        public IwVector3d GetVectorInDirection(IwSrfParamType direction)
        {
            return direction == IwSrfParamType.UDirection ? m_vDU : m_vDV;
        }

        public IwVector3d GetVectorInOtherDirection(IwSrfParamType direction)
        {
            return direction == IwSrfParamType.UDirection ? m_vDV : m_vDU;
        }

        public void SetVectorInDirection(IwSrfParamType direction, IwVector3d vectorToSet)
        {
            if (direction == IwSrfParamType.UDirection)
                m_vDU = vectorToSet;
            else
                m_vDV = vectorToSet;
        }

        public bool m_twistComputed;

        /// <summary>
        /// Draws the point and both first derivatives anchored at it; the mixed derivative is not
        /// drawn.
        /// </summary>
        public void Draw()
        {
            m_vP.Draw();
            m_vDU.Draw(m_vP);
            m_vDV.Draw(m_vP);
        }

    }

    public partial class IwSurfaceOffsetter
    {

        #region Member Variables
        /// <summary>
        /// The offset surface both methods read. It is set by the constructor and asserted non-null
        /// at the start of each method.
        /// </summary>
        IwOffsetSurface m_cpImpOffsetSurface;
        #endregion

        #region Constructors/Destructors
        public IwSurfaceOffsetter(IwOffsetSurface cpImpOffsetSurface)
        {
            m_cpImpOffsetSurface = cpImpOffsetSurface;
        }
        #endregion

        #region Operations

        /// <summary>
        /// Each normal return adds exactly one skinned surface to rOffsetSurfaces.
        /// lFilletCrossSection selects the section shape: 2 gives a straight line, 0 and 1 a
        /// circular arc, and any other value the exact isoparametric curve.
        /// </summary>
        public void CreateFilletSurfaceOffset(
            double dApproximationTolerance,
            int lFilletCrossSection,
            int lFillsetSolverType,
            IwSrfParamType eFilletRailDirection,
            int lSubdivisionLevel,
            List<IwSurface> rOffsetSurfaces)
        {
            IwAssert.NotNull(m_cpImpOffsetSurface);

            rOffsetSurfaces.Clear();


            IwExtent2d sDom = m_cpImpOffsetSurface.NaturalUVDomain;
            IwSrfParamType eSkinSectionDir = eFilletRailDirection;
            IwSurface cpBaseSurf = m_cpImpOffsetSurface.BaseSurface;
            // The sign is dropped so the distance test compares against a non-negative length on
            // either side of the base.
            double dOffDist = Math.Abs(m_cpImpOffsetSurface.OffsetDistance);

            // aKnots, the four point and tangent lists and aCrossSectCrvs run in parallel: entry i
            // of each belongs to the section at rail parameter aKnots[i]. Each pass inserts into
            // all of them at the same index.
            List<double> aKnots = new List<double>();
            List<IwVector3d> aCrossSectCrvPt1 = new List<IwVector3d>();
            List<IwVector3d> aCrossSectCrvPt2 = new List<IwVector3d>();
            List<IwVector3d> aCrossSectCrvTan1 = new List<IwVector3d>();
            List<IwVector3d> aCrossSectCrvTan2 = new List<IwVector3d>();
            List<IwBSplineCurve> aCrossSectCrvs = new List<IwBSplineCurve>();
            List<double> aRefinedRailLocations = new List<double>();

            // The offset surface's knots in the rail direction seed the first set of section
            // positions.
            m_cpImpOffsetSurface.GetKnots(eSkinSectionDir, aRefinedRailLocations);

            // With only the two end knots, points at one and two thirds are added so the first
            // skin has four sections: [0, 1] becomes [0, 1/3, 2/3, 1].
            if (aRefinedRailLocations.Count == 2)
            {
                IwExtent1d skinSectDom = new IwExtent1d(aRefinedRailLocations[0], aRefinedRailLocations[1]);
                aRefinedRailLocations.Insert(1,
                    skinSectDom.Evaluate(1 / 3.0));

                aRefinedRailLocations.Insert(2,
                    skinSectDom.Evaluate(2 / 3.0));
            }
            else if (aRefinedRailLocations.Count == 3)
            {
                // With three knots only the first span gets its midpoint: [0, 0.5, 1] becomes [0,
                // 0.25, 0.5, 1].
                IwExtent1d skinSectDom = new IwExtent1d(
                    aRefinedRailLocations[0], aRefinedRailLocations[1]);
                aRefinedRailLocations.Insert(1,
                    skinSectDom.Evaluate(1 / 2.0));
            }

            // aNumSubSkinCrossSections[i] gives the position in aKnots at which
            // aRefinedRailLocations[i] is inserted. On the first pass every entry is 0, so
            // sections are appended in order.
            List<int> aNumSubSkinCrossSections = new List<int>();
            for (int lSplitIndex = 0; lSplitIndex < aRefinedRailLocations.Count; lSplitIndex++)
            {
                aNumSubSkinCrossSections.Add(0);
            }
            int lRecurseLevel = 0;

            // The two points start at opposite corners of the domain. Each section overwrites only
            // the rail coordinate, which leaves the two ends of the isoline running across the
            // rail direction.
            IwVector2d nodeUV1_base = sDom.Min, nodeUV2_base = sDom.Max;

            bool finalSurface = false;
            while (true)
            {

                int numRefinedLocations = aRefinedRailLocations.Count;
                // The size aKnots reaches after this pass's insertions; for example, 5 existing
                // knots plus 2 queued gives 7.
                int numPointsBeforeThis = aKnots.Count + numRefinedLocations;
                ArrayListUtils.SetDataSize(aKnots, numPointsBeforeThis);
                ArrayListUtils.SetDataSize(aCrossSectCrvs, numPointsBeforeThis);

                // Counts passes. The exit test runs after this increment, so at most
                // lSubdivisionLevel + 1 skins are built, and level 0 returns the first skin.
                ++lRecurseLevel;

                for (int lRefineIndex = 0; lRefineIndex < numRefinedLocations; lRefineIndex++)
                {
                    double refinedParam = aRefinedRailLocations[lRefineIndex];
                    int lLocInCSCrvVec = aNumSubSkinCrossSections[lRefineIndex];
                    // Adding lRefineIndex accounts for sections already inserted earlier in this
                    // pass. With aKnots [0, 0.5, 1], locations [0.25, 0.75] and positions [1, 2],
                    // the first goes to index 1 and the second to 2 + 1 = 3, giving [0, 0.25, 0.5,
                    // 0.75, 1]. This requires the positions in ascending order.
                    int columnIndex = lLocInCSCrvVec + lRefineIndex;

                    if (eSkinSectionDir == IwSrfParamType.UDirection)
                    {
                        nodeUV1_base.x = refinedParam;
                        nodeUV2_base.x = refinedParam;
                    }
                    else
                    {
                        nodeUV1_base.y = refinedParam;
                        nodeUV2_base.y = refinedParam;
                    }


                    IwVector3d crossSectCrvPt1 = new IwVector3d(), crossSectCrvPt2 = new IwVector3d(),
                        crossSectCrvTan1 = new IwVector3d(), crossSectCrvTan2 = new IwVector3d(),
                        crossDirTan1 = new IwVector3d(), crossDirTan2 = new IwVector3d();

                    // The out order is swapped for V. As a result crossSectCrvTan always holds the
                    // derivative along the rail direction, which feeds the rails, and crossDirTan
                    // the derivative across it, which feeds the arc.
                    if (eSkinSectionDir == IwSrfParamType.UDirection)
                    {
                        m_cpImpOffsetSurface.Evaluate1stDerivatives(nodeUV1_base, true, true,
                            out crossSectCrvPt1, out crossSectCrvTan1, out crossDirTan1);
                        m_cpImpOffsetSurface.Evaluate1stDerivatives(nodeUV2_base, true, true,
                            out crossSectCrvPt2, out crossSectCrvTan2, out crossDirTan2);
                    }
                    else
                    {
                        m_cpImpOffsetSurface.Evaluate1stDerivatives(nodeUV1_base, true, true,
                            out crossSectCrvPt1, out crossDirTan1, out crossSectCrvTan1);
                        m_cpImpOffsetSurface.Evaluate1stDerivatives(nodeUV2_base, true, true,
                            out crossSectCrvPt2, out crossDirTan2, out crossSectCrvTan2);
                    }

                    IwBSplineCurve crossSectCrv = null;
                    // Out-of-range selectors take the offset surface's isoline at this rail
                    // parameter, approximated within the tolerance and converted to NURBS.
                    if (lFilletCrossSection < 0 || lFilletCrossSection > 2)
                    {
                        IwCurve pCrossSectCrv;
                        m_cpImpOffsetSurface.CreateIsoParametricCurve(eSkinSectionDir, refinedParam,
                                                                      dApproximationTolerance, out pCrossSectCrv);

                        crossSectCrv = pCrossSectCrv.GetNURBS(true);
                    }
                    else if (lFilletCrossSection == 2)
                    {
                        // Selector 2 joins the two end points with a straight segment.
                        crossSectCrv = (IwCurve.CreateLineSegment(3, true, crossSectCrvPt1, crossSectCrvPt2).GetNURBS(true));
                    }
                    else
                    {
                        IwAxis2Placement locPlac = new IwAxis2Placement(false);
                        double circRad, circStartAng, circAngExtent;
                        double approxFactor = 1;
                        bool circSolution;
                        // Selectors 0 and 1 fit a circle through both end points, tangent to the
                        // across-rail derivatives there, and assert if no circle exists.
                        IwGeometryUtilities.CircleFromPointsTangents(
                            crossSectCrvPt1, crossDirTan1,
                            crossSectCrvPt2, crossDirTan2,
                            approxFactor, out circSolution, ref locPlac,
                            out circRad, out circStartAng, out circAngExtent);
                        if (circSolution == false)
                        {
                            IwAssert.Fails();
                        }

                        crossSectCrv = IwBSplineCurve.CreateCircleSegment(3,
                            locPlac, circRad, circStartAng, circAngExtent, IwNurbCircleParam.Quadric);

                        // The end points are reset to the arc's actual ends so the rails built
                        // below pass through the arc rather than through the surface points.
                        IwExtent1d crvDom = crossSectCrv.NaturalInterval;
                        crossSectCrv.EvaluatePoint(crvDom.Min, out crossSectCrvPt1);
                        crossSectCrv.EvaluatePoint(crvDom.Max, out crossSectCrvPt2);

                    }
                    // Inserting at columnIndex keeps every parallel list sorted by rail parameter.
                    aCrossSectCrvPt1.Insert(columnIndex, crossSectCrvPt1);
                    aCrossSectCrvPt2.Insert(columnIndex, crossSectCrvPt2);
                    aCrossSectCrvTan1.Insert(columnIndex, crossSectCrvTan1);
                    aCrossSectCrvTan2.Insert(columnIndex, crossSectCrvTan2);
                    aCrossSectCrvs.Insert(columnIndex, crossSectCrv);
                    aKnots.Insert(columnIndex, refinedParam);
                }

                IwBSplineCurve pRailCrv1, pRailCrv2;
                // Each rail interpolates one end of every section, using the along-rail
                // derivatives as tangents and the section parameters as knots.
                IwCurve.CreateByInterpolateWithKnots(aCrossSectCrvPt1, aCrossSectCrvTan1,
                    aKnots, out pRailCrv1);
                IwCurve.CreateByInterpolateWithKnots(aCrossSectCrvPt2, aCrossSectCrvTan2,
                    aKnots, out pRailCrv2);

                IwBSplineSurface[] skinSubSurfaces = new IwBSplineSurface[2];

                // Only isoline sections are made compatible here; line and arc sections go to
                // skinning as built.
                if (lFilletCrossSection < 0 || lFilletCrossSection > 2)
                    IwBSplineCurve.MakeCurvesCompatible(aCrossSectCrvs, dApproximationTolerance);

                IwBSplineSurface surfSkin;
                // The skin passes through the sections at the aKnots parameters in the rail
                // direction and is bounded by the two rails.
                IwBSplineSurface.CreateSkinnedSurface(aCrossSectCrvs, true,
                    eSkinSectionDir, dApproximationTolerance, pRailCrv1, pRailCrv2, false, aKnots,
                    skinSubSurfaces, out surfSkin, null);

                // Both lists are emptied so this pass's tests can queue the next set of sections.
                aNumSubSkinCrossSections.Clear();
                aRefinedRailLocations.Clear();

                // The skin's knots across the sections split each sampled span into pieces along
                // the section.
                List<double> skinOtherKnots = new List<double>();
                if (eSkinSectionDir == IwSrfParamType.UDirection)
                    surfSkin.GetKnots(IwSrfParamType.VDirection, skinOtherKnots);
                else
                    surfSkin.GetKnots(IwSrfParamType.UDirection, skinOtherKnots);

                // Skipped once a pass has found no distance failures. Each span between adjacent
                // sections is sampled at 1/4, 1/2 and 3/4 of its length (testSegSubdiv is 4), and
                // at five even points in every knot span across it. For example, span [0.5, 1] is
                // sampled at 0.625, 0.75 and 0.875.
                if (!finalSurface)
                {
                    int testSegSubdiv = 4;
                    for (int lSkinSectCrvIndex = 1; lSkinSectCrvIndex < aKnots.Count; lSkinSectCrvIndex++)
                    {
                        bool splitOccurred = false;
                        IwExtent1d skinSectDom = new IwExtent1d(aKnots[lSkinSectCrvIndex - 1], aKnots[lSkinSectCrvIndex]);
                        for (int sampleSectionIndex = 1; sampleSectionIndex < testSegSubdiv; sampleSectionIndex++)
                        {
                            double sampledSkinSection = skinSectDom.Evaluate(sampleSectionIndex * 1.0 / testSegSubdiv);
                            for (int lAlongSectionSampleIndex = 1; lAlongSectionSampleIndex < skinOtherKnots.Count; lAlongSectionSampleIndex++)
                            {
                                IwExtent1d skinUDom = new IwExtent1d(skinOtherKnots[lAlongSectionSampleIndex - 1], skinOtherKnots[lAlongSectionSampleIndex]);
                                for (int lAlongSectionUVIndex = 0; lAlongSectionUVIndex <= testSegSubdiv; lAlongSectionUVIndex++)
                                {
                                    double sampledAlongUSection = skinUDom.Evaluate(lAlongSectionUVIndex * 1.0 / testSegSubdiv);

                                    IwVector2d sampleUVPoint = new IwVector2d(sampledSkinSection, sampledAlongUSection);
                                    // The rail parameter is the U value by default and the V value
                                    // when sections run in V.
                                    if (eSkinSectionDir == IwSrfParamType.VDirection)
                                    {
                                        // switch params
                                        sampleUVPoint.Set(sampledAlongUSection, sampledSkinSection);
                                    }
                                    IwVector3d offsetPoint = new IwVector3d(), surfPoint = new IwVector3d();
                                    cpBaseSurf.EvaluatePoint(sampleUVPoint, out offsetPoint);
                                    surfSkin.EvaluatePoint(sampleUVPoint, out surfPoint);
                                    // A sample fails when the base-to-skin distance differs from
                                    // the offset distance by more than the tolerance. The span's
                                    // midpoint is then queued with the index of its right-hand
                                    // section. The three breaks move on to the next span, so a
                                    // span is split at most once per pass.
                                    if (Math.Abs(offsetPoint.DistanceBetween(surfPoint) - dOffDist) > dApproximationTolerance)
                                    {
                                        aRefinedRailLocations.Add(skinSectDom.Evaluate(0.5));
                                        aNumSubSkinCrossSections.Add(lSkinSectCrvIndex);
                                        splitOccurred = true;
                                        break;
                                    }
                                }
                                if (splitOccurred)
                                    break;
                            }
                            if (splitOccurred)
                                break;
                        }
                    }
                }
                // After a pass with no failures, later passes skip the distance test and only
                // balance span lengths.
                if (aRefinedRailLocations.Count == 0)
                {
                    finalSurface = true;
                }

                // A span more than twice as long as either neighbour also gets its midpoint
                // queued. With aKnots [0, 0.1, 0.5], span [0.1, 0.5] is 4 times its left
                // neighbour, so 0.3 is queued for position 2.
                double maxSegSizeFactor = 2; // a way to avoid needless extreme length segments, more a naive bandage than a perfect fix 
                for (int lSegKnotIndex = 0; lSegKnotIndex < aKnots.Count - 1; lSegKnotIndex++)
                {
                    double segSize = aKnots[lSegKnotIndex + 1] - aKnots[lSegKnotIndex];
                    int nextStackPosIndex = lSegKnotIndex + 1;
                    // Spans already queued by the distance test are not split twice.
                    if (aNumSubSkinCrossSections.Contains(nextStackPosIndex))
                    {
                        continue;
                    }
                    bool badSeg = false;
                    if (lSegKnotIndex > 0)
                    {
                        double prevSegSize = aKnots[lSegKnotIndex] - aKnots[lSegKnotIndex - 1];
                        if ((segSize / prevSegSize) > maxSegSizeFactor)
                        {
                            badSeg = true;
                        }
                    }
                    if (!badSeg)
                    {
                        if (lSegKnotIndex < aKnots.Count - 2)
                        {
                            double nextSegSize = aKnots[lSegKnotIndex + 2] - aKnots[lSegKnotIndex + 1];
                            if ((segSize / nextSegSize) > maxSegSizeFactor)
                            {
                                badSeg = true;
                            }
                        }
                    }
                    if (badSeg)
                    {
                        double refinedParam = (aKnots[lSegKnotIndex + 1] + aKnots[lSegKnotIndex]) / 2;
                        // The new entry goes before the first larger position, keeping positions
                        // ascending as the next pass's index arithmetic needs. For example,
                        // position 2 lands between existing entries 1 and 3.
                        int columnIndex = aNumSubSkinCrossSections.Count; // by default put at the end
                        for (int i = 0; i < aNumSubSkinCrossSections.Count; i++)
                        {
                            if (aNumSubSkinCrossSections[i] > nextStackPosIndex)
                            {
                                columnIndex = i;
                                break;
                            }
                        }
                        aRefinedRailLocations.Insert(columnIndex, refinedParam);
                        aNumSubSkinCrossSections.Insert(columnIndex, nextStackPosIndex);
                    }
                }

                // A pass that adds no sections, or that reaches lSubdivisionLevel, returns; otherwise
                // the skin is released and rebuilt from the larger set of sections.
                if (aRefinedRailLocations.Count == 0 || lRecurseLevel > lSubdivisionLevel)
                {
                    rOffsetSurfaces.Add(surfSkin);
                    return;
                }
                surfSkin.Unlink();
            }
        }
        #endregion

        #region Reconstruction Operations

        /// <summary>
        /// Adds one cubic B-spline to rOffsetSurfaces when a pass finds every sample within
        /// tolerance. It returns with the list empty when the base has a degree above 3, when
        /// lSubdivisionLevel passes run out first, or when a patch would index past the control
        /// net.
        /// </summary>
        public void CreateOffsetWithPolygon(double dApproximationTolerance,
            int lSubdivisionLevel,
            List<IwSurface> rOffsetSurfaces
        )
        {
            IwAssert.NotNull(m_cpImpOffsetSurface);

            rOffsetSurfaces.Clear();

            IwSurface pSurf = m_cpImpOffsetSurface.BaseSurface;

            // A base that is not already a B-spline is replaced by its spline representation.
            IwBSplineSurface pBSplSurf = pSurf as IwBSplineSurface;
            pBSplSurf ??= pSurf.GetSplineRepresentation();

            double offsetAmt = Math.Abs(m_cpImpOffsetSurface.OffsetDistance);

            bool convIsolinePassable;
            int isolineConvDegree, numNormalFaceIsos;
            IwSrfParamType startTestIsolineType;
            bool convFaceIsoPassable;
            pBSplSurf.TestForFilletSurface(dApproximationTolerance, out convIsolinePassable,
                out isolineConvDegree, out numNormalFaceIsos, out startTestIsolineType, out convFaceIsoPassable);

            // The copy's control points are written in Euclidean rational form when the base is
            // rational, and in non-rational form otherwise.
            IwControlPointFormType controlPointForm = IwControlPointFormType.EuclidianRational;
            if (!pBSplSurf.IsRational())
                controlPointForm = IwControlPointFormType.NonRational;

            List<double> rowKnots = new List<double>();
            List<int> rowMults = new List<int>();
            List<double> colKnots = new List<double>();
            List<int> colMults = new List<int>();
            List<double> curSurfUVKnots = new List<double>();


            // Work happens on a copy, so pBSplSurf stays the unchanged reference for the distance
            // tests below.
            IwBSplineSurface pCopiedSurf = new IwBSplineSurface(pBSplSurf);
            int numDegreeU = pCopiedSurf.GetDegree(IwSrfParamType.UDirection);
            int numDegreeV = pCopiedSurf.GetDegree(IwSrfParamType.VDirection);
            if (numDegreeU > 3 || numDegreeV > 3)
            {
                return;
            }
            // Both directions are raised to degree 3 so each knot span can carry one cubic Bezier
            // patch.
            if (numDegreeU < 3)
            {
                pCopiedSurf.DegreeElevate(IwSrfParamType.UDirection, 3);
                numDegreeU = 3;
            }

            if (numDegreeV < 3)
            {
                pCopiedSurf.DegreeElevate(IwSrfParamType.VDirection, 3);
                numDegreeV = 3;
            }
            // Knot values and their multiplicities are paired by index, and consecutive values
            // bound one span.
            pCopiedSurf.GetKnots(IwSrfParamType.UDirection, rowKnots, rowMults);
            pCopiedSurf.GetKnots(IwSrfParamType.VDirection, colKnots, colMults);

            // rowRefined[i] marks the span ending at knot i for splitting. Index 0 has no span and
            // is never read.
            List<bool> rowRefined = new List<bool>();
            List<bool> colRefined = new List<bool>();

            for (int i = 0; i < rowKnots.Count; i++) { rowRefined.Add(false); }
            for (int i = 0; i < colKnots.Count; i++) { colRefined.Add(false); }
            int numIterations = 0;
            bool needsRefinement = true;
            bool refineRows = false;
            // Starts true, so the first pass marks only spans whose failing samples lie on a cell
            // edge; see the update after the measurements.
            bool onlyEdgeRefinement = true;
            while (needsRefinement)
            {
                needsRefinement = false;
                refineRows = !refineRows;

                ++numIterations;
                // Passing the limit ends the loop with rOffsetSurfaces still empty, so
                // lSubdivisionLevel 0 yields no surface.
                if (numIterations > lSubdivisionLevel)
                    break;

                List<double> rowsToInsert = new List<double>();
                List<double> colsToInsert = new List<double>();

                IwCubicBezierSurface fitSurf = new IwCubicBezierSurface();

                {
                    // Every knot is brought to multiplicity 3, which cuts the surface into cubic
                    // Bezier patches. A simple interior knot gets two more copies and a clamped
                    // end knot of multiplicity 4 gets none. A marked span also gets its midpoint
                    // at multiplicity 3.
                    for (int i = 0; i < rowKnots.Count; i++)
                    {
                        double knotNum = rowKnots[i];
                        if (i > 0 && rowRefined[i]) // add midpoint between this knot and previous until refined enough
                        {
                            double refinedMidPoint = (rowKnots[i - 1] + knotNum) / 2;
                            for (int mult = 0; mult < numDegreeU; mult++)
                                rowsToInsert.Add(refinedMidPoint);
                        }
                        for (int mult = rowMults[i]; mult < numDegreeU; mult++)
                            rowsToInsert.Add(knotNum);
                    }
                    for (int j = 0; j < colKnots.Count; j++)
                    {
                        double knotNum = colKnots[j];
                        if (j > 0 && colRefined[j]) // add midpoint between this knot and previous until refined enough
                        {
                            double refinedMidPoint = (colKnots[j - 1] + knotNum) / 2;
                            for (int mult = 0; mult < numDegreeV; mult++)
                                colsToInsert.Add(refinedMidPoint);
                        }
                        for (int mult = colMults[j]; mult < numDegreeV; mult++)
                            colsToInsert.Add(knotNum);
                    }

                }

                if (rowsToInsert.Count > 0)
                    pCopiedSurf.InsertKnots(IwSrfParamType.UDirection, rowsToInsert);
                if (colsToInsert.Count > 0)
                    pCopiedSurf.InsertKnots(IwSrfParamType.VDirection, colsToInsert);

                // Knots are read again because the insertions changed them.
                pCopiedSurf.GetKnots(IwSrfParamType.UDirection, rowKnots, rowMults);
                pCopiedSurf.GetKnots(IwSrfParamType.VDirection, colKnots, colMults);

                // Each cell between adjacent U and V knots is one Bezier patch whose 4x4 control
                // points start at (rowStart - 1) * 3 and (colStart - 1) * 3; the second U span,
                // for example, starts at index 3. Adjacent patches share a boundary row, which the
                // later patch overwrites.
                for (int rowStart = 1; rowStart < rowKnots.Count; rowStart++)
                    for (int colStart = 1; colStart < colKnots.Count; colStart++)
                    {
                        IwVector2d ll = new IwVector2d(rowKnots[rowStart - 1], colKnots[colStart - 1]);
                        IwVector2d ur = new IwVector2d(rowKnots[rowStart], colKnots[colStart]);
                        IwExtent2d fitRegion = new IwExtent2d(ll, ur);
                        // The offset surface's cubic Bezier approximation over this cell supplies
                        // the new control points.
                        m_cpImpOffsetSurface.ComputeCubicBezierApprox(fitRegion, fitSurf);

                        int patchStartU = (rowStart - 1) * 3;
                        int patchStartV = (colStart - 1) * 3;
                        int numControlPointsU = pCopiedSurf.GetNumberControlPoints(IwSrfParamType.UDirection);
                        int numControlPointsV = pCopiedSurf.GetNumberControlPoints(IwSrfParamType.VDirection);
                        for (int u = 0; u <= 3; u++)
                            for (int v = 0; v <= 3; v++)
                            {
                                // An index past the net ends the method with a message and no
                                // surface added.
                                if ((patchStartU + u >= numControlPointsU) ||
                                    (patchStartV + v >= numControlPointsV))
                                {
                                    IwAssert.Message("Possible Problem");
                                    return;
                                }

                                IwVector3d onSurfControlPoint = new IwVector3d();
                                double uvOffsetWeight;
                                pCopiedSurf.GetControlPoint(controlPointForm, patchStartU + u, patchStartV + v,
                                    out onSurfControlPoint, out uvOffsetWeight);
                                // The weight read back is replaced by 1, so every overwritten
                                // control point is stored with unit weight.
                                uvOffsetWeight = 1;
                                pCopiedSurf.SetControlPoint(controlPointForm, patchStartU + u, patchStartV + v,
                                    fitSurf.m_vP[v, u], uvOffsetWeight);
                            }
                    }
                pCopiedSurf.GetKnots(IwSrfParamType.UDirection, rowKnots, rowMults);
                pCopiedSurf.GetKnots(IwSrfParamType.VDirection, colKnots, colMults);

                // The flags are rebuilt at the new knot counts because the insertions added knots.
                rowRefined.Clear();
                colRefined.Clear();
                int numRowKnots = rowKnots.Count, numColKnots = colKnots.Count;
                ArrayListUtils.SetSize(rowRefined, numRowKnots);
                ArrayListUtils.SetSize(colRefined, numColKnots);
                // Each cell is sampled on a 5 by 5 grid at quarters of its U and V spans,
                // comparing base and copy at the same parameters.
                int numGridSampleDivisions = 4;
                bool refinementMarked = false;
                // do measurements
                for (int rowStart = 1; rowStart < numRowKnots; rowStart++)
                {
                    IwExtent1d rowUVRange = new IwExtent1d(rowKnots[rowStart - 1], rowKnots[rowStart]);
                    for (int u = 0; u <= numGridSampleDivisions; u++)
                    {
                        double uVal = rowUVRange.Evaluate(u * 1.0 / numGridSampleDivisions);
                        for (int colStart = 1; colStart < numColKnots; colStart++)
                        {
                            // Spans already marked in this pass are not sampled again.
                            if (colRefined[colStart])
                                continue; // has been refined

                            IwExtent1d colUVRange = new IwExtent1d(colKnots[colStart - 1], colKnots[colStart]);
                            for (int v = 0; v <= numGridSampleDivisions; v++)
                            {
                                double vVal = colUVRange.Evaluate(v * 1.0 / numGridSampleDivisions);
                                IwVector2d uvPoint = new IwVector2d(uVal, vVal);
                                IwVector3d onSurfPoint = new IwVector3d(), offSurfPoint = new IwVector3d();
                                pBSplSurf.EvaluatePoint(uvPoint, out onSurfPoint);
                                pCopiedSurf.EvaluatePoint(uvPoint, out offSurfPoint);
                                if (Math.Abs(onSurfPoint.DistanceBetween(offSurfPoint) - offsetAmt) > dApproximationTolerance)
                                {

                                    // While onlyEdgeRefinement holds, a failure marks its column
                                    // span only if it lies on the cell's first or last U row; any
                                    // failure still sets needsRefinement. The break leaves only
                                    // this cell's V samples.
                                    if (u == 0 || u == numGridSampleDivisions || !onlyEdgeRefinement)
                                    {
                                        refinementMarked = true;
                                        colRefined[colStart] = true;
                                    }
                                    needsRefinement = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                // This sweep mirrors the first with the directions swapped, marking row spans from
                // failures on V edges.
                for (int colStart = 1; colStart < numColKnots; colStart++)
                {
                    IwExtent1d colUVRange = new IwExtent1d(colKnots[colStart - 1], colKnots[colStart]);
                    for (int v = 0; v <= numGridSampleDivisions; v++)
                    {
                        double vVal = colUVRange.Evaluate(v * 1.0 / numGridSampleDivisions);
                        for (int rowStart = 1; rowStart < numRowKnots; rowStart++)
                        {
                            if (rowRefined[rowStart])
                                continue; // has been refined

                            IwExtent1d rowUVRange = new IwExtent1d(rowKnots[rowStart - 1], rowKnots[rowStart]);
                            for (int u = 0; u <= numGridSampleDivisions; u++)
                            {
                                double uVal = rowUVRange.Evaluate(u * 1.0 / numGridSampleDivisions);
                                IwVector2d uvPoint = new IwVector2d(uVal, vVal);
                                IwVector3d onSurfPoint = new IwVector3d(), offSurfPoint = new IwVector3d();
                                pBSplSurf.EvaluatePoint(uvPoint, out onSurfPoint);
                                pCopiedSurf.EvaluatePoint(uvPoint, out offSurfPoint);
                                if (Math.Abs(onSurfPoint.DistanceBetween(offSurfPoint) - offsetAmt) > dApproximationTolerance)
                                {
                                    if (v == 0 || v == numGridSampleDivisions || !onlyEdgeRefinement)
                                    {
                                        refinementMarked = true;
                                        rowRefined[rowStart] = true;
                                    }
                                    needsRefinement = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Runs on the copy after every measured pass, before the copy can be returned.
                FixDegeneracy(pCopiedSurf);

                // If this pass marked nothing, the next pass lets interior failures mark spans
                // too; once a pass marks something, edge-only marking resumes.
                onlyEdgeRefinement = refinementMarked;
                if (!needsRefinement)
                {
                    rOffsetSurfaces.Add(pCopiedSurf);
                    return;
                }
            }
        }
        #endregion



        #region Internal methods

        /// <summary>
        /// Reads one line of a flat control-point list laid out with V varying fastest, at index u
        /// * lNumV + v. UDirection collects the lNumU points with v fixed to lColumnIndex; with
        /// lNumV 4 and column 2 these are indices 2, 6, 10 and so on. V collects the lNumV points
        /// with u fixed.
        /// </summary>
        static void my_get_control_column(List<IwVector3d> rControlPts,
               int lNumU, int lNumV,
               IwSrfParamType eSurfColumnType, // select as U or V column.
               int lColumnIndex,			// id of the column.
               List<IwVector3d> rColumnPts)
        {
            rColumnPts.Clear();

            if (eSurfColumnType == IwSrfParamType.UDirection)
            {
                for (int u = 0; u < lNumU; ++u)
                {
                    int iRow = u * lNumV + lColumnIndex;
                    rColumnPts.Add(rControlPts[iRow]);
                }
            }
            else
            {
                for (int v = 0; v < lNumV; ++v)
                {
                    int iRow = lColumnIndex * lNumV + v;
                    rColumnPts.Add(rControlPts[iRow]);
                }
            }
        }

        /// <summary>
        /// Writes back at the same indices the getter reads. rColumnPts must hold at least lNumU or
        /// lNumV points for the chosen direction, and rControlPts is not resized.
        /// </summary>
        static void my_set_control_column(
            List<IwVector3d> rControlPts,
            int lNumU, int lNumV,
            IwSrfParamType eSurfColumnType, // select as U or V column.
            int lColumnIndex,			// id of the column.
            List<IwVector3d> rColumnPts)
        {
            if (eSurfColumnType == IwSrfParamType.UDirection)
            {
                for (int u = 0; u < lNumU; ++u)
                {
                    int iRow = u * lNumV + lColumnIndex;
                    rControlPts[iRow] = rColumnPts[u];
                }
            }
            else
            {
                for (int v = 0; v < lNumV; ++v)
                {
                    int iRow = lColumnIndex * lNumV + v;
                    rControlPts[iRow] = rColumnPts[v];
                }
            }
        }
        #endregion
    }
}
