using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.Utils;
using static Obtevia.Utils.Std;
using System;
using System.Collections.Generic;
using static System.Math;
using IwPointClass = Teltazo.SolidsSharp.Core.IwPointClass;


namespace Teltazo.SolidsSharp.Fillet {
public partial class IwFilletGeom {

    public IwCurve? m_pCenterLineCurve;

    public IwCurve? CenterLineCurve {
	    get { return m_pCenterLineCurve; }
	    set { m_pCenterLineCurve = value; }
    }

      /// <summary>
	/// Sets the center line curve to that specified.
	/// </summary>
	/// <param name="pCenterLine">--> Center line curve for the fillet.</param>
    public void SetCenterLineCurve(IwCurve pCenterLine) {
	    CenterLineCurve = pCenterLine;
    }
    public IwFilletSolver? m_pFilletSolver;

    public IwFilletSolver? FilletSolver {
	    get { return m_pFilletSolver; }
    }

    private IwSurface? m_pFilletSurface;

    public IwSurface? FilletSurface {
	    get { return m_pFilletSurface; }
	    set { m_pFilletSurface= value; }
    }
    public IwFilletEdge[] m_vRails = new IwFilletEdge[2];
    public List<IwFilletEdge> m_vOtherRails1 = new List<IwFilletEdge>();
	public List<IwFilletEdge> m_vOtherRails2 = new List<IwFilletEdge>();
    public bool m_bNeedSplit;
    public IwFilStatus m_eStatus;

    public double[] m_dDeviations = new double[2];
    public bool[] m_bCapped = new bool[2];
    public List<IwFilletEdge> m_vEdges = new List<IwFilletEdge>();
    public List<IwFilletVertex> m_vVertices = new List<IwFilletVertex>();
    public IwFilletGeomType m_filletGeomType;
    public List<IwFilletEdgeuse> m_vRefEUs = new List<IwFilletEdgeuse>();
    public List<IwFilletEdgeuse> m_vSideEUs= new List<IwFilletEdgeuse>();

    public IwFilletGeom(IwFilletSolver pFilletSolver, IwFilletGeomType filletGeomType) {
    m_pFilletSolver = pFilletSolver;
    FilletGeomType  = filletGeomType;
    m_bNeedSplit    = false;
    m_eStatus       = IwFilStatus.Unprocessed;

    for(int i = 0; i < 2; i++) {
	    m_vRails[i]       = null;
	    m_dDeviations[i] = 0;
    }
}

    /// <summary>
    /// Constructor to set up the pFillet struct by copying another pFillet struct
    /// </summary>
    /// <param name="pFilletGeomToCopy"> pFillet struct to copy </param>
    public IwFilletGeom(IwFilletGeom pFilletGeomToCopy) {
		m_bNeedSplit = false;
		m_eStatus   = IwFilStatus.Unprocessed;

		// The rails are new edges in the solver's pseudo brep before copying, because Copy expects
		// both rails to exist.
		IwFilletSolver pFilletSolver = pFilletGeomToCopy.m_pFilletSolver!;
		m_pFilletSolver = pFilletSolver;
		IwFilletBrep pPseudoBrep = pFilletSolver.m_pExecutive!.PseudoBrep!;

		for(int i = 0; i < 2; i++) {
			IwFilletEdge? pRailEdge = null;
			MakeRailEdge(pPseudoBrep, i, out pRailEdge);
		}

		Copy(pFilletGeomToCopy);
		FilletGeomType = pFilletGeomToCopy.FilletGeomType;
	}

    /// <summary>
    /// GENERAL:
    /// Gets the pFillet geom type.
    /// </summary>
    public IwFilletGeomType FilletGeomType {
	    get { return m_filletGeomType; }
	    set { m_filletGeomType = value; }
    }

    /// <summary>
    /// Add a reference edgeuse to the pFilGeom list
    /// TOPOLOGY:
    /// Reference edgeuses are edgeuses that represent incoming and outgoing
    /// edgeuses (on the original object) to which the fillet might connect.
    ///
    /// A reference edgeuse is principally used inside of the IwFilletGeom::JoinTwoFilletVertsByCurves
    /// function.
    /// </summary>
    /// <param name="pRefEdgeuse"> pFilletEdgeuse to add </param>
    ///
    public void AddReferencedFilletEdgeuse(IwFilletEdgeuse? pRefEdgeuse) {
	    ArrayListUtils.AddUnique(m_vRefEUs, pRefEdgeuse);
    }

    /// <summary>
    /// TOPOLOGY:
    /// Add a side edgeuse to the pFilGeom list.
    /// A side edgeuse is the curve on the model that intersects with the fillet.
    /// </summary>
    /// <param name="pSideEdgeuse"></param>
    public void AddSideFilletEdgeuse(IwFilletEdgeuse? pSideEdgeuse) {
	    ArrayListUtils.AddUnique(m_vSideEUs, pSideEdgeuse);
    }

    public void AdjustCrossSectionalBoundaries(IwBSplineCurve?[] pCrossSectionCurves, IwFace?[] pSideFaces) {

	    IwBSplineCurve?    pStartCrossSecCurve = pCrossSectionCurves[0];
	    IwBSplineCurve?    pEndCrossSecCurve   = pCrossSectionCurves[1];
	    IwFace?    pIwFaceStart           = pSideFaces[0];
	    IwFace?    pIwFaceEnd             = pSideFaces[1];
	    IwAssert.NotNull(FilletSurface);

	    // This is just a consistency check for debugging.
	    if(pStartCrossSecCurve == null && pIwFaceStart == null
	       && pIwFaceEnd == null && pEndCrossSecCurve == null) {
	    	IwAssert.Fails();
	    }

	    if(pStartCrossSecCurve != null || pEndCrossSecCurve != null) {
	    int lStartCrossSecCP = 0;
	    if(pStartCrossSecCurve != null) {
		    lStartCrossSecCP = pStartCrossSecCurve.NumberControlPoints;
	    }
	    int lEndCrossSecCP = 0;
	    if(pEndCrossSecCurve != null) {
		    lEndCrossSecCP = pEndCrossSecCurve.NumberControlPoints;
	    }
	    int lSrfCP = ((IwBSplineSurface)FilletSurface!).GetNumberControlPoints(IwSrfParamType.VDirection);
	    int lMaxSectionCP = lEndCrossSecCP;
	    IwBSplineCurve? maxCrossSecCurve = pEndCrossSecCurve;
	    if(lStartCrossSecCP > lEndCrossSecCP) {
		    lMaxSectionCP = lStartCrossSecCP;
		    maxCrossSecCurve = pStartCrossSecCurve;
	    }
	    // The surface has fewer V control points than the larger cross-section, so knots are
	    // inserted until the counts match before the boundaries are adjusted.
	    if(lSrfCP < lMaxSectionCP) {
		    // Surface trailed to other side.  Insert knots.
		    int lKnotsToInsert = lMaxSectionCP - lSrfCP;
		    // Only a difference of exactly two control points is handled. Any other difference
		    // asserts and leaves the surface untouched.
		    if(lKnotsToInsert != 2) {
		      IwAssert.Fails();
		      return;
	    }
	    List<double> rMaxSecCurveKnots = new List<double>();
	    List<double> rSrfKnots         = new List<double>();

	    maxCrossSecCurve!.GetKnots(rMaxSecCurveKnots);
	    FilletSurface.GetKnots(IwSrfParamType.VDirection,  rSrfKnots);

	    // Knot matching expects exactly two surface knots and three section knots. The single
	    // extra value found is inserted twice.
	    if(rSrfKnots.Count != 2 || rMaxSecCurveKnots.Count != 3) {
		    IwAssert.Fails();
		    return;
	    }

	    double dKnotVal;
	    IwNurbsSurface.GetExtraKnots(rMaxSecCurveKnots, rSrfKnots, out dKnotVal);

	    ((IwBSplineSurface)FilletSurface).InsertOneKnot(dKnotVal, lKnotsToInsert, IwSrfParamType.VDirection);
	    }
	    }
	    // Boundary adjustment uses a fixed distance tolerance of 0.1, independent of the solver
	    // tolerance.
	    double dAdjustmentDistTol = .1;


	    if(pStartCrossSecCurve != null) {
		    ((IwBSplineSurface)FilletSurface!).AdjustBoundaryCurve(
				        pStartCrossSecCurve,
		            IwSrfParamType.UDirection,
		            true, dAdjustmentDistTol);
	    }
	    if(pEndCrossSecCurve != null) {
		    ((IwBSplineSurface)FilletSurface!).AdjustBoundaryCurve(
				        pEndCrossSecCurve,
		            IwSrfParamType.UDirection,
		            false, dAdjustmentDistTol);
	    }

	    // fit new edges
	    IwExtent2d surfaceDomain = FilletSurface!.NaturalUVDomain;
	    // Rail 0 lies on the v-min isoline and rail 1 on the v-max isoline of the adjusted
	    // surface.
	    double[] iso = {surfaceDomain.Min.y, surfaceDomain.Max.y};
	    double dTolNew = FilletSolver!.ApproximationTol;

	    for(int i=0; i<2; i++) {
		    IwFilletEdge pRailE    = m_vRails[i];
		    IwCurve pRailC        = pRailE.Curve!;

		    IwCurve? railCurve2;
		    FilletSurface.CreateIsoParametricCurve(
		            IwSrfParamType.VDirection,
		            iso[i],
		            1e-10,
		            out railCurve2);
		    // The rail is re-fitted as an exact isoparametric curve, so it matches the adjusted
		    // surface. Its edge interval is reset to the new curve's range.
		    pRailE.Curve = railCurve2;
		    railCurve2.OwningEdge = pRailE;

		    IwExtent1d railInterval = railCurve2.NaturalInterval;
		    pRailE.Interval = railInterval;

		    IwFilletEdgeuse pRailEuPrime = (IwFilletEdgeuse)pRailE.PrimaryEdgeuse!;
		    IwCurve? pRailUVOld    = pRailEuPrime.UVTrimCurvePointer;

		    IwVector2d uvStart = new IwVector2d(surfaceDomain.Min.x, iso[i]);
		    IwVector2d uvEnd   = new IwVector2d(surfaceDomain.Max.x, iso[i]);

		    // The primary UV curve is a straight line along the same isoline, reparameterised to
		    // match the 3D rail. Points at equal parameters then correspond.
		    IwCurve? pRailUVNew = IwCurve.CreateLineSegment(2, true,
				        new IwVector3d(uvStart), new IwVector3d(uvEnd));
		    IwAssert.NotNull(pRailUVNew);
		    pRailUVNew!.EditParameterization(railInterval);

		    pRailEuPrime.CurveUV = pRailUVNew;

		    IwPointClass left   = default(IwPointClass);
		    IwPointClass right  = default(IwPointClass);

		    if(pStartCrossSecCurve != null)
		      SetUpRailPoint(i, 0, uvStart.x, left);

		    if(pEndCrossSecCurve != null)
		      SetUpRailPoint(i, 1, uvEnd.x, right);

		    // The mate's UV curve belongs to the old rail geometry and is cleared. It is rebuilt
		    // later from classification or split handling.
		    IwFilletEdgeuse pRailEuMateOld = (IwFilletEdgeuse)pRailEuPrime.Mate!;
		    if(pRailEuMateOld.UVTrimCurvePointer != null)
		      pRailEuMateOld.CurveUV = null;

		    var pCurveClassOld = pRailE.CurveClass;
		    // clear the curve classification.
		    pRailE.SetCurveClass(null);
	    }   // for (i=0; i<2; i++)

	    // A supplied cross-section gives a minimal end trim. Otherwise the end is trimmed by
	    // intersection with the side face. With neither, that end is left as is.
	    if (pStartCrossSecCurve != null)
        {
		    CreateEndCurve(0, IwBoundaryTrimmingType.IW_BT_MINIMAL, null);
	    }
	    else if(pIwFaceStart != null)
        {
    	    CreateEndCurve(0, IwBoundaryTrimmingType.IW_BT_INT_SIDEFACE, pIwFaceStart);
	    }

	    if (pEndCrossSecCurve != null)
        {
    	    CreateEndCurve(1, IwBoundaryTrimmingType.IW_BT_MINIMAL, null);
	    }
	    else if(pIwFaceEnd != null)
        {
    	    CreateEndCurve(1, IwBoundaryTrimmingType.IW_BT_INT_SIDEFACE, pIwFaceEnd);
	    }

	    // recalc points
	    for(int k = 0; k < 2; k++)
        {
		    IwFilletEdge pRailE    = m_vRails[k];
		    IwCurve? pRailC        = pRailE.Curve ;

		    IwExtent1d rInterval = pRailC!.NaturalInterval;

		    IwFilletEdgeuse pRailEuPrime = (IwFilletEdgeuse)pRailE.PrimaryEdgeuse!;
		    IwFilletEdgeuse pRailEuMate  = (IwFilletEdgeuse)pRailEuPrime.Mate!;

		    IwCurve? pUVCurvePrime = pRailEuPrime.UVTrimCurvePointer;
		    IwCurve? pUVCurveMate  = pRailEuMate.UVTrimCurvePointer;

		    IwCurveClass rCurveClass = new IwCurveClass(
				            pRailC,        //face boundary curve
				            rInterval,     //full domain of curve
				            pUVCurveMate,  //mate face uv curve
				            dTolNew     //tol of comparison
				            );

		    IwFace? pIwFace = pRailE.OriginalFace;
		    IwAssert.NotNull(pIwFace);

		    // just classifys  has nothing to do with regularized classification.
		    pIwFace!.CurveOnClassify(
		              true,     //return intervals
		              rCurveClass,
		              true,     //test close prox
		              (IwSurface?)null);    //no cact necessary


		    // Classifying the rail against its original face gives at most three intervals. More
		    // than three is treated as an error but still processed.
		    int segs = rCurveClass.Intervals.Count;
		    if(segs > 3)
		    {
		      IwAssert.Fails();
		    }

		    if(segs > 1)
		    {
		    // The walk runs backwards because segments may be removed. Segments whose middle lies
		    // on the face are always kept.
		    for(int j = segs; j > 0; j--)
		    {
		      IwCurveInterval rSegment = rCurveClass.Intervals[j-1];

		      //if this is on a Face just skip it
		      if(rSegment.MidPointClass.ObjectUsed == pIwFace)
		      {
			      continue;
		      }

		    	//if this interval in on boundary just kill it.
        	bool bKillSeg = false;
          IwEdge? pEdge = null;
			    // just finding the edge the fillet is going with to test for tangency.
	    		if(rSegment.StartPointClass.PointClass ==
		    		      IwPointClassType.Edge)
              pEdge = (IwEdge)rSegment.StartPointClass.ObjectUsed!;
	      	else if(rSegment.EndPointClass.PointClass ==
			    			  IwPointClassType.Edge)
			        pEdge = (IwEdge)rSegment.EndPointClass.ObjectUsed!;

		      IwAssert.NotNull(pEdge);

          bool bDummy;
			    // just finding whether it is manifold or not.
          if(!IwFilletSolver.my_test_manifold_tangent_edge(pEdge, out bDummy, 0.0001)) {
            bKillSeg = true;
          }
          else if(pRailC.ApproximateLength(rSegment.Interval, 5) < dTolNew) {
            bKillSeg = true;
          }

          if(bKillSeg) {
            rCurveClass.Intervals.RemoveAt(j-1);
          }

        }  // for(int j = segs; j > 0; j--)


        segs = rCurveClass.Intervals.Count;

        // Each remaining extra segment needs its own rail edge, so the rail is split into that
        // many pieces before trimming.
        if(segs > 1) {
        	    DivideAndCopyRail(k, segs);
		    }
		    }


			List<IwFilletEdge> rRailesToSplit = new List<IwFilletEdge>();
			rRailesToSplit.Add(m_vRails[k]);
			if(k == 0) {
			    rRailesToSplit.AddRange(m_vOtherRails1);
			} else {
			    rRailesToSplit.AddRange(m_vOtherRails2);
			}

			// The split pieces and the surviving intervals are paired by index: the main rail
			// first, then the extra rails in order.
			for(int j = 0; j < rCurveClass.Intervals.Count; j++) {
			    IwFilletEdge pRailEdgeJ = rRailesToSplit[j]!;
			    IwCurve? pRailCurveJ = pRailEdgeJ.Curve!;
			    IwFilletEdgeuse pRailUseJ = (IwFilletEdgeuse)pRailEdgeJ.PrimaryEdgeuse!;
			    IwFilletEdgeuse pRailMateUseJ = (IwFilletEdgeuse)pRailUseJ.Mate!;

			    IwCurve? pUVPrimeJ = pRailUseJ.UVTrimCurvePointer;
			    IwCurve? pUVMateJ = pRailMateUseJ.UVTrimCurvePointer!;
			    
			    IwCurveInterval rSegmentJ = rCurveClass.Intervals[j];
			    // The piece on the original face keeps both UV curves trimmed to its interval.
			    if(rSegmentJ.MidPointClass.ObjectUsed == pIwFace) { // the polarrail
            pUVPrimeJ!.Trim(ref rSegmentJ.Interval);
            if(pUVMateJ != null) pUVMateJ.Trim(ref rSegmentJ.Interval);
            pRailCurveJ.Trim(ref rSegmentJ.Interval);
            pRailEdgeJ.Interval = rSegmentJ.Interval;
			    }
			    else {      //for other rail,  should set the uv interval first.
			      //set original face
				    //for this face
				    //get original edge...
				    //there might be a short edge...
				    IwEdge? rEdgeCurrSeg = null;
				    if(rSegmentJ.StartPointClass.PointClass == IwPointClassType.Edge) {
					      rEdgeCurrSeg = (IwEdge)rSegmentJ.StartPointClass.ObjectUsed!;
					  } else if(rSegmentJ.EndPointClass.PointClass ==
								    IwPointClassType.Edge) {
					      rEdgeCurrSeg = (IwEdge)rSegmentJ.EndPointClass.ObjectUsed!;
					  }

				    IwAssert.NotNull(rEdgeCurrSeg);

				    // find face
				    List<IwFace> rFaces = new List<IwFace>();
				    rEdgeCurrSeg!.GetFaces(rFaces);

				    IwFace? pFaceCurSeg = null;
				    // Pieces off the face move to the face on the other side of the bounding edge.
				    // That edge is expected to have two faces. The mate UV curve is cleared
				    // because it referred to the old face.
				    if(rFaces[0] == pIwFace) {
					      pFaceCurSeg = rFaces[1];
					  } else {
					      pFaceCurSeg = rFaces[0];
					  }

				    pRailEdgeJ.SetOriginalFace(pFaceCurSeg);
				    pRailCurveJ.Trim(ref rSegmentJ.Interval);
				    pRailEdgeJ.Interval = rSegmentJ.Interval;
				    if(pUVPrimeJ != null) pUVPrimeJ.Trim(ref rSegmentJ.Interval);
				    if(pUVMateJ != null) pRailMateUseJ.CurveUV = null;
			    }
         }
	    }  // for (int k = 0; k < 2; k++)
    }

  	/// <summary>
    /// Calculates the blending geometries of a pFillet.
    /// Primarily used with an angular pFillet.
    /// </summary>
    public void CalcBlendingGeom() {
	    //  Get the pFillet and the rails for use later
	    IwFilletSolver       pFilletSolver = FilletSolver!;
	    IwFilletEdge  railA        = m_vRails[0];
	    IwFilletEdge  railB        = m_vRails[1];

	    for(int i = 0; i < 2; i++) {
	    	IwFilletEdge pRail = m_vRails[i];
	    	IwAssert.IsTrue(pRail.FilletEdgeType == IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION);
	    	pRail.CalcRailRailInterpolation(null, false);
	    }

    	//  Determine what settings to use for continuity when making the
    	//  blended pFillet surface.
    	int    crossBoundaryContType = 0;
    	double  blendScale           = 1.0;

    	IwFilletSurfaceGenerator filletSurfaceGenerator = pFilletSolver.FilletSurfaceGenerator!;
		IwBlendCurveCrossSectionFSG? filletSurfaceGeneratorBlend = null;

    	IwFilletSurfaceGeneratorType filletSurfaceGeneratorType = filletSurfaceGenerator.FilletSurfaceGeneratorType;

    	switch (filletSurfaceGeneratorType) {
    	case IwFilletSurfaceGeneratorType.Linear:
			crossBoundaryContType = 2;
			break;
		case IwFilletSurfaceGeneratorType.BlendCurve:
    		filletSurfaceGeneratorBlend = (IwBlendCurveCrossSectionFSG)filletSurfaceGenerator;
	    	blendScale = filletSurfaceGeneratorBlend.BlendScale;
	    	// The blend generator's continuity is added to the base value 2. Circular generators
	    	// use 0, or 1 when arcs are approximated.
	    	crossBoundaryContType = 2 + filletSurfaceGeneratorBlend.Continuity;
		  break;
    	case IwFilletSurfaceGeneratorType.Circular:
			IwCircularCrossSectionFSG filletSurfaceGeneratorCircular = (IwCircularCrossSectionFSG)filletSurfaceGenerator;
    		crossBoundaryContType = 0;
    		if(filletSurfaceGeneratorCircular.GetApproximateArcs())
    			crossBoundaryContType = 1;
    		break;
    	default:
    		IwAssert.Fails();
			break;
    	}

      //find the cross sections
      IwFilletEdge? pCrossSecStart  = null;
      IwFilletEdge? pCrossSecEnd    = null;

      List<IwEdge> rStartEdges = new List<IwEdge>();
      IwVertex pCorner1 = railA.Vertex!;
      pCorner1.GetEdges(rStartEdges);

      // Cross-section edges are found at each end vertex of rail A. Every edge there is assumed to
      // be a fillet edge.
      for(int i = 0; i < rStartEdges.Count; i++) {
        IwFilletEdge? fEdge = rStartEdges[i] as IwFilletEdge;
        if(fEdge!.FilletEdgeType == IwFilletEdgeType.IW_FE_CROSS_SECTION) {
          pCrossSecStart = fEdge;
          break;
    }
  }

      List<IwEdge> rEndEdges = new List<IwEdge>();
      IwVertex pCorner2 = railA.GetOtherVertex(pCorner1)!;
      pCorner2.GetEdges(rEndEdges);

      for (int i = 0; i < rEndEdges.Count; i++) {
        IwFilletEdge? fEdge = (rEndEdges[i] as IwFilletEdge);
        if (fEdge!.FilletEdgeType == IwFilletEdgeType.IW_FE_CROSS_SECTION) {
		      pCrossSecEnd = fEdge;
		      break;
	      }
      }

      IwAssert.NotNull(pCrossSecStart);
      IwAssert.NotNull(pCrossSecEnd);

	  //get 2 countour curves for this pFillet
	  // make blend sections
	  IwCurve? pCurveA = null;
	  IwCurve? pCurveB = null;
	  IwSurface? pSurfaceB = null;
	  railA.GetBlendingSectionData(out pCurveA, out pCurveB, out pSurfaceB);
	  IwBlendSection pBlendSectionA = new IwBlendSection(pCurveB, pSurfaceB!,
		  pCurveA!.GetNURBS(false)!, IwSrfParamType.UDirection,
		  IwCrossBoundaryType.GeometricContinuity2, false );

	  IwCurve? pCurveA2 = null;
	  IwCurve? pCurveB2 = null;
	  IwSurface? pSurfaceB2 = null;
	  railB.GetBlendingSectionData(out pCurveA2, out pCurveB2, out pSurfaceB2);
	  IwBlendSection pBlendSectionB = new IwBlendSection(pCurveB2, pSurfaceB2!,
		  pCurveA2!.GetNURBS(false)!, IwSrfParamType.UDirection,
		  IwCrossBoundaryType.GeometricContinuity2, false);


	  IwCurve? pCurveA3 = null;
	  IwCurve? pCurveB3 = null;
	  IwSurface? pSurfaceB3 = null;
	  pCrossSecStart!.GetBlendingSectionData(out pCurveA3, out pCurveB3, out pSurfaceB3);
	  IwBlendSection pBlendSectionC = new IwBlendSection(pCurveB3, pSurfaceB3!,
		  pCurveA3!.GetNURBS(false)!, IwSrfParamType.UDirection,
		  IwCrossBoundaryType.GeometricContinuity2, false );

	  IwCurve? pCurveA4 = null;
	  IwCurve? pCurveB4 = null;
	  IwSurface? pSurfaceB4 = null;
	  pCrossSecEnd!.GetBlendingSectionData(out pCurveA4, out pCurveB4, out pSurfaceB4);
	  IwBlendSection pBlendSectionD = new IwBlendSection(
		  pCurveB4, pSurfaceB4!,
		  pCurveA4!.GetNURBS(false)!, IwSrfParamType.UDirection,
		  IwCrossBoundaryType.GeometricContinuity2,
		  false
	  );

	  // blend em.
	  double dTol = pFilletSolver.ApproximationTol;
	  double angTol = IwMath.RadiansToDegrees(pFilletSolver.TangencyTolerance);

	  IwBlendSurface pBlendSurface = new IwBlendSurface(
		  pBlendSectionA, pBlendSectionB,
		  pBlendSectionC, pBlendSectionD,
		  dTol, angTol
	  );

	  pBlendSurface.SetRailUsage(1);
	  // The corner blend samples 12 steps along the rails and 3 across the profile.
	  pBlendSurface.SetNumberRailSteps(12);
	  pBlendSurface.SetNumberProfileSteps(3);

	  IwBSplineSurface? pFilletSurf = null;
	  bool bDegreeEleveation     = false;

	  pBlendSurface.CreateRailSweepCornerBlend(
		  bDegreeEleveation,
		  crossBoundaryContType,
		  blendScale,
		  out pFilletSurf
	  );

	  FilletSurface = pFilletSurf;

	  // if any of rails are not the right 'length'
	  // then just drop them onto the new surface.
	  bool bReverse = true;
	  IwExtent2d dom = FilletSurface!.NaturalUVDomain;

	  // Each existing rail is tested against the new blend surface at one interior parameter, a
	  // fraction 0.34567 along its range. It is replaced if neither v boundary is within tolerance
	  // there.
	  for (int i = 0; i < 2; i++) {
      IwFilletEdge rail = m_vRails[i];
      IwBSplineCurve? polarCurve = (rail.Curve as IwBSplineCurve);
      bool bNeedsReplacing = true;

      if (polarCurve != null) {
		    bNeedsReplacing = false;
		    IwExtent1d extent = polarCurve!.NaturalInterval;

		    double m = extent.Evaluate(0.34567);

		    IwVector2d pt1 = new IwVector2d(m, dom.Min.y);
		    IwVector2d pt2 = new IwVector2d(m, dom.Max.y);

		    // If the rail parameter falls outside the surface's u range, the test falls back to
		    // the same fraction of the surface domain. The rail is also forced to be replaced.
		    if ((!dom.ContainsPoint2d(in pt1, 1e-10)) ||
		        (!dom.ContainsPoint2d(in pt2, 1e-10)))
		    {
		      pt1 = dom.Evaluate(0.34567, 0);
		      pt2 = dom.Evaluate(0.34567, 1);
		      bNeedsReplacing = true;
		    }

		    FilletSurface!.EvaluatePoint(pt1, out IwVector3d f1);
		    FilletSurface.EvaluatePoint(pt2, out IwVector3d f2);
		    polarCurve.EvaluatePoint(m, out IwVector3d c);

		    double dist1 = c.DistanceBetween(f1);
		    double dist2 = c.DistanceBetween(f2);
		    // When rail 0 is closer to the v-max side, the surface runs the other way, and this
		    // flag selects the opposite isolines for both rails.
		    if(dist1 > dist2)
		    {
		      if(i == 0)
			      bReverse = false;
		      dist1 = dist2;
		    }

		    if(dist1 > dTol)
		      bNeedsReplacing = true;
      }

      if(bNeedsReplacing)
	    {
	      if(polarCurve != null) {
		      polarCurve.Unlink();
		    }

		    double uv = dom.Min.y;
		    // Without reversal, rail 0 is at v-min and rail 1 at v-max. Reversal swaps them.
		    if(    (i == 0 && !bReverse)
		        || (i == 1 &&  bReverse))
        {
        	uv = dom.Max.y;
        }

		 	//create an analytic rail with which to begin
			//but don't forget to reset the rail UVcurve!
		    IwCurve? newCurve;
		    FilletSurface.CreateIsoParametricCurve(
          IwSrfParamType.VDirection,
          uv,
          1e-10,
          out newCurve);
		    rail.Curve = newCurve;
			newCurve.OwningEdge = rail;
		    IwExtent1d newInterval = newCurve.NaturalInterval;
		    rail.Interval = newInterval;

		    IwFace? pIwFacePrime = rail.OriginalFace;
		    IwAssert.NotNull(pIwFacePrime);

		    IwSurface pOrigSurf = pIwFacePrime!.Surface;
		    double dAdjTime, dNorDist;
		    List<IwCurve> rUVCurveList = new List<IwCurve>();
		    pOrigSurf.DropCurve(
				        pOrigSurf.NaturalUVDomain,
				        newCurve,
				        newInterval,
				        dTol,
				        out dAdjTime, out dNorDist,
				        rUVCurveList);

	        // The new rail is dropped onto its original face to get a mate UV curve. An empty drop
	        // result asserts and then fails at the index below.
	        if(rUVCurveList.Count == 0)
	        {
	          IwAssert.Fails();
	        }

	        IwCurve? pUvCurveNew = rUVCurveList[0]!;
			rUVCurveList.RemoveAt(0);

	        IwFilletEdgeuse pRailMate =
		        		(IwFilletEdgeuse)((IwFilletEdgeuse)rail.PrimaryEdgeuse!).Mate!;
	        IwCurve pOldUVCurveMate = pRailMate.UVTrimCurvePointer;
	        if(pOldUVCurveMate != null)
		        pOldUVCurveMate.Unlink();

	        pRailMate.CurveUV = pUvCurveNew;
          }
      }
  }

/// <summary>
    /// Produces a copy of the Fillet geometry.
    /// Copy members only are copied.
    /// </summary>
    /// <param name="pFilletGeomToCopy"> Fillet struct to copy </param>

    public void Copy(IwFilletGeom pFilletGeomToCopy)
    {
        IwAssert.NotNull(pFilletGeomToCopy);

        // Copies between different solvers are not supported and assert.
        if(m_pFilletSolver != pFilletGeomToCopy.m_pFilletSolver)
        {
          IwAssert.Fails();
        }

        if(pFilletGeomToCopy.FilletSurface != null) {
          FilletSurface = pFilletGeomToCopy.FilletSurface.Copy() as IwBSplineSurface;
        }

        if(pFilletGeomToCopy.CenterLineCurve != null) {
          pFilletGeomToCopy.CenterLineCurve.Copy(out m_pCenterLineCurve);
        }

        for(int i = 0; i < 2; i++) {
	        m_dDeviations[i]    = pFilletGeomToCopy.m_dDeviations[i];

	        IwFilletEdge pRail 			= pFilletGeomToCopy.GetRail(i)!;
	        IwFilletEdge pRailEdge		= GetRail(i)!;

	        pRailEdge.SetFilletEdgeType(pRail.FilletEdgeType);
	        pRailEdge.SetOriginalFace(pRail.OriginalFace!);
	        pRailEdge.SetOriginalEdge(pRail.GetOriginalEdge()!);


	        IwBSplineCurve? pRailCurve = (IwBSplineCurve?)pRail.Curve;
	        if(pRailCurve != null) {
	            IwBSplineCurve pRailCurvePrime = new IwBSplineCurve(pRailCurve)!;
	            pRailEdge.Curve = pRailCurvePrime;
	            pRailCurvePrime.OwningEdge = pRailEdge;

	            IwExtent1d rCurvInterval = pRailCurvePrime.NaturalInterval;
	            pRailEdge.Interval = rCurvInterval;
	        }

	        IwFilletEdgeuse pRailEdgeuse    = (IwFilletEdgeuse)pRail.PrimaryEdgeuse!;
	        IwCurve? uvCurve    = pRailEdgeuse.UVTrimCurve;


	        if(uvCurve != null) {
		        IwCurve? uvCopy;
		        uvCurve.Copy(out uvCopy);

				IwFilletEdgeuse pRailEdgeuseCopy = (IwFilletEdgeuse)pRailEdge.PrimaryEdgeuse!;
				if(pRailEdgeuseCopy != null) {
					pRailEdgeuseCopy.CurveUV = uvCopy;
		        }
	        }

	        uvCurve = pRailEdgeuse.Mate!.UVTrimCurve;
	        if(uvCurve != null) {
		        IwCurve? uvCopy;
		        uvCurve.Copy(out uvCopy);

				IwFilletEdgeuse pRailEdgeuseCopy = (IwFilletEdgeuse)pRailEdge.PrimaryEdgeuse!.Mate!;
				if(pRailEdgeuseCopy != null) {
					 pRailEdgeuseCopy.CurveUV = uvCopy;
		        }
	        }
        }
  }

    /// <summary>
    /// Finds the tangent of an pFillet edge at a end point.
    /// </summary>
    /// <param name="lRailIndex"> --> Pick from pFilGeom rails (vary from 0 to 1 )</param>
    /// <param name="lEndIndex"> --> Pick from pFilGeom rails end (vary from 0 to 1) </param>
    /// <param name="rbFoundTangent"> <-- Whether the pFilGeom have a tangent class</param>
    /// <param name="rTangent"> <-- Calculated tangent </param>

    public void FindEdgeTangentAtPoint(int lRailIndex, int lEndIndex, out bool rbFoundTangent, ref IwVector3d rTangent)
    {
        rbFoundTangent = false;
        IwFilletEdge rRailIndex = m_vRails[lRailIndex]!;
        IwFilletVertex rEndIndex = (IwFilletVertex)rRailIndex.Vertex!;

        if(lEndIndex != 0) // meaning other vertex
	        rEndIndex= (IwFilletVertex) rRailIndex.GetOtherVertex(rEndIndex)!;

        if(rEndIndex!.PointClassType == IwPointClassType.Edge) {
	        double trueParam = rEndIndex.OriginalCurveParameter;
            Span<IwVector3d> pt = stackalloc IwVector3d[2];

	        IwEdge edge = (IwEdge)rEndIndex.PointClassObject!;
	        IwAssert.NotNull(edge);
	        IwCurve curve = edge.Curve!;
	        IwAssert.NotNull(curve);

	        curve.Evaluate(trueParam, 1, true, pt);

	        // Near-zero derivatives give no tangent, and rbFoundTangent stays false.
	        if(pt[1].LengthSquared() > 1e-20) {
	            pt[1].Unitize();
	            rTangent        = pt[1];
	            rbFoundTangent  = true;
	        }
    	} else if(rEndIndex.PointClassType == IwPointClassType.Face) {
        	return;
    	} else if(rEndIndex.PointClassType == IwPointClassType.Vertex) {
        	return;
    	}
  }

    /// <summary>
    /// Puts a pFillets edges into the reference output pFilletedge vector list.
    /// </summary>
    /// <param name="rEdges"> --> reference output pFillet edge vector list </param>
    public void GetFilletEdges(List<IwFilletEdge>rEdges)
    {
        rEdges.AddRange(m_vEdges);
  }

    /// <summary>
    /// Puts a pFillets vertices info into the reference output list
    /// </summary>
    /// <param name="rVerts"> --> reference output list </param>
    public void GetFilletVerts(List<IwFilletVertex>rVerts)
    {
        rVerts.AddRange(m_vVertices);
  }

    /// <summary>
    /// Gets a particular rail from the pFillets struct.
    /// </summary>
    /// <param name="lIndex"> Index of the rail you want </param>
    public IwFilletEdge? GetRail(int lIndex)
    {
        return m_vRails[lIndex]!;
  }

    /// <summary>
    ///  Gets the rail vertexuse at a specific index.
    /// </summary>
    /// <param name="lRailIndex"> --> Rail Index (0 or 1)</param>
    /// <param name="lEndIndex">  --> end index (0 or 1)</param>
    public IwFilletVertexuse? GetRailVertexuse(int lRailIndex, int lEndIndex)
    {
        IwAssert.IsTrue((lRailIndex < 2));
        IwAssert.IsTrue((lEndIndex  < 2));

        IwFilletEdge pRailEdge = m_vRails[lRailIndex]!;
        IwAssert.IsTrue((pRailEdge != null));

        IwFilletEdgeuse pRailEUPrime = (IwFilletEdgeuse)pRailEdge!.PrimaryEdgeuse!;
        IwAssert.IsTrue((pRailEUPrime != null));

        // Vertex uses are read from the same-oriented use. End 1 is its mate.
        if(pRailEUPrime!.Orientation == IwOrientationType.OppositeOrientation)
                pRailEUPrime = (IwFilletEdgeuse)pRailEUPrime.Mate!;


        if(lEndIndex != 0)
                pRailEUPrime = (IwFilletEdgeuse)pRailEUPrime.Mate!;

        return (IwFilletVertexuse)pRailEUPrime.Vertexuse!;
  }
    /// <summary>
    /// Gets a pFillets vertex.
    /// </summary>
    /// <param name="lRailIndex"> rail index (0 or 1) </param>
    /// <param name="lEndIndex"> end index (0 or1)</param>
    public IwFilletVertex? GetRailVertex(int lRailIndex, int lEndIndex)
    {
        return (IwFilletVertex)GetRailVertexuse(lRailIndex, lEndIndex)!.Vertex!;
	}

    /// <summary>
    /// Gets the flag that tells if the vertex might have to be split on opposite ends.
    /// </summary>
    public bool GetSplitFlag()
    {
        return (m_bNeedSplit);
  }

    /// <summary>
    /// Gets the status of the pFillet geometry.
    /// </summary>
    public IwFilStatus GetStatus()
    {
        return (m_eStatus);
  }

    /// <summary>
    /// Insert the intersection topology into the pFillet geometry
    /// </summary>
    /// <param name="pFilletBrep"> IwBrep for the pFillet</param>

	public void InsertIntersectionTopology(IwBrep? pFilletBrep = null)
  {
    IwFilletSolver pFilletSolver = m_pFilletSolver!;
    IwFilletExecutive pFilletExec = pFilletSolver.FilletExecutive!;
    IwTopologyIntersector pTopInter = pFilletExec.TopologyIntersector!;
    IwSurface filletSurface = FilletSurface!;

    List<IwCurve> rGlobal3DCurves = new List<IwCurve>();
    List<IwCurve> rGlobalUV2   = new List<IwCurve>();
    List<IwCurve> rGlobalUV3   = new List<IwCurve>();
    List<IwTsectCurveType> rICTypes     = new List<IwTsectCurveType>();
    List<double> rParams = new List<double>();

    for(int i = 0; i < 2; i++)
    {
      List<IwFilletEdge> rRails = new List<IwFilletEdge>();
      rRails.Add(m_vRails[i]!);
      if(i == 0) {
        rRails.AddRange(m_vOtherRails1);
      } else {
        rRails.AddRange(m_vOtherRails2);
      }
      for(int j = 0; j < rRails.Count; j++)
      {
        IwFilletEdge pRailE = rRails[j]!;
        if(pRailE.Curve!.IsDegenerate())
            continue;

        IwFace? pFaceV = pRailE.OriginalFace;
        if(pFaceV == null)
            continue;

        //look for attributes of edges on this surface
        pFaceV.Brep.MakeComposites = true;

        IwEdge? pOrigEdge = pRailE.GetFilletBrepEdge();
        if(pOrigEdge == null)
            continue;

        if(!pOrigEdge.ContainsAttribute(pFilletExec.m_pAttributeE!))
            continue;

        bool oldIgnore = pTopInter.m_bIgnoreTangency;

        // Tangency handling is switched only for cliff side patch rails. The finally block
        // restores it even when the loop continues early.
        try{
          if(    this.FilletGeomType == IwFilletGeomType.IW_FG_CLIFF_SIDE_PATCH
            && pRailE.FilletEdgeType == IwFilletEdgeType.IW_FE_RAIL) {
            pTopInter.m_bIgnoreTangency = false;
          }

	          IwExtent3d? dmn = pRailE.Curve!.CalculateBoundingBox(false);
	          if (!dmn.HasValue)
		          continue;

          bool bDummy;

          pTopInter.MergeCurveOnSurfaces(pFaceV.Surface, null,
              pOrigEdge.Tolerance,
              pRailE.Curve!, dmn.Value,
              pRailE.GetOriginalUVCurve()!,
              null,
              null,
              pOrigEdge,
              out bDummy);

          pTopInter.RegisterExistingSSI(pFaceV.Surface, filletSurface,
              false, rGlobal3DCurves,
              rGlobalUV3, rGlobalUV2,
              rICTypes, rParams, false);

        } finally {
          pTopInter.m_bIgnoreTangency = oldIgnore;

        }
        // Here we have not done side faces.
      }

    }

    // look for side edges
    for(int i = 0; i < m_vSideEUs.Count; i++)
    {
        IwFilletEdge pEdge = (IwFilletEdge)m_vSideEUs[i].Edge!;

        IwFace? pFaceV = pEdge.OriginalFace;
        if(pFaceV == null)
            continue;

        IwEdge? pOrigEdge = pEdge.GetFilletBrepEdge();
        if(pOrigEdge == null)
            continue;

        if(!pOrigEdge.ContainsAttribute(pFilletExec.m_pAttributeE!))
            continue;

        if(pOrigEdge.IsManifold())
            continue;

        IwBrep pOrigBrep = pFaceV.Brep!;
        IwSurface? pOrigSurface = pFaceV.Surface!;
        IwCurve? pOrigUVCurve  = pEdge.GetOriginalUVCurve();

        // for unions of blends and fillets in other places
        // On a side face list instead of rectangle sides.
        if(pFilletBrep!=null && pEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE) {

          IwExtent1d dom = pEdge.Interval;
          IwVector3d pt = default(IwVector3d);
          pOrigUVCurve!.EvaluatePoint(dom.Evaluate(0.5), out pt);
          const bool bInside    = true;
          const bool bTestProx  = true;
          IwPointClass classify = default(IwPointClass);
          pFaceV.PointClassify(new IwVector2d(pt.x, pt.y), bInside, bTestProx, ref classify);

          if(classify.PointClass == IwPointClassType.Inside)
          {
            //get the surface copy this face into the pFillet brep
            IwSurface? copySurface = null;
            pOrigSurface!.CopyAndAddAnalytics(out copySurface);

            IwFace? newSideFace = null;
            pFilletBrep.CreateFaceFromSurface(copySurface, copySurface.NaturalUVDomain, out newSideFace);

            //copy the brep
            IwBrep tmpBrep = new IwBrep();
            double tol = pFaceV.Tolerance;
            tmpBrep.SetTolerance(tol, false);
            List<IwFace> rFaceList = new List<IwFace>();
            rFaceList.Add(pFaceV);
            pOrigBrep!.CopyFaces(rFaceList, tmpBrep, null);
            tmpBrep.GetFaces(rFaceList);
            IwFace pCopyOfSideFace = rFaceList[0];

            //merge the copied face with the copied surface- to take advantage of the edge curve drops.
            //use our geoemtry toler so we can drop.

            IwTopologyIntersector topolInter = new IwTopologyIntersector(pFilletBrep, tmpBrep, tol, 0.3490658503988659);
            List<IwFace> rFacesOnCopy = new List<IwFace>();
            List<IwFace> rModifiedColinears = new List<IwFace>();
            topolInter.MergeCoincidentSurfaces(copySurface, pCopyOfSideFace.Surface!, rFacesOnCopy, rModifiedColinears);
            //merges with a face that is copied.

            //now we delete the orig face -- this should only kill us off.
            if(rFacesOnCopy.Count != 1)
            {
              IwAssert.Fails();
        }

            pFilletBrep.DeleteFace(rFacesOnCopy[0]);

            //the bounding curve is the new copied face - if we can get the bounding vertex.s

            newSideFace = copySurface.OwningFace;
            List<IwVertex> rFilVerts = new List<IwVertex>();
            newSideFace!.GetVertices(rFilVerts);

            //Which vertex pair should we use?
            IwCurve? pCurv = pEdge.Curve;
            IwVector3d pStart = default(IwVector3d);
            pCurv!.EvaluatePoint(dom.Min, out pStart);

            // Starts above any real distance so the first vertex always becomes the nearest.
            double dMinDis = 1.7976931348623158e+307;
            IwVertex? pStartVertex = null;
            for(int n = 0; n < rFilVerts.Count; n++)
            {
              IwVertex pFilVert = rFilVerts[n];
              IwVector3d pt2 = pFilVert.Point;
              double dis = pt2.DistanceBetween(pStart);
              if(dis < dMinDis) {
                dMinDis      = dis;
                pStartVertex = pFilVert;
              }
            }

            IwVector3d pEnd = default(IwVector3d);
            pCurv.EvaluatePoint(dom.Max, out pEnd);

            double dMinEndDis = 1.7976931348623158e+307;
            IwVertex? pEndVertex = null;
            for(int n = 0; n < rFilVerts.Count; n++)
            {
              IwVertex pFilVert = rFilVerts[n];
              IwVector3d pt2    = pFilVert.Point;
              double dis = pt2.DistanceBetween(pEnd);
              if(dis < dMinEndDis) {
                dMinEndDis   = dis;
                pEndVertex   = pFilVert;
              }
            }

            // Vertices farther than the face tolerance are still used, but a message is logged.
            if(dMinDis > tol || dMinEndDis > tol) {
              IwAssert.Message("Possible problem in merging side curve");
            }

            //get the curve and UV curve and copy them - tell them they are done.....

            IwCurve? newCurveCopy = null;
            pEdge.Curve.Copy(out newCurveCopy);

            IwCurve? newOrigCurveCopy = null;
            pOrigUVCurve!.Copy(out newOrigCurveCopy);

            IwEdge? pFacLink1   = null;
            IwLoop? pLink2  = null;
            IwFace? pFacLink3      = null;

            //MakeEdgeInFace needs points, so we do it with the start and end of the side curve.

            pFilletBrep.MakeEdgeInFace(
              newSideFace,
              pStartVertex,
              pEndVertex,
              newCurveCopy,
              newOrigCurveCopy as IwBSplineCurve,
              dom,
              IwOrientationType.SameOrientation,
              newSideFace.Tolerance,
              out pFacLink1,
              out pLink2,
              out pFacLink3
              );

            IwAssert.NotNull(pFacLink3);

            //find the correct edge - orient it - link one of the faces - delete the other.

            IwVector3d[] rPts = new IwVector3d[2];
            newCurveCopy.Evaluate(dom.Min, 1, true, rPts);
            IwVector3d pFilTan = rPts[1];

            IwEdgeuse pEUse = pFacLink1!.PrimaryEdgeuse!;
            if(pEUse.Orientation != IwOrientationType.SameOrientation)
            {
              pEUse = pEUse.Radial!;
            }

            pEUse = pEUse.CWEdgeuse!;

            IwEdge? pCrossLinkEdge= pEUse.Edge!;
            IwExtent1d dom2= pCrossLinkEdge.Interval;
            IwCurve? curve2 = pCrossLinkEdge.Curve!;
            IwVector3d pCrossTan = default(IwVector3d);

            if(pEUse.Orientation == IwOrientationType.SameOrientation)
            {
              curve2.Evaluate(dom2.Max, 1, true, rPts);
              pCrossTan = rPts[1];
            }
            else
            {
              curve2.Evaluate(dom2.Min, 1, true, rPts);
              pCrossTan = (-rPts[1]);
            }

            double pFilAngle;
            pFilTan.AngleBetweenInRadians(pCrossTan, out pFilAngle);

            // Set which one to stay
            IwFace pFacLink3_2 = null;
            IwFace pNear       = pEUse.Face!;

            if(pNear==newSideFace)
            {
              pFacLink3_2 = pFacLink3!;
            }
            else
            {
              pFacLink3_2 = newSideFace;
            }

            // If the fillet tangent turns past a right angle from the cross edge, the face to keep
            // and the face to delete swap.
            if(pFilAngle>0.5*PI)
              Swap(ref pFacLink3_2, ref pNear);

            //insert the face for deletion at the end.
            List<IwFace> rDeleteFaceList = new List<IwFace>();
            rDeleteFaceList.Add(pNear);
            pFilletBrep.DeleteFacesAndSurroundingWireEdgesVertices(rDeleteFaceList, false, true);

            //take both vertex pairs
            IwVertex pLeft1  = pOrigEdge.StartVertex!;
            IwVertex pRight1 = pOrigEdge.GetOtherVertex(pLeft1)!;
            IwVertex pLeft2  = pFacLink1.StartVertex!;
            IwVertex pRight2 = pFacLink1.GetOtherVertex(pLeft2)!;

            // Both ends are glued. The second glue is skipped when the new edge is closed on one
            // vertex.
            pFilletBrep.GlueVertices(pLeft1, pLeft2, null);

            if(pLeft2 != pRight2)
            {
              pFilletBrep.GlueVertices(pRight1, pRight2, null);
            }

            //on a profile, the vertex at each end of a cylindrical cap probably match...  In other places,
            //this is not true.  This seems the best test.

            pFilletBrep.GlueEdgesGeneral(pOrigEdge, IwOrientationType.SameOrientation, pOrigEdge.Tolerance, false, pFacLink1);

            //need to go get those side edges that were colinear.

            List<IwEdge> rSideEdges = new List<IwEdge>();
            pFacLink3_2.GetEdges(rSideEdges);
            for(int n=0;n<rSideEdges.Count;n++)
            {
            	IwEdge? pOverLapEdge = rSideEdges[n];
            	if(pOverLapEdge == pOrigEdge)
				    	continue;

            	IwCurve? pCurvToJoin = pOverLapEdge.Curve;

            	IwExtent3d? dmn = pCurvToJoin!.CalculateBoundingBox(false);

            	if (!dmn.HasValue)
	            continue;

				bool bDummy;
	            pTopInter.MergeCurveOnSurfaces(pOrigSurface, null,
        	      pOrigEdge.Tolerance,
	              pOverLapEdge.Curve!, dmn.Value,
	              null,
	              null,
	              null,
	              pOverLapEdge,
	              out bDummy);


	            pTopInter.RegisterExistingSSI(pOrigSurface, copySurface,
		            false, rGlobal3DCurves,
		            rGlobalUV3, rGlobalUV2,
		            rICTypes, rParams, false);
            }
            // A merged side face is complete, so the general merge below is skipped.
            continue;
          }
        }

            //look for atributes of edges on this surface
            pFaceV.Brep.MakeComposites = true;

            if (pEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE)
            {
                pTopInter.MergeFilletEdgeOnSurfaces(pOrigSurface, pOrigEdge.Tolerance,
                    pEdge.Curve!, pOrigUVCurve!, pOrigEdge, out bool bDummy);

            }
            else {
                IwExtent3d? dmn = pEdge.Curve!.CalculateBoundingBox(false);
                if (!dmn.HasValue)
                    continue;
                pTopInter.MergeCurveOnSurfaces(pOrigSurface, null,
                    pOrigEdge.Tolerance,
                    pEdge.Curve!, dmn.Value,
                    pOrigUVCurve!,
                    null,
                    null,
                    pOrigEdge,
                    out bool bDummy);
            }


            pTopInter.RegisterExistingSSI(pOrigSurface, filletSurface, false, rGlobal3DCurves, rGlobalUV3, rGlobalUV2, rICTypes, rParams, false);
    }

    for(int s = 0; s < 2; s++)
    {
        IwVertex? pVert = m_pFilletSolver!.GetVertex(s);
        if(pVert == null)
            continue;

        // Capped ends already have closed boundaries. Only uncapped ends register intersections
        // with the faces around the corner vertex.
        if(m_bCapped[s])
            continue;

        //catch intersections with the faces around the uncapped end.
        List<IwFace> rCapFaces = new List<IwFace>();
        pVert.GetFaces(rCapFaces);

        for(int n=0;n<rCapFaces.Count;n++)
        {
        	IwFace? pCapFace = rCapFaces[n];
    	    //catch any surface belonging on these faces
	        pTopInter.RegisterExistingSSI(
	            pCapFace.Surface,
	            filletSurface,
	            false,
	            rGlobal3DCurves,
	            rGlobalUV3, rGlobalUV2,
	            rICTypes, rParams, false);
        }
    }
  }

    /// <summary>
    /// FILETBREPMANAGER FUNCTIONS :
    /// Essentially makes the face of a specific pFillet geometry and insert it the selected
    /// Brep for the pFillet.
    /// </summary>
    /// <param name="pBrep"> A IwBrep to make the face off </param>

    public void MakeFaceBrep(IwBrep pBrep)
  {
     IwAssert.NotNull(FilletSurface);

     // Blend geometries become one untrimmed face over the whole domain.
     if(this.FilletGeomType == IwFilletGeomType.IW_FG_BLENDS) {
         IwFace? pBlendFace = null;
         pBrep.CreateFaceFromSurface(FilletSurface!, FilletSurface!.NaturalUVDomain, out pBlendFace);
         return;
     }

     int lFirstIndex = 0;
     bool bRectangle  = false;
     if(this.FilletGeomType != IwFilletGeomType.IW_FG_CLIFF_SIDE_PATCH) {
         bRectangle = true;
         IwVector3d[] pTestPts = new IwVector3d[2];
         for(int y = 0; y < 2; y++) {
            IwFilletEdge pTestRail   = m_vRails[y];
            IwEdgeuse? pFilEUPrime = pTestRail.PrimaryEdgeuse;

            IwAssert.NotNull(pFilEUPrime);
            IwCurve? pUVCurve = pFilEUPrime!.UVTrimCurve;
            IwAssert.NotNull(pUVCurve);
            IwExtent1d pFilRailIntv = pTestRail.Interval;
            pUVCurve!.EvaluatePoint(pFilRailIntv.Evaluate(0.5), out pTestPts[y]);
            }

          // The rail whose UV midpoint has the smaller v goes first. This keeps the boundary loop
          // in a consistent direction on the surface.
          if(pTestPts[0].y > pTestPts[1].y)
            lFirstIndex = 1;
      }

    // WHY IS THIS CHECK NEEDED :
    // Because at times pFillet adds extra face of the only end of the rectangle rails.  Which
    // causes adequate problems for us.
    // So we need to check if we can make a rectangular face out of it or not.

      IwExtent2d dom = FilletSurface!.NaturalUVDomain;
      IwVector2d vDiagonal = dom.DiagonalVector;

      double dUVFitTolerance= this.m_pFilletSolver!.ApproximationTol;

      if(bRectangle)
      {
             // For a rectangle, the fit tolerance scales with the UV domain: 0.1% of the
             // diagonal's u plus v. For example, a 1 by 10 domain gives 0.011.
             dUVFitTolerance= .001* (vDiagonal.x+ vDiagonal.y);
      }

      List<IwOrientationType> rOrients1 = new List<IwOrientationType>();
      List<IwOrientationType> rOrients2 = new List<IwOrientationType>();
	  List<IwOrientationType> rOrients3 = new List<IwOrientationType>();
	  List<IwOrientationType> rOrients4 = new List<IwOrientationType>();
      List<IwCurve> rCurveList1 = new List<IwCurve>();
      List<IwCurve> rCurveList2 = new List<IwCurve>();
      List<IwCurve> rCurveList3 = new List<IwCurve>();
      List<IwCurve> rCurveList4 = new List<IwCurve>();
      List<IwCurve> rUVCurveList1 = new List<IwCurve>();
      List<IwCurve> rUVCurveList2 = new List<IwCurve>();
      List<IwCurve> rUVCurveList3 = new List<IwCurve>();
      List<IwCurve> rUVCurveList4 = new List<IwCurve>();

      IwFilletEdge pFilRail    = m_vRails[lFirstIndex];
      IwVertex pOrigRail     = pFilRail.Vertex!;
      IwVertex pOtherOrigRail= pFilRail.GetOtherVertex(pOrigRail)!;
      rCurveList1.Add(pFilRail.Curve!);
      rOrients1.Add(IwOrientationType.SameOrientation);

      IwEdgeuse? pFilRailEU = pFilRail.PrimaryEdgeuse;
      IwAssert.NotNull(pFilRailEU);
      IwCurve? railUVCurve  = null;
      if(bRectangle)
        railUVCurve = pFilRailEU!.UVTrimCurve;
      rUVCurveList1.Add(railUVCurve!);

      // Reversed primary use swaps the rail's start and end vertices, so pOrigRail is always the
      // start of the boundary as traversed.
      if(pFilRailEU!.Orientation == IwOrientationType.OppositeOrientation)
      {
    	  Swap(ref pOrigRail, ref pOtherOrigRail);
      }

      // Finding the other rail edge and inserting them into the vector list.
      List<IwFilletEdge>? pOtherRailsVect;
      pOtherRailsVect = m_vOtherRails1;

      if(lFirstIndex == 1)
          pOtherRailsVect = m_vOtherRails2;

      int nOtherRailsVect1 = pOtherRailsVect.Count;
      for(int i = 0; i < nOtherRailsVect1; i++)
      {
        IwFilletEdge pOtherFilRail = pOtherRailsVect[i]!;
        rCurveList1.Add(pOtherFilRail.Curve!);
        rOrients1.Add(IwOrientationType.SameOrientation);

        pFilRailEU = pOtherFilRail.PrimaryEdgeuse;
        IwAssert.NotNull(pFilRailEU);
        rUVCurveList1.Add(pFilRailEU!.UVTrimCurve!);

        // The last extra rail of the first chain supplies the far vertex, because the chain's end
        // moves to the final split piece.
        if(i == (nOtherRailsVect1-1))
        {
          IwVertex pOrigOtherRail= pOtherFilRail.Vertex!;
          pOtherOrigRail = pOtherFilRail.GetOtherVertex
                  (pOrigOtherRail)!;
    	}
      }

      pFilRail    = m_vRails[1 - lFirstIndex];
      IwVertex pOrigRail1 = pFilRail.Vertex!;
      IwVertex pOtherOrigRail1 = pFilRail.GetOtherVertex
              (pOrigRail1)!;

      pOtherRailsVect = m_vOtherRails2;

      if(lFirstIndex == 1)
          pOtherRailsVect = m_vOtherRails1;

      int nOtherRailsVect2 = pOtherRailsVect.Count;
      // The second chain is walked in reverse with opposite orientation, so the loop comes back
      // along the other side.
      for(int i = 1; i <= nOtherRailsVect2; i++)
      {
        IwFilletEdge pOtherFilRail= pOtherRailsVect[nOtherRailsVect2 - i]!;
        rCurveList2.Add(pOtherFilRail.Curve!);
        rOrients2.Add(IwOrientationType.OppositeOrientation);

        pFilRailEU = pOtherFilRail.PrimaryEdgeuse;
        IwAssert.NotNull(pFilRailEU);
        rUVCurveList2.Add(pFilRailEU!.UVTrimCurve!);

        if(i == 1)
      {
          IwVertex pOrigOtherRail = pOtherFilRail.Vertex!;
          pOtherOrigRail1 = pOtherFilRail.GetOtherVertex
                  (pOrigOtherRail)!;
      }
    }

      pFilRailEU = pFilRail.PrimaryEdgeuse;
      IwAssert.NotNull(pFilRailEU);
      // The main second rail goes last in its chain because of the reversed traversal.
      railUVCurve = pFilRailEU!.UVTrimCurve;
      rUVCurveList2.Add(railUVCurve!);
      rCurveList2.Add(pFilRail.Curve!);
      rOrients2.Add(IwOrientationType.OppositeOrientation);
      if(pFilRailEU!.Orientation == IwOrientationType.OppositeOrientation)
      {
        Swap(ref pOrigRail1, ref pOtherOrigRail1);
      }

      // The first join runs from the far end of the first rail chain to the far end of the second.
      // It must come before the second rail chain is appended, so the curve list stays in boundary
      // order.
      JoinTwoFilletVertsByCurves(this, pOtherOrigRail, pOtherOrigRail1,
                      m_vSideEUs,
                      dUVFitTolerance,
                      rCurveList1,
                      rUVCurveList1,
                      rOrients1,
                      out bool rbMadeConnection);

      m_bCapped[1] = false;

      // Only rectangular patches are capped. A failed join on a cliff side patch leaves the
      // boundary open, to be trimmed with model-space curves below.
      if(bRectangle && !rbMadeConnection) {
          m_bCapped[1] =true;
                JoinVertsByCapping(
                    m_pFilletSolver!.ApproximationTol,
                    FilletSurface,
                    rUVCurveList1[rUVCurveList1.Count-1],
                    IwOrientationType.SameOrientation,
                    rUVCurveList2[0],
                    IwOrientationType.SameOrientation,
                    rCurveList3,
                    rUVCurveList3,
                    rOrients3);

                rCurveList1.AddRange(rCurveList3);
                rUVCurveList1.AddRange(rUVCurveList3);
                rOrients1.AddRange(rOrients3);
      }

      rCurveList1.AddRange(rCurveList2);
      rUVCurveList1.AddRange(rUVCurveList2);
      rOrients1.AddRange(rOrients2);


      // The second join closes the loop from the start of the second rail back to the start of the
      // first. The last curve in the list is now the second rail, so its orientation drives the
      // end point.
      JoinTwoFilletVertsByCurves(this, pOrigRail1, pOrigRail,
                  m_vSideEUs,
                  dUVFitTolerance,
                  rCurveList1,
                  rUVCurveList1,
                  rOrients1,
                  out rbMadeConnection);

      m_bCapped[0] = false;

      if(bRectangle && !rbMadeConnection) {
                m_bCapped[0] =true;

                JoinVertsByCapping(
                    m_pFilletSolver!.ApproximationTol,
                    FilletSurface,
                    rUVCurveList1[rUVCurveList1.Count-1],
                    IwOrientationType.OppositeOrientation,
                    rUVCurveList1[0],
                    IwOrientationType.OppositeOrientation,
                    rCurveList4,
                    rUVCurveList4,
                    rOrients4);

                rCurveList1.AddRange(rCurveList4);
                rUVCurveList1.AddRange(rUVCurveList4);
                rOrients1.AddRange(rOrients4);
      }
      // Deleting ZERO LENGTH CURVES or DEGENERATE CURVES.
      for(int i = rCurveList1.Count-1 ;i >=0; i--)
      {
        if(rCurveList1[i].IsDegenerate())
        {
               rCurveList1.RemoveAt(i);
               rUVCurveList1.RemoveAt(i);
               rOrients1.RemoveAt(i);
        }
      }


      List<int> rCurveSegLists = new List<int>();
      rCurveSegLists.Add(rCurveList1.Count);

      // One missing UV curve makes the face non-rectangular. It is then trimmed from 3D curves
      // only, so the UV lists are not copied or used.
      for(int i = 0; i < rUVCurveList1.Count; i++)
      {
        if(rUVCurveList1[i] == null)
      {
          bRectangle = false;
          break;
      }
    }

       // Curves are copied before the face is built, because the brep takes ownership of the
       // curves it receives while the originals stay on the rails.
       for(int i = 0; i < rCurveList1.Count; i++)
       {
        rCurveList1[i].Copy(out IwCurve pCurvePtr);
        rCurveList1[i] = pCurvePtr;


        if(bRectangle)
        {
          IwAssert.NotNull(rUVCurveList1[i]);
          rUVCurveList1[i]!.Copy(out IwCurve pCurvePtrUV);
          rUVCurveList1[i] = pCurvePtrUV;
        }
      }

      List<IwVector3d> rMidPtList = new List<IwVector3d>();
      if(!bRectangle)
      {
       bool bReverseCurves = false;
       IwTrimmingTools.TrimSurfaceWithModelSpaceCurves(pBrep.InfiniteRegion!, dUVFitTolerance, rCurveSegLists,
         rCurveList1, rOrients1, rMidPtList, FilletSurface, dom, IwOrientationType.SameOrientation, true, false,
         false,
         bReverseCurves);
       return;
      }

       pBrep.MakeFaceWithCurves(pBrep.InfiniteRegion!, rCurveSegLists,
        rCurveList1, rUVCurveList1,
        rOrients1, rMidPtList, FilletSurface, dom,
         IwOrientationType.SameOrientation, out _, out _, out _);
    }

    /// <summary>
    /// Makes gap filler after the vertices fail to make connections.
    /// (In case of cliff corner - The outer most cliff vertex can be put adjacent to cliff corner vertex )
    /// </summary>
    public void MakeGapFiller()
    {
      IwSurface pSrf1 = m_pFilletSolver!.LastFilletGeom!.FilletSurface!;

      IwFilletVertex[] rOrigVertices = new IwFilletVertex[2];
      IwFilletVertex[] rOtherVertices= new IwFilletVertex[2];
      IwVertex? tmp1;
      IwVertex? tmp2;

      // Get the original vertex and the otherve vertex from the selected rail (0 and 1)
      for(int i = 0; i < 2; i++)
      {
        IwFilletEdge pRail1 = m_vRails[i]!;
        tmp1 = pRail1.Vertex;
        tmp2 = pRail1.GetOtherVertex(tmp1!);
        rOrigVertices[i]  = (IwFilletVertex)tmp1!;
        rOtherVertices[i] = (IwFilletVertex)tmp2!;
      }

      IwExtent2d rSrfDom = pSrf1.NaturalUVDomain;
      IwVector2d vMax    = rSrfDom.Max;
      IwVector3d vUMax   = default(IwVector3d);
      IwVector3d vUMin   = default(IwVector3d);

      pSrf1.EvaluatePoint(vMax, out vUMax);

      vMax.y = rSrfDom.Min.y;
      pSrf1.EvaluatePoint(vMax, out vUMin);

      double dTol = m_pFilletSolver.ApproximationTol;
      // 99 marks that no other-vertex matched a surface corner.
      int iToChg = 99;
      IwVector3d pNewLoc = default(IwVector3d);

      for(int i = 0; i < 2; i++) {
	    IwVector3d vLoc = rOtherVertices[i]!.Point;
	    // An other-vertex at the v-max corner is moved to the v-min corner, and the other way
	    // round. The last match wins.
	    if(vLoc.DistanceBetween(vUMax)<dTol) {
			pNewLoc = vUMin;
	    } else 	if(vLoc.DistanceBetween(vUMin)>dTol)
	        continue;
	    else
			pNewLoc = vUMax;

	      iToChg = i;
      }

      if(iToChg == 99) {
	    IwAssert.Fails();
      }

      // The opposite rail's start becomes a mate placed at the swapped corner, and the matched
      // start takes over the edge-crossing type.
      rOrigVertices[1 - iToChg].TypeOfVertex = IwFilletVertexType.IW_FV_MATE;
      rOrigVertices[1 - iToChg].Point        = pNewLoc;

      IwFilletVertexType vertType = rOtherVertices[iToChg].TypeOfVertex;
      IwAssert.IsTrue( vertType == IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE);

      rOrigVertices[iToChg].TypeOfVertex =  vertType;
      rOrigVertices[iToChg].Point        = rOtherVertices[iToChg].Point;
      rOtherVertices[iToChg].TypeOfVertex   =  IwFilletVertexType.IW_FV_MATE;
      rOtherVertices[iToChg].SetMate(0, rOtherVertices[1-iToChg]);
      rOtherVertices[1-iToChg].SetMate(0, rOtherVertices[iToChg]);

      List<IwVertexuse> rVertUses = new List<IwVertexuse>();
      IwFilletVertexuse? nearFace = null;

      rOtherVertices[1-iToChg].GetVertexuses(rVertUses);

      for(int i = 0; i < rVertUses.Count && nearFace == null; i++)
      {
		IwFilletEdge pEdge = (IwFilletEdge)rVertUses[i].Edgeuse!.Edge!;
		if(pEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_RAIL && pEdge != m_vRails[1-iToChg]) {
	    	nearFace = (IwFilletVertexuse)rVertUses[i];
		}
      }

      IwAssert.NotNull(nearFace);

      // The new location comes from the UV recorded on the neighbouring rail's intersection,
      // evaluated on its face.
      IwVector2d vUVNew = nearFace!.IntersectionPoint!.m_vUVCurvePV[iToChg,0];

      rOtherVertices[iToChg].GetVertexuses(rVertUses);
      IwFace? pNearFace = null;

      for(int i = 0; i < rVertUses.Count && pNearFace == null; i++) {
	    	IwFilletEdge pEdge = (IwFilletEdge)rVertUses[i].Edgeuse!.Edge!;
		    if(pEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_RAIL && pEdge != m_vRails[iToChg]) {
				    pNearFace = pEdge.OriginalFace;
			}
      	}

      IwAssert.NotNull(pNearFace);

      IwVector3d testpt = default(IwVector3d);
      pNearFace!.Surface!.EvaluatePoint(vUVNew, out testpt);
      rOtherVertices[iToChg].Point = testpt;
  }

    /// <summary>
    /// Makes a pFillet rail edge from the pFilGeom struct and the specified pseudobrep and the rNewRail pFilGeom rail.
    /// </summary>
    /// <param name="pPseudoBrep">  A IwFilletBrep to make the rails  </param>
    /// <param name="lRailIndex"> index of which rail to make (0 or 1)</param>
    /// <param name="rpNewRail"> reference to the new rail edge</param>
	public void MakeRailEdge(IwFilletBrep pPseudoBrep, int lRailIndex, out IwFilletEdge rpNewRail)
  {
    IwFilletEdge pNewEdge       = new IwFilletEdge(pPseudoBrep, null);
    IwAssert.NotNull(pNewEdge);

	pNewEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_RAIL);

    IwFilletEdgeuse pNewEdgeuse= new IwFilletEdgeuse(pPseudoBrep);
    IwAssert.NotNull(pNewEdgeuse);

    IwFilletEdgeuse pMateEdgeuse = new IwFilletEdgeuse(pPseudoBrep);
    IwAssert.NotNull(pMateEdgeuse);


    IwFilletVertexuse pPrimeFVU = new IwFilletVertexuse();

    IwAssert.NotNull(pPrimeFVU);

    pPrimeFVU.SetProperty(pNewEdgeuse);

    IwFilletVertexuse pMateFVU =
        new IwFilletVertexuse();

    IwAssert.NotNull(pMateFVU);

    IwFilletVertex pOrigVertex= new IwFilletVertex(pPseudoBrep, null);
    IwAssert.NotNull(pOrigVertex);

    IwFilletVertex pOtherVertex= new IwFilletVertex(pPseudoBrep, null);
    IwAssert.NotNull(pOtherVertex);

    // Inserting those vertices into the vertex list.
    pOrigVertex.VertexuseList.PostInsert(pPrimeFVU);
    pOtherVertex.VertexuseList.PostInsert(pMateFVU);
    pMateFVU.SetProperty(pMateEdgeuse);

    pNewEdge.EdgeuseList.PreInsert(pNewEdgeuse);
    pNewEdge.EdgeuseList.PostInsert(pMateEdgeuse);
    pNewEdgeuse.FilletVertexuse = pPrimeFVU;
    pMateEdgeuse.FilletVertexuse = pMateFVU;

    rpNewRail = pNewEdge;

    SetRail(lRailIndex, pNewEdge);
    m_vVertices.Add(pOrigVertex);
    m_vVertices.Add(pOtherVertex);
  }

  	/// <summary>
    /// Makes the pFillet rail edgeuses for pFilGeom
    /// </summary>
    ///<param name= "pPseudoBrep"> The pFilBrepManager to make the edgeuse in</param>
    ///<param name= "lRailIndex">  The rail index to make the rail edgeuse around (0 or 1) </param>
    ///<param name= "pFilVertex">  The pFilletVertex that is the basis for the edgeuse topology</param>
    ///<param name= "rpNewEdgeuse"> reference to the new edgeuse wanted </param>
    ///<param name= "eOrient">     the orietation of this edge </param>
    ///<param name= "pOptBelongingRail"> the belonging edge. (this or previous)</param>
    public void MakeRailEdgeuse(IwFilletBrep pPseudoBrep, int lRailIndex,
                        IwFilletVertex pFilVertex, out IwFilletEdgeuse? rpNewEdgeuse,
                        IwOrientationType eOrient = IwOrientationType.SameOrientation,
                        IwFilletEdge? pOptBelongingRail = null)
    {
      rpNewEdgeuse= null;
      if(lRailIndex == 99999999)
        {
          IwAssert.Fails();
        return;
      }

    IwFilletSolver pfilSolver = this.FilletSolver!;
    IwAssert.NotNull(pfilSolver);

    IwAssert.NotNull(pFilVertex);

    IwFilletEdgeuse pNewEdgeuse= new IwFilletEdgeuse(pPseudoBrep);
    IwAssert.NotNull(pNewEdgeuse);


    IwFilletVertexuse pNewFVU = new IwFilletVertexuse();
    IwAssert.NotNull(pNewFVU);

    pNewFVU.SetProperty(pNewEdgeuse);
    pNewEdgeuse.FilletVertexuse = pNewFVU;
    pFilVertex.VertexuseList.PostInsert(pNewFVU);
    pNewEdgeuse.FilletGeom = this;

	    IwFilletEdge? pRail = pOptBelongingRail;
    if(pRail == null)
        pRail = GetRail(lRailIndex);

    if(pRail == null) {
        pRail = new IwFilletEdge(pPseudoBrep, null);
        IwAssert.NotNull(pRail);
        pRail.SetFilletEdgeType(IwFilletEdgeType.IW_FE_RAIL);

        SetRail(lRailIndex, pRail);
    }

    IwEdgeuse pOrigEdgeuse = pfilSolver.GetEdgeuse(lRailIndex)!;
    IwAssert.NotNull(pOrigEdgeuse);

    pRail.SetOriginalFace(pOrigEdgeuse.Face!);

    // Some subtlety.  If the surface trims around
    // a seem, the end of the rail topology is pOrigEdgeuse,
    // and and the beginning should be the beginning of the face usage.
    if(eOrient != IwOrientationType.UnknownOrientation) {
        pNewEdgeuse.SetOrientation(eOrient);
    } else {
        pNewEdgeuse.SetOrientation(IwOrientationType.SameOrientation);
        IwVertex? pSrfVert = pOrigEdgeuse.Vertexuse!.Vertex;
        
        if(pSrfVert != pOrigEdgeuse.Mate!.Vertexuse!.Vertex)
        {
            IwVertex pIwVertWithIs = pFilVertex.FilletCorner!.FilletedVertex!;
            if(   (pOrigEdgeuse.Orientation == IwOrientationType.SameOrientation
                    && pIwVertWithIs !=pSrfVert)
            ||
                    (pOrigEdgeuse.Orientation == IwOrientationType.OppositeOrientation
                    && pIwVertWithIs ==pSrfVert))
            {
                pNewEdgeuse.SetOrientation(IwOrientationType.OppositeOrientation);
            }
        }
    }// For not given something

    // Same-orientation uses go to the front of the list and opposite ones to the back, so the
    // primary use stays at the head.
    if(pNewEdgeuse.Orientation == IwOrientationType.SameOrientation) {
        pRail.EdgeuseList.PreInsert(pNewEdgeuse);
    } else {
        pRail.EdgeuseList.PostInsert(pNewEdgeuse);
    }

    rpNewEdgeuse = pNewEdgeuse;
  }

  	/// <summary>
    /// Recalculates the geomtry of the pFilGeom -  mainly for the vertex?/
    /// </summary>
    /// <param name="bIsAnalyticFillet"> whether the pFillets are being created analytically </param>
    /// <param name="pOptMarchDir"> March direction to use </param>
    /// <param name="pOptRefCurve"> Reference curve to use </param>
    public void ReCalcFilletGeom(bool bIsAnalyticFillet, IwVector3d? pOptMarchDir, IwCurve? pOptRefCurve)
  {
        IwFilletSolver pfilSolver = this.FilletSolver!;
        IwCurve pRefCurve = null;
        bool ismfillet = true;

        if(this.FilletGeomType == IwFilletGeomType.IW_FG_CORNER_FILLET) {
          pRefCurve = pOptRefCurve!;
          IwAssert.NotNull(pRefCurve);
        } else {
		    if(this.FilletGeomType != IwFilletGeomType.IW_FG_TANGENT_ROLLOVER) {
				ismfillet = false;
			}
          IwEdgeuse pEUse = pfilSolver.GetEdgeuse(0)!;
          pRefCurve = pEUse.Edge!.Curve!;
          IwAssert.NotNull(pRefCurve);
        }

        IwExtent1d dom = pRefCurve.NaturalInterval;
        bool bClosed = false;
        if(this.FilletGeomType != IwFilletGeomType.IW_FG_CORNER_FILLET) {
          if(pRefCurve.IsClosed(dom)) {
            bClosed = true;
          }
        }

        IwOffsetSurface pOfSrfEnd = pfilSolver.GetSurface(0)!;
        IwOffsetSurface pOfSrfBegin = pfilSolver.GetSurface(1)!;
        IwSurface baseSrfEnd = pOfSrfEnd.BaseSurface!;
        IwAssert.NotNull(baseSrfEnd);
        IwSurface baseSrfBegin = pOfSrfBegin.BaseSurface!;
        IwAssert.NotNull(baseSrfBegin);
        IwExtent2d domSrfEnd = baseSrfEnd.NaturalUVDomain;
        IwExtent2d domSrfBegin = baseSrfBegin.NaturalUVDomain;

        double filToler = pfilSolver.m_dApproximationTol;
        double angTol = pfilSolver.AngleTolerance;
        double dArclen = dom.Length;

        List<IwTsectPnt> pPoints = new List<IwTsectPnt>(64);
        List<double> pCurvParams = new List<double>();

		for(int j = 0; j < 2; j++) {

		  if(!ismfillet) {
        	IwEdgeuse pCenter = pfilSolver.GetEdgeuse(j)!;
    		IwAssert.NotNull(pCenter);
        	pRefCurve = pCenter.UVTrimCurve!;
        	IwAssert.NotNull(pRefCurve);
        }

        List<IwFilletEdge> pRails = new List<IwFilletEdge>();
        pRails.Add(m_vRails[j]);
        if(j == 0) {
          pRails.AddRange(m_vOtherRails1);
        } else {
          pRails.AddRange(m_vOtherRails2);
        }

        for(int k = 0; k < pRails.Count; k++)
        {
          IwFilletEdge pRail = pRails[k];
          IwAssert.NotNull(pRail);
          List<IwEdgeuse> rCap = new List<IwEdgeuse>();
          pRail.GetEdgeuses(rCap);

          if(rCap.Count != 2)
            {
              IwAssert.Fails(); // Need to be only two end of a pFillet rail -- always?...
            }

        for(int m=0;m<2;m++)
        {
          IwEdgeuse pEU = rCap[m];

          IwFilletVertexuse pFilVertexuse = (IwFilletVertexuse)pEU.Vertexuse!;
          IwFilletVertex pFilVertex       = (IwFilletVertex)pFilVertexuse.Vertex!;
          if(pFilVertex.StatusOfVertex == IwFilStatus.Unprocessed
              || pFilVertex.TypeOfVertex == IwFilletVertexType.IW_FV_MATE
              ||pFilVertex.TypeOfVertex == IwFilletVertexType.IW_FV_RAIL_X_EXTENDED_EDGEUSE)
          continue;

          IwTsectPnt intPt = pFilVertexuse.IntersectionPoint!;

          IwVector3d vTrueParam;
          vTrueParam =  default(IwVector3d);
          if(!ismfillet) {
            vTrueParam = new IwVector3d(intPt.m_vUVCurvePV[j,0]);
            // A coordinate at the large negative sentinel means no UV was recorded on this side,
            // so the point is skipped.
            if(vTrueParam.x == -1.7976931348623158e+307) {
            continue;
            }
            else if(vTrueParam.y == -1.7976931348623158e+307) {
            continue;
            }
          } else
          {
            if(intPt.m_ePointType == IwIntersectionPointType.IW_IP_UNKNOWN) {
                IwVector2d uvVertex = intPt.m_vUVCurvePV[0, 0];
		        double uvdist;
                pfilSolver.SetupOffsetValues(intPt, out uvdist);
                pOfSrfEnd.EvaluatePoint(uvVertex, out intPt.m_v3DCurvePV[0]);
            }
            vTrueParam = intPt.m_v3DCurvePV[0];
          }

          // The pooled solution list is returned when the using block ends, so solutions must not
          // be kept beyond it.
          using(ObjectPool.CheckoutList<IwSolution>(8, out List<IwSolution> rSols, null)) {
          pRefCurve.GlobalPointSolve(dom,
                                    IwSolverOperationType.Minimize,
                                    vTrueParam,
                                    filToler,
                                    null,
                                    null,
                                    Core.IwSolutionRequestedType.Single,
                                    rSols);

          if(rSols.Count != 1) {
            IwAssert.Fails();
          }

          IwSolution pSoln = rSols[0];
          double trueParam = pSoln.m_vStart[0];
          // On a closed reference curve, a point solved onto the seam from a reversed use is moved
          // to the domain max. Both ends of the curve then stay distinct.
          if(ismfillet && dom.IsValueOnBoundary(trueParam, 1.0e-10) && bClosed &&
                pEU.Orientation == IwOrientationType.OppositeOrientation)
                trueParam = dom.Max;

          int insertindex = pCurvParams.Count;

          bool okToInsert = true;
	      for(int ia = 0; ia <pCurvParams.Count;ia++) {
	          // Parameters within 1e-5 of the curve length of one already stored are treated as
	          // duplicates. For example, on a curve of length 200, points closer than 0.002 in
	          // parameter are merged. New points are kept in ascending order.
	          if(System.Math.Abs(trueParam - pCurvParams[ia]) < (1.0e-05 * dArclen)) {
	              okToInsert = false;
	              break;
	          } else if(trueParam < pCurvParams[ia]) {
	              insertindex = ia;
	              break;
	          }
	      }

	      if(okToInsert) {
	          pCurvParams.Insert(insertindex, trueParam);
	          // The curve parameter is reset to the sentinel before the intersection fills it. The
	          // check after DoPointIntersection expects every point after the first to have been
	          // assigned.
	          intPt.m_dCurveParameter = -1.7976931348623158e+307;
	          pPoints.Insert(insertindex, intPt);
	      }
	      }
	}
    }  // for(int k = 0; k < rRails.size(); k++)
      }  // for(int j = 0; j < 2; j++)


      bool bFoundAnimFilHere = false;
      if(bIsAnalyticFillet) {
		if(this.FilletGeomType != IwFilletGeomType.IW_FG_TANGENT_ROLLOVER)
		{
          // Analytic cylinder and then torus or cone fillets are tried first. Tangent rollovers
          // always go through general point intersection.
          if( PL_RET_SUCCESS == pfilSolver.CalcCylinderFilletGeom(pPoints, this)) {
            bFoundAnimFilHere = true;
          } else if( PL_RET_SUCCESS == pfilSolver.CalcTorusOrConeFilletGeom(pPoints, this)) {
            bFoundAnimFilHere = true;
          }
		}
      }

      if(!bFoundAnimFilHere) {
        IwFilletSolver.SetupOffsetExtension(baseSrfEnd, ref domSrfEnd, pfilSolver.SurfaceExtensionFactor);
        IwFilletSolver.SetupOffsetExtension(baseSrfBegin, ref domSrfBegin, pfilSolver.SurfaceExtensionFactor);

		IwFilletIntersection pFilInt = new IwFilletIntersection(pOfSrfEnd, domSrfEnd, pOfSrfBegin, domSrfBegin, pfilSolver, this);
        bool extendbefore = false;
        bool extendafter = false;
        // Only the first and last geometry of the solver may extend past their ends.
        if(this == pfilSolver.FirstFilletGeom)
                extendbefore = pfilSolver.m_bExtendBefore;
        if(this == pfilSolver.LastFilletGeom)
                extendafter = pfilSolver.m_bExtendAfter;
            IwVector3d tangentAtEnd;
        if(pOptMarchDir == null) {
            if(m_vRails[0].Curve != null) {
                m_vRails[0].GetEndTangent(true, out tangentAtEnd);
            }
            else {
            tangentAtEnd = pPoints[0].m_v3DCurvePV[1];
        }
            pOptMarchDir = tangentAtEnd;
        }

        pFilInt.DoPointIntersection(pPoints,
                                      extendbefore,
                                      extendafter,
	                				  pOptMarchDir,
	                				  filToler,
	                 angTol, out IwBSplineCurve pFilletCenter, out IwBSplineCurve? pResultingTrimmedEnd, out IwBSplineCurve? rpResultingTrimmedBeg, out IwTsectCurveType rICType, out double dPxIntTol);

        for(int k = 1; k < pPoints.Count; k++)
             {
            IwTsectPnt intPt = pPoints[k];
            if(intPt.m_dCurveParameter < 0.0)
            {
	          IwAssert.Fails();
            }
         }
      }


      // Set the cross sectional curve types.
      List<IwFilletEdge> rEdges = new List<IwFilletEdge>();
      GetFilletEdges(rEdges);

      for(int n=0;n<rEdges.Count;n++)
            {
                IwFilletEdge pFilEdge = rEdges[n]!;
                if(pFilEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_CROSS_SECTION) {
                    pFilEdge.CalcCrossSection(null);
                }
            }
        m_eStatus = IwFilStatus.Processed;

	  }

    /// <summary>
    /// Refines the point of a pFillets edges' according to the approximation tolerance
    /// </summary>
    /// <param name="lRailIndex"> which rail to refine if pass to next </param>
    /// <param name="lEndIndex"> which end to refine if pass to next </param>
    public void RefineFilletPoint(int lRailIndex, int lEndIndex) {
       // Always asserts.
       IwAssert.Fails();
  }

	/// <summary>
	/// Removes a reference edgeuse from the pFilGeom frim the pFillets.
	/// </summary>
	/// <param name="pRefEdgeuse"> reference edgeuse you want removed</param>
	public void RemoveReferencedFilletEdgeuse(IwFilletEdgeuse pRefEdgeuse) {
  }

	/// <summary>
	/// Sets a particular pFillets rail based on the index and the rail
	/// you supply.
	/// </summary>
	/// <param name="lIndex"> Index you want this rail to represent (0 or1)</param>
	/// <param name="pRailE"> Rail edge you want put onto the index </param>
	public void SetRail(int lIndex, IwFilletEdge pRailE)
  {
	  m_vRails[lIndex] = pRailE;
	}

  /// <summary>
  /// Sets the split flag for this pFillet geometry,
  /// which determines if a vertex is of opposite end rail edges or the same.
  /// </summary>
  /// <param name="bNeedSplit"> Whether the rails are of opp ends </param>
  public void SetSplitFlag(bool bNeedSplit){
    m_bNeedSplit = bNeedSplit;
  }

	/// <summary>
	/// Sets the status of the current pFillet geometry
	/// </summary>
	/// <param name="eStatus"> The status you want set </param>
	public void SetStatus(IwFilStatus eStatus){
		m_eStatus = eStatus;
	}

    /// <summary>
    /// Sets up the rail points (of the open topology curve) of a pFillet geometry
    /// </summary>
    /// <param name="lRailIndex"> Which rail is it for (pFil.m_vRailsE[0] or [1]) </param>
    /// <param name="lEndIndex"> Which end (0 or 1) is it for (save computation expense) </param>
    /// <param name="dParameter">  Which parameter to test first, default is 0 </param>
    /// <param name="pOptPointClass"> StartPoint is default </param>
    public void SetUpRailPoint(int lRailIndex, int lEndIndex, double dParameter, IwPointClass pOptPointClass)
    {
        IwSurface pSurface = FilletSurface!;
        IwAssert.NotNull(pSurface);

        IwExtent2d rSrfDom = pSurface.NaturalUVDomain;
        // The vertex's UV takes v from the rail's boundary and u from the given parameter.
        IwVector2d vMinOrMax = new IwVector2d(rSrfDom.Evaluate(lEndIndex, lRailIndex));
        vMinOrMax.x = dParameter;
        IwFilletVertexuse pVertu = GetRailVertexuse(lRailIndex, lEndIndex)!;
        IwFilletVertex pVert     = (IwFilletVertex)pVertu.Vertex!;
        IwCurve pCurv = GetRail(lRailIndex)!.Curve!;
        IwVector3d pt = default(IwVector3d);
        pCurv.EvaluatePoint(dParameter, out pt);


        // This is a potential for screw up in toggled geometry cases.  Until now, the
        // vertex type may not be set according to what the topology requires.  So the
        // point class must ruilt the vertex type, not vice versa.  The vertex type is
        // eventually used to figure out what topology is made available for pointing.

        pVert.TypeOfVertex = IwFilletVertexType.IW_FV_UNKNOWN;
        pVert.CopyPointClass(pOptPointClass);
        if(pOptPointClass.PointClass == IwPointClassType.Edge) {
            pVert.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE;
        }
        if(pOptPointClass.PointClass == IwPointClassType.Vertex)
        {
            pVert.TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_X_VERTEX;
        }

        pVert.Point = pt;
        pVertu.PointInUV = vMinOrMax;
        pVert.StatusOfVertex = IwFilStatus.Processed;
    }
    /// <summary>
    /// Divides a rail into a certain amount of segments.
    /// </summary>
    /// <param name="lRailIndex"> rail index to divide  </param>
    /// <param name="lSegments"> Amount of segments you want the divided into </param>
    public void DivideAndCopyRail(int lRailIndex, int lSegments)
    {
        IwAssert.IsTrue((lSegments > 1));
        IwFilletEdge rRail = GetRail(lRailIndex)!;
        IwFilletBrep pBrep = FilletSolver!.FilletExecutive!.PseudoBrep!;

        IwCurve pCurv = rRail.Curve!;
        IwEdgeuse pUse = rRail.PrimaryEdgeuse!;
        IwCurve pUVPrime = pUse.UVTrimCurvePointer!;
        IwCurve pUVMate = pUse.Mate!.UVTrimCurvePointer!;

        for(int n = 1; n < lSegments; n++)
        {
            IwFilletVertex pVert1 = (IwFilletVertex)rRail.Vertex!;
            IwFilletVertex pVert2 = (IwFilletVertex)rRail.GetOtherVertex(pVert1)!;
            IwEdgeuse pMateUse = rRail.PrimaryEdgeuse!.Mate!;
            IwVertexuse pMateVert = pMateUse.Vertexuse!;

            // The mate must end at the far vertex. A closed rail must also have its mate reversed.
            if(pMateVert.Vertex != pVert2) // for case where vertex used twice...
            {
                IwAssert.Fails();
            }

            if((pVert1 == pVert2) && (pMateUse.Orientation != IwOrientationType.OppositeOrientation))
            {
                IwAssert.Fails();
            }
            // The mate's vertex use moves to a new vertex, and the copy spans from there to the
            // old far vertex. The copy is then split again.
            pVert2.VertexuseList.Remove(pMateVert);

            IwFilletVertex pNVertex = new IwFilletVertex(pBrep, null);
            pNVertex.VertexuseList.PostInsert(pMateVert);

            IwFilletEdge? pCurvCopy = null;
            IwFilletEdge.MakeFilletEdge(pBrep, pNVertex, pVert2, out pCurvCopy, null);

            pCurvCopy.SetFilletEdgeType(IwFilletEdgeType.IW_FE_RAIL);

            pCurvCopy.SetOriginalFace(rRail.OriginalFace!);

            IwCurve? pCurvNew = null;
            pCurv.Copy(out pCurvNew);
            pCurvCopy.Curve = pCurvNew;
            pCurvNew.OwningEdge = pCurvCopy;

            pCurvCopy.Tolerance = rRail.Tolerance;

            IwFilletEdgeuse pUsC = (IwFilletEdgeuse)pCurvCopy.PrimaryEdgeuse!;
            IwFilletEdgeuse pMateUC = (IwFilletEdgeuse)pUsC.Mate!;

            pMateUC.FilletGeom = this;

            if(pUVPrime != null)
            {
                IwCurve? pUVPNew = null;
                // Line UV curves are converted to NURBS, because the edge use stores a B-spline.
                if(pUVPrime is IwLine)
                    pUVPNew = ((IwLine)pUVPrime).GetNURBS(false);
                else
                    pUVPrime.Copy(out pUVPNew);
                pUsC.CurveUV = (IwBSplineCurve)pUVPNew!;
            }

            if(pUVMate != null)
            {
                IwCurve? pUVMNew = null;
                if(pUVMate is IwLine)
                    pUVMNew = ((IwLine)pUVMate).GetNURBS(false);
                else
                    pUVMate.Copy(out pUVMNew);
                pMateUC.CurveUV = (IwBSplineCurve)pUVMNew!;
            }

            if(lRailIndex==0) {
                m_vOtherRails1.Add(pCurvCopy);
            } else {
                m_vOtherRails2.Add(pCurvCopy);
            }

            rRail = pCurvCopy;
        }
    }

    /// <summary>
    /// Topology split
    /// Toggles the pFillets' type from angular to blending and vice versa.
    /// </summary>
    /// <param name="eNewGeomType"> IwFilletGeomType that suggests what to toggle to. </param>
    /// <param name="rpNewFilletGeom"> Reference IwFilletGeom in which to station the toggled pFillet </param>

    public void TopologySplit(IwFilletGeomType eNewGeomType, out IwFilletGeom? rpNewFilletGeom)
    {
      rpNewFilletGeom = new IwFilletGeom(m_pFilletSolver!, eNewGeomType);
      IwFilletBrep pPseudoBrep =
        m_pFilletSolver!.FilletExecutive!.PseudoBrep!;
      IwFilletVertex[] rNewF  = new IwFilletVertex[2];
      IwFilletVertex[] rOrigF = new IwFilletVertex[2];
      IwFilletVertex[] rNextF = new IwFilletVertex[2];

      // Find the vertices for the ends of the curve and the start of the rail.
      for(int i = 0; i < 2; i++)
        {
          IwFilletEdge pRail = GetRail(i)!;

          // The split is taken at the far end of the last rail piece, not the main rail.
          if(i == 0 && m_vOtherRails1.Count != 0) {
            pRail = m_vOtherRails1[m_vOtherRails1.Count-1]!;
          }
          else if(i == 1 && m_vOtherRails2.Count != 0) {
            pRail = m_vOtherRails2[m_vOtherRails2.Count-1]!;
          }

          rOrigF[i] = (IwFilletVertex)pRail.Vertex!;
          rNextF[i] = (IwFilletVertex)pRail.GetOtherVertex(
                              rOrigF[i])!;
          IwFilletVertexuse pVertUse = rNextF[i]!.GetVUAtRailEnd(this,
                                        null)!;
          IwAssert.NotNull(pVertUse);
          IwFilletEdgeuse pEdgeUse = (IwFilletEdgeuse)
                    pVertUse.Edgeuse!;
          // The use ending at the far vertex must be the reversed one. Otherwise the next use at
          // that vertex is taken.
          if(pEdgeUse.Orientation !=
              IwOrientationType.OppositeOrientation)
          {
            pVertUse = rNextF[i].GetVUAtRailEnd(this,pVertUse);
            IwAssert.NotNull(pVertUse);
            pEdgeUse = (IwFilletEdgeuse)pVertUse.Edgeuse!;
          }

          rNewF[i] = new IwFilletVertex(pPseudoBrep, null);

          pRail.EdgeuseList.Remove(pEdgeUse);

          // The UV curve is detached before the use is moved, then given to the replacement use so
          // the old rail keeps its UV trim.
          IwCurve pUVTemp = pEdgeUse.UVTrimCurvePointer!; //trim surves uv data should
          pEdgeUse.CurveUV = null;                //be trimmed to save for the future
              //Temporarily store and return back(make it null).

          IwFilletEdgeuse? newEdgeUse = null;
          MakeRailEdgeuse(pPseudoBrep, i, rNewF[i],
                out newEdgeUse,
                IwOrientationType.OppositeOrientation,
                pRail);


          newEdgeUse.CurveUV = pUVTemp;

          rpNewFilletGeom.MakeRailEdgeuse(
                    pPseudoBrep, i, rNewF[i],
                out newEdgeUse,
                IwOrientationType.SameOrientation,
                null);

          IwFilletEdge pRailPrime = (IwFilletEdge)newEdgeUse.Edge!;
          pRailPrime.EdgeuseList.PostInsert(pEdgeUse);
          pEdgeUse.FilletGeom = rpNewFilletGeom;
          m_vRefEUs.Remove(pEdgeUse);


          pRailPrime.SetFilletEdgeType(IwFilletEdgeType.IW_FE_RAIL);
          pRailPrime.SetOriginalFace(pRail.OriginalFace!);

          rpNewFilletGeom.SetRail(i, pRailPrime);
      }
	//check ends to keep rail/rail intersections
	rNewF[0].TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_END;
	rNewF[1].TypeOfVertex = IwFilletVertexType.IW_FV_RAIL_END;

	IwFilletEdge? pCrossE = null;

    IwFilletEdge.MakeFilletEdge(pPseudoBrep, rNewF[0], rNewF[1], out pCrossE, null); // new topology - it will get the curve etc.

    pCrossE.SetFilletEdgeType(IwFilletEdgeType.IW_FE_CROSS_SECTION);

    IwFilletEdgeuse pPrimeU = (IwFilletEdgeuse)pCrossE.PrimaryEdgeuse!;
    IwFilletEdgeuse rMateU  = (IwFilletEdgeuse)pPrimeU.Mate!;

	IwFilletGeom mypt1 = this;
	IwFilletGeom otherpt = rpNewFilletGeom!;

	// For blends and tangent rollovers, the new geometry owns the cross edge. Otherwise this one
	// does.
	if(FilletGeomType == IwFilletGeomType.IW_FG_BLENDS || FilletGeomType == IwFilletGeomType.IW_FG_TANGENT_ROLLOVER) {
		mypt1= rpNewFilletGeom!;
		otherpt= this;
	}

    pPrimeU.FilletGeom  = mypt1;
    mypt1.m_vEdges.Add(pCrossE);
    otherpt.AddSideFilletEdgeuse(rMateU);
    mypt1.m_vVertices.Add(rNewF[0]);
    mypt1.m_vVertices.Add(rNewF[1]);

    // Decide if keep handles on the geometry.
    IwVertex? correctCorner = m_pFilletSolver.GetVertex(1);
    IwAssert.NotNull(correctCorner);

    IwFilletCorner accept = m_pFilletSolver.FilletExecutive!.GetFilletCornerOfVertex(correctCorner!)!;

    IwFilletCornerType cornerType  = accept.CornerType;
    for(int i = m_vRefEUs.Count-1; i >= 0; i--)
      {
        IwFilletEdgeuse pFEU = m_vRefEUs[i];
        IwAssert.NotNull(pFEU.FilletGeom);
        IwFilletEdge? pEdge  = (IwFilletEdge?)pFEU.Edge;

			if(pEdge != null && pEdge.FilletCorner == accept) {

				// Reference uses at the corner move to the new geometry, except the primary use on
				// closed N by 1 and 1 by 1 corners.
				if( (cornerType != IwFilletCornerType.IW_FCR_N_x_1_CLOSED &&
					cornerType != IwFilletCornerType.IW_FCR_1_x_1)||
					(pFEU != pEdge.PrimaryEdgeuse!)) {
				pFEU.FilletGeom = rpNewFilletGeom;
				if(pFEU.UVTrimCurvePointer != null)
					pFEU.CurveUV = null;

				IwFilletEdgeuse pMateFEU = (IwFilletEdgeuse)pFEU.Mate!;
				if(pMateFEU.UVTrimCurvePointer != null)
					pMateFEU.CurveUV = null;

				m_vRefEUs.RemoveAt(i);
	            m_vSideEUs.Remove(pFEU);
		       }
	       }
	   }
  }

    /// <summary>
    ///  Trims the pFilGeom rail curves to start and end where intended.
    /// </summary>
    public void TrimRailCurves() {
        // Cliff rollovers use their own rail trimming.
        if(FilletGeomType == IwFilletGeomType.IW_FG_CLIFF_ROLLOVER) {
    	    TrimCliffRails();
    	    return;
    	}

        IwAssert.NotNull(FilletSurface);
        IwExtent2d dom = FilletSurface!.NaturalUVDomain;

        double dTol = m_pFilletSolver!.ApproximationTol;
    	for(int i = 0; i < 2; ++i) {
    	    IwFilletEdge pFilEuE = GetRail(i)!;
    	    IwFilletEdgeuse pFilEU = (IwFilletEdgeuse)pFilEuE.PrimaryEdgeuse!;
    	    IwFilletEdgeuse pFilMU = (IwFilletEdgeuse)pFilEU.Mate!;

    	    IwFilletVertexuse pVUPrime = (IwFilletVertexuse)pFilEU.Vertexuse!;
    	    IwFilletVertexuse pVUMate = (IwFilletVertexuse)pFilMU.Vertexuse!;
    	    IwFilletVertex pVertUPrime = (IwFilletVertex)pVUPrime.Vertex!;
    	    IwFilletVertex pVertUMate = (IwFilletVertex)pVUMate.Vertex!;

            // Unprocessed ends get distinct placeholder points, so they are never taken as
            // coincident with the other end.
            IwVector3d vUPrime = new IwVector3d(-1000, 9999, 2000);
            if(pVertUPrime.IsProcessed()) {
                vUPrime = pVertUPrime.Point;
            }

            IwVector3d vUMate  = new IwVector3d(3456, 8901, 4521);
            if(pVertUMate.IsProcessed()) {
                vUMate = pVertUMate.Point;
            }

    	    // Create UV curves, since the output is incomplete.
            IwCurve? pRailC = pFilEuE.Curve;
            IwAssert.NotNull(pRailC);
            IwExtent1d origDomain = pRailC!.NaturalInterval;
            IwCurve? newUVCurve = null;
            // create curves at 1-cell offsets, which should always be legitimate at that level.
            double tryDist = origDomain.Evaluate(0.34567);

            IwVector3d railTestPt;
            pRailC.EvaluatePoint(tryDist, out railTestPt);

            IwVector2d uv1 = new IwVector2d(tryDist, dom.Min.y);
            IwVector2d uv2 = new IwVector2d(tryDist, dom.Max.y);

            IwVector3d test1;
            FilletSurface.EvaluatePoint(uv1, out test1);

            IwVector3d test2;
            FilletSurface.EvaluatePoint(uv2, out test2);
            
            double uvchanged = uv1.y;
            double dist1 = railTestPt.DistanceBetween(test1);
            double dist2 = railTestPt.DistanceBetween(test2);
            // The rail belongs to whichever v boundary is nearer at the sampled parameter.
            if(dist1 > dist2) {
                dist1 = dist2;
                uvchanged = uv2.y;
            }

            // A rail more than 100 times the tolerance from both boundaries asserts, then tries a
            // direct drop onto the fillet surface for its UV curve.
            if(dist1 > dTol * 100) {  
                IwAssert.Fails();

                // give the rail one more chance by dropping it onto the fillet surface.
                double tol;
                double u2;
                List<IwCurve> uvDropped = new List<IwCurve>();
                FilletSurface.DropCurve(FilletSurface.NaturalUVDomain, pRailC,
                pRailC.NaturalInterval,  dTol,  out tol,  out u2, uvDropped);

                if(uvDropped.Count>0) {
                    newUVCurve = uvDropped[0];
                    uvDropped.RemoveAt(0);
                }
            }


            IwVector2d uvStart = new IwVector2d(origDomain.Min, uvchanged);
            IwVector2d uvEnd   = new IwVector2d(origDomain.Max, uvchanged);

            if(newUVCurve == null) {
                newUVCurve = IwCurve.CreateLineSegment(
                                (byte)2, true, new IwVector3d(uvStart),
                                new IwVector3d(uvEnd));
                IwAssert.NotNull(newUVCurve);
                newUVCurve!.EditParameterization(origDomain);
            }

            pFilEU.CurveUV = newUVCurve;
            double x1 = origDomain.Min;
            double x2 = origDomain.Max;

            if(vUPrime.DistanceBetween(vUMate) > dTol) {
                if(pVertUPrime.IsProcessed())
                {
                    using(ObjectPool.CheckoutList<IwSolution>(8, out List<IwSolution> rSolnList, null)) {
                    pRailC.GlobalPointSolve(origDomain, IwSolverOperationType.Minimize,
                        vUPrime, dTol, null, null,
                        IwSolutionRequestedType.All,
                        rSolnList);
                    // More than two foot points means the tolerance is too loose, so the solve is
                    // repeated at one hundredth of it.
                    if(rSolnList.Count > 2) {
                        pRailC.GlobalPointSolve(origDomain, IwSolverOperationType.Minimize,
                            vUPrime, dTol/100.0, null, null,
                            IwSolutionRequestedType.All,
                            rSolnList);
                    }

                    if(rSolnList.Count == 0) {
                        IwAssert.Fails();
                    }

                    IwSolution pSoln = rSolnList[0];
                    x1 = pSoln.m_vStart[0];

                    // The start end takes the smallest solved parameter and the end takes the
                    // largest, so the trimmed range covers the full rail between its vertices.
                    for(int sc = 1; sc < rSolnList.Count; sc++) {
                        pSoln = rSolnList[sc]!;
                        double trueParaCmp = pSoln.m_vStart[0];
                        if(x1 > trueParaCmp) x1 = trueParaCmp;
                    }

                    if(newUVCurve != null) {
                        IwVector2d uv = new IwVector2d(x1, uvchanged);
                        pVUPrime.PointInUV = uv;
                    }
                    }
                }// if vertu is processed

                if(pVertUMate.IsProcessed())
                {
                    using(ObjectPool.CheckoutList<IwSolution>(8, out List<IwSolution> rSolnList, null)) {
                    pRailC.GlobalPointSolve(origDomain, IwSolverOperationType.Minimize,
                        vUMate, dTol, null, null,
                        IwSolutionRequestedType.All,
                        rSolnList);
                    if(rSolnList.Count > 2) {
                        pRailC.GlobalPointSolve(origDomain, IwSolverOperationType.Minimize,
                            vUMate, dTol/100.0, null, null,
                            IwSolutionRequestedType.All,
                            rSolnList);
                    }

                    if(rSolnList.Count == 0) {
                        IwAssert.Fails();
                    }

                    IwSolution pSoln = rSolnList[0];
                    x2 = pSoln.m_vStart[0];

                    for(int sc = 1; sc < rSolnList.Count; sc++) {
                        pSoln = rSolnList[sc];
                        double trueParaCmp = pSoln.m_vStart[0];
                        if(x2 < trueParaCmp)
                            x2 = trueParaCmp;
                    }

                    if(newUVCurve!=null) {
                        IwVector2d uv = new IwVector2d(x2, uvchanged);
                        pVUMate.PointInUV = uv;
                    }
                    }
                }
                if(x1 > x2) {
                    Swap(ref x1, ref x2);
                    // The rail runs from the mate's vertex to the primary's, so the primary use is the reversed one.
                    pFilEU.SetOrientation(IwOrientationType.OppositeOrientation);
                    pFilMU.SetOrientation(IwOrientationType.SameOrientation);
                }

                origDomain = new IwExtent1d(x1,x2, false);

                // Trim failures on the 3D rail are swallowed, and the rail then keeps its full
                // domain.
                try {
                    pRailC.Trim(ref origDomain);

                    if(newUVCurve != null) {
                        IwCurve? uv1Old = pFilMU.UVTrimCurvePointer;
                        if(uv1Old != null)
                        {
                            try
                            {
                                uv1Old.Trim(ref origDomain);
                            }
                            catch
                            {
                                IwAssert.Fails();
                            }
                        }

                        try {
                            newUVCurve.Trim(ref origDomain);
                        }
                        catch {
                            IwAssert.Fails();
                        }
                    }

                } catch {
                   // Nothing to trim, hence nothing to worry about
                }
            } else if(!pRailC.IsClosed(origDomain,dTol) &&
                     !pRailC.IsDegenerate())
            {
                // Here make them degenerate is open curves.
                List<IwSolution> pSols;
                using(ObjectPool.CheckoutList<IwSolution>(10, out pSols, null)) {
                  pRailC.GlobalCurveSelfIntersect(origDomain, dTol*10, pSols);
                  if(pSols.Count == 1) {
                    IwSolution pSoln = pSols[0];
                    x1 = pSoln.m_vStart[0];
                    x2 = pSoln.m_vStart[1];

                    origDomain = new IwExtent1d(x1,x2, true);
                    pRailC.Trim(ref origDomain);
                    if(newUVCurve != null) {
                        IwCurve? pTrimCruv = pFilMU.UVTrimCurvePointer;
                        if(pTrimCruv!=null) {
                        pTrimCruv!.Trim(ref origDomain);
                        }
                        newUVCurve!.Trim(ref origDomain);
                    }
                }
            }
           }
       }
  }

    /// <summary>
    /// Trims the original surfaces, deleting the old brep curves in the process
    /// if found to be inside of the fillet surface.
    /// </summary>
    /// <param name="rFilletBrepFacesKept"> references to the pFillet brep faces that are called </param>
    /// <param name="rOriginalFacesDelete"> references to the list of original faces to delete </param>
    public void TrimOriginalSurfaces(
    List<IwFace> rFilletBrepFacesKept,
    List<IwFace> rOriginalFacesDelete
    ) {

    IwFilletSolver pFilSolver = m_pFilletSolver!;
    IwTopologyIntersector pTopInt =
        pFilSolver.FilletExecutive!.TopologyIntersector!;

    IwSurface filSrf = FilletSurface!;

    // First, determine the set of faces to keep, then
    // selectively delete faces from the list
    // Use Regularise to discern which faces to keep

    List<IwFace> rInciden = new List<IwFace>();
    List<IwFace> rDelFaceCnds = new List<IwFace>();
    List<IwFace> rFaceGathered = new List<IwFace>();

    bool bfoundit = false;
    // This process is more or less repeated twice.
    for(int j = 0; j < 2; ++j) {

    List<IwFilletEdge> rRails = new List<IwFilletEdge>();
    rRails.Add(m_vRails[j]!);

    if(j == 0) {
        rRails.AddRange(m_vOtherRails1);
    } else {
        rRails.AddRange(m_vOtherRails2);
    }

    IwSurface? pOrigSrf = null;
    IwFace? m_vRailE = m_vRails[j].OriginalFace;

    if(m_vRailE != null)
        pOrigSrf = m_vRailE.Surface;

    for(int i = 0; i < rRails.Count; i++) {
        IwFilletEdge pEdge = rRails[i];
        if(pEdge.FilletEdgeType != IwFilletEdgeType.IW_FE_RAIL)
        continue;

        IwEdge? filEdge = pEdge.GetFilletBrepEdge();
        if(filEdge == null)
        	continue;

        IwEdge? origEdge = (IwEdge?)pTopInt.GetBrep(filEdge);
        // The BRep edges are put into the intersector, plus others, but
        // the Curve might not be one of these edges -- perhaps just a copy.
        if(origEdge == null) {
            IwCurve? edgeCurve = filEdge.Curve!;
            IwAssert.NotNull(edgeCurve);

            if(edgeCurve.OwningEdge == filEdge)
            continue;

            IwCEdge? cover = edgeCurve!.OwningEdge as IwCEdge;
            List<IwEdge> cedgeVect = new List<IwEdge>();
            cover!.GetEdges(cedgeVect);

            for(int k = 0; k < cedgeVect.Count; k++) {
                IwEdge ePtr = cedgeVect[k]!;
                IwEdge? intPtr = (IwEdge?)pTopInt.GetBrep(ePtr);
                if(intPtr!=null) {
                    filEdge = ePtr;
                    origEdge = intPtr;
                    break;
                }
            }
        }

        if(origEdge != null) {
            origEdge.GetFaces(rInciden);

            IwEdgeuse filEdgeuse = filEdge!.PrimaryEdgeuse!;
            IwFace filFace = filEdgeuse.Face!;
            // Gather up all faces that are topologically attached to the pFillet face
            IwTopologyTraverser TT = new IwTopologyTraverser();
            TT.CollectFaces(filFace!, rFaceGathered);

            for(int k = 0; k < rFaceGathered.Count; k++)
                ArrayListUtils.AddUnique(rFilletBrepFacesKept, rFaceGathered[k]);

            // The interior side is only decided when the original edge has exactly two faces.
            if(rInciden.Count == 2) {
                // Determine which face is the "interior" face
                IwExtent1d dom = filEdge.Interval;

                IwVector3d origin;
                IwVector3d yTemp;
                filEdgeuse.EvaluateBinormal(dom.Evaluate(0.5), false, out origin, out yTemp);

                IwCurve? rBoundCurv = origEdge.Curve;
                IwAssert.NotNull(rBoundCurv);

                IwExtent1d rCurvInt     = origEdge.Interval;

                bool rbFoundPt;
                double trueParam;
                rBoundCurv!.DropPoint(rCurvInt, origin, null,
                origEdge.Tolerance + filEdge.Tolerance,
                null, out rbFoundPt, out trueParam, out double tol);

                if(!rbFoundPt)
                {
                  IwAssert.Fails();
                }


                List<IwEdgeuse> rOrigUses = new List<IwEdgeuse>();
                origEdge.GetEdgeuses(rOrigUses);

                for(int k = 0; k < rOrigUses.Count; k++)
                {
                    IwEdgeuse pOrigU = rOrigUses[k]!;
                    IwSurface pOrigSrfOfRail = pOrigU.Face!.Surface!;

                    // Only look for interior faces on the same surface
                    if(pOrigSrf == null ||
                    (pOrigSrfOfRail == pOrigSrf)) {

                        IwVector3d rOrigLoc;
                        IwVector3d rOrigDeriv2;
                        pOrigU.EvaluateBinormal(trueParam, false, out rOrigLoc,
                                        out rOrigDeriv2);

                        if(pFilSolver.ReverseTrimFlag) {
                            rOrigDeriv2 = -rOrigDeriv2;
                        }

                        // And now... if this edgeuse's binormal is on the same side as the pFillet
                        // face's, then it's on the interior of pFilSrf.
                        if(yTemp.Dot(rOrigDeriv2) > 0.0)
                        {
                            IwFace pOrigSrfLoopFace  = pOrigU.Loopuse!.Loop!.Face!;

                          IwFace pOrigSrfRadFace   = pOrigU.Radial!.Face!;

                          // Gather up all faces connected to the origEdge and delete them
                          List<IwFace> rEdgeFaces = new List<IwFace>();
                          origEdge.GetFaces(rEdgeFaces);
                          if(rEdgeFaces.Count != 1)
                          {
                            new IwTopologyTraverser().CollectFaces(pOrigSrfLoopFace, rFaceGathered);

                            if(!bfoundit) {
                                for(int ik = 0; ik < rFaceGathered.Count; ik++)  {
                                    // If the radial face is reached from the loop face, the faces
                                    // are all one connected region. Then nothing is deleted at
                                    // all.
                                    if(rFaceGathered[ik] == pOrigSrfRadFace!) {
                                        bfoundit = true;
                                    }
                                }
                            }

                            for(int l = 0; l < rFaceGathered.Count; l++)
                            {
                                ArrayListUtils.AddUnique(
                                    rDelFaceCnds,
                                    rFaceGathered[l]
                                    );
                                rFaceGathered[l].Mark();
                            }
                          } // if getFaces
                        } // if yTemp.dot(rOrigDeriv2)
                    } // original surface
                } // for
            } // for if rInciden.size()==2
        } // for if origEdge
    } // for if pEdge
	} //for j

	// Candidates are added to the delete list only if no connected region was found in either
	// pass.
	if(!bfoundit) { // nothing was gathered.
		for(int i = 0; i < rDelFaceCnds.Count; i++) {
			ArrayListUtils.AddUnique(
			rOriginalFacesDelete,
           		rDelFaceCnds[i]
           		);
      	}
    }
  }

  	/// <summary>
    ///  Optional Function to give back a string structure of the instance of this class
    ///  WARNING : Not well developed / tested
    /// </summary>
    /// <returns> a string that has the information of the pFillet geometry</returns>
    public override string ToString() {
        return $"IwFilletGeom: {FilletGeomType}";
}

		public static void JoinTwoFilletVertsByCurves(
    IwFilletGeom pFilletGeom,
    IwVertex pStartFV,
    IwVertex pEndFV,
    List<IwFilletEdgeuse> rSideEUs,
    double dMaxTol,
    List<IwCurve> r3DCurves, // references of lists
    List<IwCurve> rUVCurves,
    List<IwOrientationType> rCurveOrients,
    out bool rbMadeConnection
    ) {
    IwSurface m_pFilletSurface= pFilletGeom.FilletSurface!;
    double ApproximationTol = pFilletGeom.FilletSolver!.ApproximationTol;

    rbMadeConnection = false;

    // UV curves are chained only if every curve so far has one. A single null switches the whole
    // join to 3D-only, and then no UV curves are appended.
    bool bWantUV = true;
    for(int i = 0; i < rUVCurves.Count && bWantUV; i++)  {
        if(rUVCurves[i] == null)  bWantUV = false;
    }

    IwOrientationType lastOrient    = rCurveOrients[rCurveOrients.Count - 1];
    IwCurve? LastCurve      = null;
    IwVector3d lastParam    = default(IwVector3d);

	if(bWantUV) {
      LastCurve  =  rUVCurves[rUVCurves.Count - 1];
    } else {
      LastCurve  =  r3DCurves[r3DCurves.Count - 1];
    }

    IwExtent1d LastCurveRange = LastCurve!.NaturalInterval;

    double dGetParam;
    

    // The chain ends at the last curve's end point when that curve runs forward, and at its start
    // point when it is reversed.
    if(lastOrient == IwOrientationType.SameOrientation) {
        dGetParam = LastCurveRange.Max;
    } else {
        dGetParam = LastCurveRange.Min;
    }
    LastCurve.EvaluatePoint(dGetParam, out lastParam);

    List<IwFilletEdgeuse> rEndCandidates = new List<IwFilletEdgeuse>();
    rEndCandidates.AddRange(rSideEUs);
    IwVertex pCurrentV = pStartFV!;

    bool bMadeProgress = true;
	// The walk ends when the end vertex is reached or when a whole pass over the candidates adds
	// no edge. With no progress the loop stops and the connection is reported as not made, so a
	// gap in the side edges cannot loop forever.
	while( pCurrentV != pEndFV && bMadeProgress) {
        bMadeProgress = false;
        for(int i = 0; i < rEndCandidates.Count; i++) {

            IwEdge pEdge            = rEndCandidates[i].Edge!;
            IwCurve pCurve          = pEdge.Curve!;
            IwVertex pVert1         = pEdge.Vertex!;
            IwVertex pOtherVert     = pEdge.GetOtherVertex(pVert1)!;

            // A side edge qualifies if either of its vertices is the current vertex. When the
            // match is on its second vertex, the edge is used reversed and the walk moves on to
            // its first vertex.
            if(pVert1 == pCurrentV || pOtherVert == (IwVertex)pCurrentV) {
                IwCurve? UVCurveMate = rEndCandidates[i].UVTrimCurve;
                IwExtent1d dom;

                dom = default(IwExtent1d);

                if(UVCurveMate!=null) {
                  dom = UVCurveMate.NaturalInterval;
                }

                IwOrientationType useOrient = IwOrientationType.SameOrientation;
                IwVertex nextFV = pOtherVert;
                if(pOtherVert == pCurrentV) { //switch
                    useOrient = IwOrientationType.OppositeOrientation;
                    nextFV = pVert1;
                }

                if(bWantUV && (UVCurveMate != null)) {
                    double trueParam = dom.Min;
                    double useParam = dom.Max;
                    if(useOrient == IwOrientationType.OppositeOrientation) {
                        Swap(ref useParam, ref trueParam);
                    }

                    IwVector3d start;
                    start = default(IwVector3d);

                    UVCurveMate.EvaluatePoint(trueParam, out start);

                    double dist = start.DistanceBetween(lastParam);
                    // UV end points up to ten times the tolerance apart are checked again in 3D on
                    // the fillet surface. This accepts gaps that are large in parameter space but
                    // small on the model. Anything beyond ten times the tolerance is skipped
                    // without the 3D check.
                    if(dist > dMaxTol) {
                        if(dist > 10*dMaxTol) {
                            continue;
                        }

                        IwVector3d check3d;
                        check3d = default(IwVector3d);

                        IwVector2d checkUV = new IwVector2d(start.x, start.y);

                        m_pFilletSurface.EvaluatePoint(checkUV, out check3d);


                        IwVector3d last3d;
                        last3d = default(IwVector3d);

                        IwVector2d lastUV = new IwVector2d(lastParam.x, lastParam.y);

                        m_pFilletSurface.EvaluatePoint(lastUV, out last3d);

                        // The 3D gap limit is ten times the solver's approximation tolerance, not
                        // dMaxTol. For example, with a tolerance of 0.001, points up to 0.01 apart
                        // on the surface are joined.
                        if(check3d.DistanceBetween(last3d) > 10*ApproximationTol) {
                            IwAssert.Message(
                            "Gap found when joining UV curves in making fillet face"
                            );
                            continue;
                        }
                    }

                    // The far end of the accepted UV curve becomes the point the next side edge
                    // must meet. This keeps the chain continuous in UV.
                    UVCurveMate.EvaluatePoint(useParam, out lastParam);
                    rUVCurves.Add(UVCurveMate);
                }
                rCurveOrients.Add(useOrient);

                pCurrentV = nextFV;

                r3DCurves.Add(pCurve);
                bMadeProgress = true;

                // A used candidate is removed so it cannot be chained twice. The break restarts
                // the scan from index 0 for the new current vertex.
                rEndCandidates.RemoveAt(i);
                break;
            }
        }
    }

    if(pCurrentV == (IwVertex?)pEndFV) {
        rbMadeConnection = true;
    }
}

	/// <summary>
	/// calculates the cap curves for the ends of the a periodic surface like cylinder.
	/// </summary>
	/// <param name="dApproximationTol"></param>
	/// <param name="pSurface"></param>
	/// <param name="pUVCurve1"></param>
	/// <param name="eOrient1"></param>
	/// <param name="pUVCurve2"></param>
	/// <param name="eOrient2"></param>
	/// <param name="r3DCurves"></param>
	/// <param name="rUVCurves"></param>
	/// <param name="rOrients"></param>
	public static void JoinVertsByCapping(
    double dApproximationTol,
    IwSurface pSurface,
        IwCurve? pUVCurve1,
    IwOrientationType eOrient1,
        IwCurve? pUVCurve2,
    IwOrientationType eOrient2,
    List<IwCurve> r3DCurves, // references of lists
    List<IwCurve> rUVCurves,
    List<IwOrientationType> rOrients
    ) {

        IwVector3d pt1 = default(IwVector3d);
        IwExtent1d par1 =pUVCurve1!.NaturalInterval;
    double lPar1 = par1.Max;
    if(eOrient1 == IwOrientationType.OppositeOrientation)
    {
      lPar1 = par1.Min;
    }

    pUVCurve1.EvaluatePoint(lPar1, out pt1);
    IwVector2d uv1 = new IwVector2d(pt1.x, pt1.y);
    IwVector3d pt2  = default(IwVector3d);

    IwExtent1d par2 = pUVCurve2!.NaturalInterval;
    double lPar2 =par2.Max;

    if(eOrient2 == IwOrientationType.OppositeOrientation) {
      lPar2 = par2.Min;
    }

    pUVCurve2.EvaluatePoint(lPar2, out pt2);
    IwVector2d uv2 = new IwVector2d(pt2.x, pt2.y);

    IwExtent2d patchUVDom =pSurface.NaturalUVDomain;

    // The cap runs along the u boundary of the patch: the max side by default, the min side when
    // the first curve is reversed. Each corner keeps the v of the curve end it connects to.
    IwVector2d uv3 = patchUVDom.Max;
    IwVector2d uv4 = patchUVDom.Max;

    if(eOrient1 == IwOrientationType.OppositeOrientation) {
        uv3 = patchUVDom.Min;
        uv4 = patchUVDom.Min;
    }
    uv3.y = uv1.y;
    uv4.y = uv2.y;

    IwCurve? pUVCurveNew;
    // Each of the three cap segments is added only if its ends differ by more than 1e-5 in UV.
    // When a rail already reaches the boundary, no zero-length piece is created.
    if(uv1.DistanceBetween(uv3) > 1.0e-05) {

        pUVCurveNew = IwCurve.CreateLineSegment(
            (byte)2, true, new IwVector3d(uv1.x, uv1.y, 0.0),
            new IwVector3d(uv3.x, uv3.y, 0.0));

        // Each UV segment is lifted to 3D on the surface, so the cap has both representations like
        // the rails.
        pSurface.LiftCurve(
            patchUVDom,
            pUVCurveNew,
            pUVCurveNew.NaturalInterval,
            dApproximationTol,
            out double tol1,
            out IwCurve? pThreeDCurveNew,
            false);

        rUVCurves.Add(pUVCurveNew!);
        r3DCurves.Add(pThreeDCurveNew!);
        rOrients.Add(IwOrientationType.SameOrientation);
    }

    if(uv3.DistanceBetween(uv4) > 1.0e-05) {
        pUVCurveNew = IwCurve.CreateLineSegment(
            (byte)2,
            true,
            new IwVector3d(uv3.x, uv3.y, 0.0),
            new IwVector3d(uv4.x, uv4.y, 0.0));

        pSurface.LiftCurve(
            patchUVDom,
            pUVCurveNew,
            pUVCurveNew.NaturalInterval,
            dApproximationTol,
            out double tol2,
            out IwCurve? pThreeDCurveNew,
            false);

        rUVCurves.Add(pUVCurveNew!);
        r3DCurves.Add(pThreeDCurveNew!);
        rOrients.Add(IwOrientationType.SameOrientation);
    }

    if(uv4.DistanceBetween(uv2) > 1.0e-05) {
        pUVCurveNew = IwCurve.CreateLineSegment(
            (byte)2,
            true, new IwVector3d(uv4.x, uv4.y, 0.0),
            new IwVector3d(uv2.x, uv2.y, 0.0));

        pSurface.LiftCurve(
            patchUVDom,
            pUVCurveNew,
            pUVCurveNew.NaturalInterval,
            dApproximationTol,
            out double tol3,
            out IwCurve pThreeDCurveNew,
            false);

        rUVCurves.Add(pUVCurveNew!);
        r3DCurves.Add(pThreeDCurveNew!);
  	    rOrients.Add(IwOrientationType.SameOrientation);
    }
  }
}
}
